/*
 * Wraps native platform functions from the library named by WelneToCommons.LIB_NAME behind static
 * methods that log each call before forwarding it. Exit handling takes two steps:
 * SetExitGameCallback registers a Unity object and method name through Yodo1Callback, and the
 * string that method later receives is turned into a typed result by ExitGameCallbackParams or
 * ExitCallbackParams. IsMusicAvailable skips the native call while Yodo1Manager.isDebug is set.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


namespace WelneTo
{
	//实现基础的游戏功能
	public class Valdedor4GameBasic
	{
		/// <summary>
		/// Every native entry point here resolves from the library named by WelneToCommons.LIB_NAME.
		/// </summary>
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameBasic_Init ();

		//获取渠道号
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern String Valdedor4GameBasic_GetChannelName ();

		//获取发行渠道名字
		[DllImport (WelneToCommons.LIB_NAME,EntryPoint = "Valdedor4GameBasic_GetPublishChannelName")]
		private static extern String Valdedor4GameBasic_GetPublishChannelName ();

		//退出游戏
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameBasic_ExitGame ();

		//设置退出游戏回调,其中回调回来的参数是 ExitGameCallbackParams 
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameBasic_SetExitGameCallback (string objName, string methodName);

		//判断背景音乐是否可用
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern bool Valdedor4GameBasic_IsMusicAvailable();

		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameBasic_Destroy();
		/**
		 * 退出回调的参数
		 */
		public class ExitCallbackParams : Yodo1CallbackParams
		{

			public enum Result
			{
				CancelExit = 0,				// 取消退出游戏
				ConfirmExit = 1,			// 确认退出游戏
			}
			public Result result;

			//从String解析出参数
			public ExitCallbackParams(string s)
			{
				ParseFromString(s);
				// what holds the numeric result: 0 maps to CancelExit and 1 to ConfirmExit; any
				// other number still casts, giving an unnamed Result value instead of an error.
				this.result = (Result)this.what;
			}
		}

		/**
		 * 退出游戏的回调参数
		 */
		public class ExitGameCallbackParams : Yodo1CallbackParams
		{

			public enum Result
			{
				Cancel = 0,					// 取消
				OK = 1						// 确定
			}
			public Result result;

			//从String解析出参数
			public ExitGameCallbackParams(string s)
			{
				ParseFromString(s);
				// Same mapping as ExitCallbackParams: 0 is Cancel and 1 is OK; getMessage returns
				// null if msg could not be read.
				this.result = (Result)this.what;
			}

			public string getMessage()
			{
				return this.msg;
			}
		}

		public static void Init()
		{
			
			Debug.Log ("welneto 4 game Init >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			Valdedor4GameBasic_Init ();
			
		}

		//获取渠道号
		public static string GetChannelName()
		{
			Debug.Log ("welneto 4 get channel game >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			
			return Valdedor4GameBasic_GetChannelName();
		}

		public static string GetPublishChannelName()
		{
			Debug.Log ("welneto 4 get publish channel game >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			return Valdedor4GameBasic_GetPublishChannelName ();
		}

		public static void ExitGame()
		{
			Debug.Log ("welneto 4 exit game >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

			Valdedor4GameBasic_ExitGame ();
		}

		public static void SetExitGameCallback(MonoBehaviour obj, Yodo1Callback.Callback callbackMethod)
		{
			Debug.Log ("welneto 4 SetExitGameCallback >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

			// Only the GameObject name and the callback's method name cross to native code, not
			// the delegate itself.
			Yodo1Callback.SetCallback(obj, callbackMethod, Valdedor4GameBasic_SetExitGameCallback);
		}

		public static bool IsMusicAvailable()
		{
			Debug.Log("c# IsMusicAvailable");
			// In debug mode music is reported available without asking the native library, so this
			// works even when the library does not answer.
			if (Yodo1Manager.isDebug)
				return true;
			return Valdedor4GameBasic_IsMusicAvailable();
		}

		public static void Destroy()
		{
			Debug.Log("c# Destroy");
			Valdedor4GameBasic_Destroy ();
		}
	}
}
