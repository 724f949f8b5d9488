/*
 * Forwards SDK start-up, using an app key and secret, and a refresh call to the native library
 * named by WelneToCommons.LIB_NAME.
 */
using System.Runtime.InteropServices;

namespace WelneTo
{
	public class WelneToManager
	{
		
		private const string LIB_NAME = "welneto";
	
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void WelneTo_Init (string appKey, string appSecret);

		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void WelneTo_Refresh ();

		public static void Init (string appKey, string appSecret)
		{
			WelneTo_Init (appKey, appSecret);
		}

		public static void Refresh()
		{
			WelneTo_Refresh();
		}
	}
}
