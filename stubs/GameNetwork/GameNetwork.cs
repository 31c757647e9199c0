// Stand-in for the GameNetwork sign-in and leaderboard service: it keeps the best score
// reported and prints it when the leaderboard is shown.
using UnityEngine;

public class GameNetwork
{
	private static GameNetwork instance_;

	public long bestScore { get; private set; }

	public static GameNetwork instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new GameNetwork();
			}
			return instance_;
		}
	}

	public void reportScore(long score)
	{
		if(score > bestScore)
		{
			bestScore = score;
		}
	}

	public void showLeaderboard()
	{
		Debug.Log("Leaderboard: best score " + bestScore);
	}
}
