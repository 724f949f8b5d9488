/*
 * Turns a C# callback into the GameObject name and method name that native registration functions
 * take, and hands both to the given registration delegate.
 */
using System;
using UnityEngine;


namespace WelneTo
{
	public class Yodo1Callback
	{
		public delegate void Callback(string s);

		public delegate void SetCallbackImpl(string gameObjName, string methodName);

		public static void SetCallback(MonoBehaviour obj, Yodo1Callback.Callback callbackMethod, Yodo1Callback.SetCallbackImpl setCallbackImpl)
		{
			GameObject gameObj = obj.gameObject;
			// With a null callback nothing is registered and no error is raised.
			if (gameObj != null && callbackMethod != null)
			{
				//获取 metodName 方法名
				String methodName = callbackMethod.Method.Name;
				if (methodName != null)
				{
					setCallbackImpl(gameObj.name, methodName);
				}
			}
		}
	}
}
