/*
 * Wraps native SMS billing: Pay starts a charge for a product id, SetPayCallback registers a Unity
 * object and method through Yodo1Callback to receive the outcome, and PayCallbackParams parses
 * that outcome string into success, failure or cancel. RemovePayCallback unregisters the callback,
 * and IsPaid asks the native side whether a product has already been charged.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace WelneTo
{
	//实现SmsPay的功能
	public class Valdedor4GameSmsPay
	{
		//调用Pay方法触发计费
		[DllImport ("welneto_4_game")]
		private static extern void Valdedor4GameSmsPay_Pay(string productId);	//此方法需要适当的交互触发

		//SetPayCallback方法设置计费过程的回调触发,其中回调函数将触发 PayCallbackParams
		[DllImport ("welneto_4_game")]
		private static extern void Valdedor4GameSmsPay_SetPayCallback(string gameObjName, string methodName);

		//RemovePayCallback方法注销计费过程的回调触发
		[DllImport ("welneto_4_game")]
		private static extern void Valdedor4GameSmsPay_RemovePayCallback();

		//IsPaid方法判断某个计费点是否已经计费成功
		[DllImport ("welneto_4_game")]
		private static extern bool Valdedor4GameSmsPay_IsPaid(string productId);

		/**
		 * 支付回调参数
		 */
		public class PayCallbackParams : Yodo1CallbackParams
		{

			public enum Result
			{
				PaySuccess = 0,
				PayFailed = 1,
				PayCancel = 2
			}
			public Result result;

			public PayCallbackParams(string s)
			{
				ParseFromString(s);
				// Here 0 means success, unlike the exit callbacks, where 0 means cancel.
				this.result = (Result)this.what;
			}

			public string getMessage()
			{
				return this.msg;
			}
		}

		public static void SetPayCallback(MonoBehaviour obj, Yodo1Callback.Callback callbackMethod)
		{
			Yodo1Callback.SetCallback(obj, callbackMethod, Valdedor4GameSmsPay_SetPayCallback);
		}

		public static void RemovePayCallback()
		{
			Valdedor4GameSmsPay_RemovePayCallback ();
		}

		public static void Pay(string productId)
		{
			// Pay returns nothing, so the outcome arrives only through the registered callback;
			// SetPayCallback has to be called before Pay.
			Valdedor4GameSmsPay_Pay (productId);
		}

		public static bool IsPaid(string productId)
		{
			return Valdedor4GameSmsPay_IsPaid (productId);
		}
	}
}
