// Stand-in for the leaderboard service (GooglePlayGames): keeps the scores reported in this run
// and prints them where the service would show its leaderboard.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();
		internal readonly List<long> scores = new List<long> ();

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			scores.Add (score);
			callback (true);
		}

		public void ShowLeaderboardUI () => Console.WriteLine ("leaderboard: " + string.Join (", ", scores));
	}
}
