// Stand-in for the OpenFeint leaderboard service: Init logs a player in, the best score submitted
// to each leaderboard is kept, and the dashboard prints it.
using System.Collections.Generic;
using UnityEngine;

public class OpenFeintFacade
{
	Dictionary<string, long> scores = new Dictionary<string, long>();
	bool initialized;

	public bool isInitialized() { return initialized; }
	public bool isUserLoggedIn() { return initialized; }

	public void Init(string name, string key, string secret, string id, int flags)
	{
		initialized = true;
		Host.Write("OpenFeint: " + name + " started, player logged in");
	}

	public void SubmitScore(string leaderboard, long score)
	{
		long best;
		if (!scores.TryGetValue(leaderboard, out best) || score > best)
			scores[leaderboard] = score;
		Host.Write("OpenFeint: score " + score + " to " + leaderboard);
	}

	public void LaunchDashboardWithLeaderboardID(string leaderboard)
	{
		long best;
		scores.TryGetValue(leaderboard, out best);
		Host.Write("OpenFeint dashboard: " + leaderboard + " best " + best);
	}
}
