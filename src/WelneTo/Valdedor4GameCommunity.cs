/*
 * Exposes native community features, such as the community page, rank pages, score submission,
 * achievements and game promotion pages, as static methods that log the call name and pass their
 * arguments unchanged to the library named by WelneToCommons.LIB_NAME. Every method returns void
 * and no callback is registered, so the C# side never learns whether a call succeeded.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace WelneTo
{
	//社区系统
	public class Valdedor4GameCommunity
	{
		//展示社区页面
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_ShowCommunity();


		//展示排行榜页面
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_ShowRankPage(string rankId);

		//展示精品游戏页面
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_ShowMoreGamesPage();

		//提交排行榜
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_SubmitScore(string rankId, int score);

		//成就
		//提交成就
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_SubmitAchievement(string achievement);

		//显示成就页面
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_ShowAchievementPage();

		//显示推荐游戏页面
		[DllImport (WelneToCommons.LIB_NAME)]
		private static extern void Valdedor4GameCommunity_ShowRecommendGamePage();

		//显示游戏排行榜
		public static void ShowRankPage(string rankId)
		{
			Debug.Log("c# ShowRankPage");
			// rankId is passed to native code as it is, with no null or empty check on this side.
			Valdedor4GameCommunity_ShowRankPage (rankId);
		}

		//显示精品游戏页面
		public static void ShowMoreGamesPage()
		{
			Debug.Log("c# ShowMoreGamesPage");
			Valdedor4GameCommunity_ShowMoreGamesPage ();
		}

		//提交积分
		public static void SubmitScore(string rankId,int score)
		{
			Debug.Log("c# SubmitScore");
			// Neither rankId nor score is checked here; score crosses as a plain 32-bit int.
			Valdedor4GameCommunity_SubmitScore (rankId, score);
		}

		//显示社区
		public static void ShowCommunity()
		{

			Debug.Log("c# showCommunity");
			Valdedor4GameCommunity_ShowCommunity ();
		}

		//游戏成就
		public static void SubmitAchievement(string achievement)
		{
			// This is the one log line in this class that includes its argument, which helps trace
			// which achievement was sent.
			Debug.Log("c# SubmitAchievement,achievement=" + achievement);
			Valdedor4GameCommunity_SubmitAchievement(achievement);
		}

		//显示成就页面
		public static void ShowAchievementPage()
		{
			Debug.Log("c# ShowAchievementPage");
			Valdedor4GameCommunity_ShowAchievementPage();
		}


		//显示推荐游戏页面
		public static void ShowRecommendGamePage()
		{
			Debug.Log("c# ShowRecommendGamePage");
			Valdedor4GameCommunity_ShowRecommendGamePage();
		}
	}
}
