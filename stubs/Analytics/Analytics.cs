// Stand-in for the analytics service: each report is printed through Debug.Log.
using UnityEngine;

/// <summary>
/// The instance property builds one shared object on first read; the report methods keep no state.
/// </summary>
public class Analytics
{
	private static Analytics instance_;

	public static Analytics instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new Analytics();
			}
			return instance_;
		}
	}

	public void ReportMatchStart(string difficulty)
	{
		Debug.Log("Analytics: match start " + difficulty);
	}

	public void ReportLeagueFinish(int rank, LeagueController league)
	{
		Debug.Log("Analytics: league finish, rank " + rank);
	}

	public void LeagueGameStart(LeagueController league)
	{
		Debug.Log("Analytics: league game start");
	}

	public void PlayerReachedNewRank()
	{
		Debug.Log("Analytics: new rank");
	}

	public void ReportScreen(string screen)
	{
		Debug.Log("Analytics: screen " + screen);
	}

	public void onAdOpened(string packageName)
	{
		Debug.Log("Analytics: ad opened " + packageName);
	}

	public void OnRateDialogClosed(bool rated)
	{
		Debug.Log("Analytics: rate dialog closed, rated " + rated);
	}
}
