/* 
 * 一般的回调参数
 */
using System;
using LitJson;

namespace WelneTo 
{
	
	/// <summary>
	/// Base for callback parameter classes; holds the what, arg1, arg2 and msg values read from a
	/// JSON string.
	/// </summary>
	public class Yodo1CallbackParams
	{
		private const string KEY_WHAT 				 			= "what";
		private const string KEY_MSG							= "msg";
		private const string KEY_ARG1 							= "arg1";
		private const String KEY_ARG2 							= "arg2";

		protected int what;
		protected int arg1;
		protected int arg2;
		protected string msg;
		

		//从String解析出参数
		public void ParseFromString(string s)
		{
			// This call is outside any try block, so malformed JSON throws to the caller.
			JsonData jd = JsonMapper.ToObject(s);
			
			JsonData value = null;

			// Each key is read in its own try block, so a missing or non-numeric key leaves only
			// that field at its earlier value (zero, or null for msg) while the other keys still
			// parse.
			try
			{
				value = jd[KEY_WHAT];
				if (value != null)
				{
					this.what = int.Parse(value.ToString());
				}
			}
			catch (Exception e)
			{
				e.ToString();
			}

			try
			{
				value = jd[KEY_ARG1];
				if (value != null)
				{
					this.arg1 = int.Parse(value.ToString());
				}
			}
			catch (Exception e)
			{
				e.ToString();
			}

			try
			{
				value = jd[KEY_ARG2];
				if (value != null)
				{
					this.arg2 = int.Parse(value.ToString());
				}
			}
			catch (Exception e)
			{
				e.ToString();
			}
			
			try
			{
				this.msg = (string)jd[KEY_MSG];
			}
			catch (Exception e)
			{
				e.ToString();
			}
			
			
		}
		
		
	}
}
