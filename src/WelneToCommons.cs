class WelneToCommons
{
	
	#if (UNITY_IOS && UNITY_5_2) || (UNITY_IPHONE && UNITY_4_5)
	public const string LIB_NAME = "__Internal";
	#else
	public const string LIB_NAME = "welneto_4_game"; //引入的so库文件
	#endif

}
