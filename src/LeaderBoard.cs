/*
 * Reports a score to the Play Games leaderboard named HighScore and logs whether the report was
 * sent.
 */
using UnityEngine;
using GooglePlayGames;

public static class LeaderBoard {

	public const string highScoreBoard = "HighScore";

	public static void ReportScore (int score)
	{
		PlayGamesPlatform.Instance.ReportScore (score, highScoreBoard, (bool success) => {
			Debug.Log ("Leaderboard report " + score + (success ? " sent" : " failed"));
		});
	}
}
