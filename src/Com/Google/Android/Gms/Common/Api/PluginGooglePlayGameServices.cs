/*
 * Holds string constants for achievement and leaderboard IDs, and declares two interfaces: Result
 * exposes a Status through getStatus, and ResultCallback<R> receives one through onResult.
 */
using UnityEngine;

public static	class GPGSIds 
{
	public const	 string achievement_test1 = "YOUR_ACHIEVEMENT_ID_1";
	public const	 string achievement_test3 = "YOUR_ACHIEVEMENT_ID_3";
	public const	 string achievement_test4 = "YOUR_ACHIEVEMENT_ID_4";
	public const	 string achievement_test5 = "YOUR_ACHIEVEMENT_ID_5";
	public const	 string achievement_test2 = "YOUR_ACHIEVEMENT_ID_2";

	public const	 string leaderboard_crab_king_pincer_highscores = "YOUR_LEADERBOARD_ID_CRAB_KING_PINCER";
	public const	 string leaderboard_forest_edge_highscores = "YOUR_LEADERBOARD_ID_FOREST_EDGE";
	public const	 string leaderboard_razor_wings_highscores = "YOUR_LEADERBOARD_ID_RAZOR_WINGS";
	public const	 string leaderboard_white_beach_highscores = "YOUR_LEADERBOARD_ID_WHITE_BEACH";
}

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}

	/// <summary>
	/// The constraint on R means any callback can read the Status of the result it is given.
	/// </summary>
	public interface ResultCallback<R> where R : Result
	{
		void onResult(R result);
	}
}
