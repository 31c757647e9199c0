/*
 * Plays the league through Play: each test starts a fresh game, enters a league by tapping the
 * league button and a flag, then mixes taps and waits with direct LeagueController calls. Checks
 * read the table from on-screen item positions, the parameters handed to MatchScene, members' wins
 * and points, the wait before the next match and the final reward.
 */
using System;
using System.Linq;
using ProtoModels;
using UnityEngine;
using Xunit;

public class LeagueTests
{
	/// <summary>
	/// Read on every use instead of kept, because Play.Start clears static fields that hold their
	/// own class's instance.
	/// </summary>
	static LeagueController L
	{
		get { return LeagueController.instance; }
	}

	static void NewLeague()
	{
		Play.Start();
		Play.Do("tap league-button.png", "tap china-flag.png");
	}

	// The 10-minute wait is over, as if the time had passed.
	static void EndWait()
	{
		Play.Get<LeagueDAO>(L, "model").nextMatchTicks = 0;
	}

	// After the start banner: the player wins the match's last point, then the success dialog shows.
	static void Win()
	{
		Play.Do("wait 3.5");
		MatchController m = MatchController.Find();
		// With 10 already, the one awarded point takes the player to 11, the points later credited
		// to the human.
		m.score.player1Score = 10;
		Play.Call(m, "AwardPointToPlayer", m.player1);
		Play.Do("wait 3");
	}

	// Is this name on the table's row of this rank (1 = top)?
	static bool Row(int rank, string name)
	{
		var v = UIToolkit.listVisible();
		// A row is matched by position: the named item must sit within 16 px of the rank label's y
		// and up to 400 px right of it; with the label at (40, 200), an item at (120, 210) counts
		// and one at (500, 210) does not.
		Rect r = v.First(t => t.name == rank + ".").rect;
		return v.Any(t => t.name == name && Math.Abs(t.rect.y - r.y) < 16 && t.rect.x > r.x && t.rect.x < r.x + 400);
	}

	[Fact]
	public void LeagueTablePlayWinAndLock()
	{
		NewLeague();
		LeagueMemberDAO h = L.HumanPlayer(), o = L.NextOpponent();
		Assert.Equal(8, L.MemberCount());
		Assert.Equal("china-flag.png", GameConstants.Instance.FlagsFilenames[h.flag]);
		Assert.True(Row(1, "You") && Row(8, L.CreateListSortedByRank()[7].name) && Play.Shows("Matches Remaining: 7"));

		Play.Do("tap play-button.png");
		MatchController.MatchParameters p = MatchController.InitParameters;
		Assert.Equal("MatchScene", Application.loadedLevelName);
		Assert.Equal(MatchController.GameMode.GameModeLeague, p.gameMode);
		Assert.Equal(o.difficulty, (int)p.difficulty);
		Assert.Equal(new[] { h.flag, o.flag }, new[] { p.player1Flag, p.player2Flag });
		Win();
		Assert.True(Play.Shows("You Won!"));
		Play.Do("wait 6", "tap league-button.png");
		Assert.Equal(new[] { 1, 11, 0 }, new[] { h.wins, h.points, o.wins });
		Assert.True(Play.Shows("Matches Remaining: 6") && Play.Shows("clock-icon.png"));
		Play.Do("tap play-button.png");
		Assert.Contains(UIToolkit.listVisible(), v => v.name.StartsWith("Next Match will be active in 9 minutes"));
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void LeftMatchIsLossReportedOnceRankByWinsThenPoints()
	{
		UnityEngine.Random.InitState(3);
		NewLeague();
		LeagueMemberDAO h = L.HumanPlayer(), o = L.NextOpponent();
		// Leaving through pause, menu and OK is scored as an 11-point win for the opponent and
		// nothing for the human.
		Play.Do("tap play-button.png", "wait 1", "tap pause-button.png", "tap menu-button.png", "tap ok-button.png", "tap league-button.png");
		Assert.Equal(new[] { 0, 0, 1, 11 }, new[] { h.wins, h.points, o.wins, o.points });
		int r = L.RankForMember(h);
		Assert.True(r > 0 && h.prevRank == 0 && Row(r + 1, "You") && Row(r + 1, "down-arrow.png"));
		foreach (LeagueMemberDAO m in L.CreateListSortedByRank())
		{
			Assert.True(Row(L.RankForMember(m) + 1, m.name));
		}
		// The second identical report changes nothing; 13-15 replaces the 0 but keeps the loss, so
		// wins stay 0 and 1.
		L.ReportGameScore(13, 15);
		L.ReportGameScore(13, 15);
		Assert.Equal(new[] { 0, 13, 1, 15 }, new[] { h.wins, h.points, o.wins, o.points });
		var s = L.CreateListSortedByRank();
		for (int i = 0; i < 7; i++)
		{
			Assert.True(s[i].wins > s[i + 1].wins || s[i].wins == s[i + 1].wins && s[i].points >= s[i + 1].points);
		}
		L.AdvanceToNextRound();
		// prevRank keeps each member's 0-based place from before the round.
		Assert.All(s, m => Assert.Equal(s.IndexOf(m), m.prevRank));
		Assert.Equal(5, L.MatchesRemaining());
	}

	[Fact]
	public void NextMatchWaitsUnlessPaidPro()
	{
		NewLeague();
		L.AdvanceToNextRound();
		Assert.False(L.isNextMatchActive());
		Assert.InRange(L.TimeTillNextMatchActive().TotalMinutes, 9.9, 10);
		EndWait();
		Assert.True(L.isNextMatchActive());

		L.AdvanceToNextRound();
		GGInAppPurchase.instance.paysForTests = true;
		InAppShop.instance.buy(InAppShop.ProductId.UpgradeToPro);
		Play.Do("wait 1", "tap league-button.png", "tap play-button.png");
		Assert.Equal("MatchScene", Application.loadedLevelName);
	}

	[Fact]
	public void LastMatchCompletesLeagueWithRankReward()
	{
		NewLeague();
		for (int i = 0; i < 6; i++)
		{
			L.AdvanceToNextRound();
			L.ReportGameScore(11, 2);
		}
		EndWait();
		Assert.Equal(1, L.MatchesRemaining());
		Play.Do("tap play-button.png");
		Assert.True(L.isLeagueOver());
		Win();
		Assert.True(Play.Shows("Tournament Completed! Ranking: 1 Place"));
		Assert.Equal(800, PlayerSettings.instance.Model.score);
		Assert.Equal(0, L.MatchesRemaining());
	}
}
