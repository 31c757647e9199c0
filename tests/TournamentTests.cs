/*
 * Tests tournaments through Play: buying cups with coins or Pro, playing bracket matches to the
 * end and the placings and medals that follow. Matches end through Finish, which awards points
 * directly; the last test skips matches and drives TournamentController by hand, reloading
 * TournamentScene to read the result.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TournamentTests
{
	// Ends the current match 11-0 for the player (or the AI) through the game's point path, then
	// runs until the bracket is back.
	static void Finish(bool win)
	{
		MatchController m = MatchController.Find();
		for (int i = 0; i < 11; i++)
		{
			Play.Call(m, "AwardPointToPlayer", win ? m.player1 : m.player2);
		}
		// Polls in half-second steps, up to 40 × 0.5 = 20 s, for the return to TournamentScene.
		for (int i = 0; i < 40 && Application.loadedLevelName != "TournamentScene"; i++)
		{
			Play.Do("wait 0.5");
		}
		Assert.Equal("TournamentScene", Application.loadedLevelName);
	}

	[Fact]
	public void SelectBuysWithCoinsOrOffersPro()
	{
		Play.Start();
		// 12 coins reach the 5-coin bronze cup but not the gold one; buying bronze leaves 12 − 5 =
		// 7.
		PlayerSettings.instance.Model.coins = 12;
		Play.Do("tap tournament-button.png");
		Assert.True(Play.Shows("12") && Play.Shows("5") && Play.Shows("15"));
		Play.Do("tap token-gold-cup.png");
		Assert.True(Play.Shows("Not enough coins! Play more matches to earn coins. You can also like our facebook page."));
		Play.Do("tap ok-button.png", "tap token-bronze-cup.png");
		Assert.True(Play.Shows("Buy Bronze Cup for 5 coins?"));
		Play.Do("tap ok-button.png");
		Assert.Equal(7, PlayerSettings.instance.Model.coins);
		Assert.True(Play.Shows("7") && !Play.Shows("5") && Play.Shows("10"));
		Play.Do("tap token-bronze-cup.png");
		Assert.True(Play.Shows("select-country-label.png"));

		// A fresh game again, where the Pro-only setting is set and MenuScene reloaded so the menu
		// reads it.
		Play.Start();
		ConfigBase.instance.tournamentsOnlyAvailableInPro = true;
		Application.LoadLevel("MenuScene");
		Play.Do("wait 0.1", "tap tournament-button.png");
		Assert.True(Play.Shows("Pro!"));
		Play.Do("tap token-silver-cup.png");
		Assert.True(Play.Shows("Upgrade to Pro? No Ads, All Tournaments, No Waiting, All Difficulties!"));
		GGInAppPurchase.instance.paysForTests = true;
		// With payment allowed, OK buys Pro, which removes the Pro! marks and opens the silver
		// cup.
		Play.Do("tap ok-button.png", "wait 0.5", "tap tournament-button.png");
		Assert.False(Play.Shows("Pro!"));
		Play.Do("tap token-silver-cup.png");
		Assert.True(Play.Shows("select-country-label.png"));
	}

	[Fact]
	public void WinningThreeMatchesWinsGold()
	{
		Play.Start();
		// The bronze cup is bought beforehand, so tapping it goes straight to country choice.
		PlayerInventory.instance.buyTournament(0);
		Play.Do("tap tournament-button.png", "tap token-bronze-cup.png", "tap china-flag.png", "wait 0.1");
		TournamentController t = TournamentController.instance;
		string[] rounds = { "Quarter Finals", "Semi Finals", "Finals" };
		for (int r = 0; r < 3; r++)
		{
			// The bracket's final panel is captioned "Finals" too.
			Assert.Equal(r == 2 ? 2 : 1, UIToolkit.listVisible().Count(v => v.name == rounds[r]));
			ProtoModels.LeagueMemberDAO opponent = t.NextOpponent();
			Play.Do("tap play-button.png");
			Assert.Equal("MatchScene", Application.loadedLevelName);
			Assert.Equal(opponent.flag, MatchController.InitParameters.player2Flag);
			Assert.Equal(opponent.difficulty, (int)MatchController.InitParameters.difficulty);
			Assert.Equal(t.humanPlayer().flag, MatchController.InitParameters.player1Flag);
			Finish(true);
			Assert.Equal(4, t.ParticipantsForRound(1, false).Count);
		}
		Assert.True(Play.Shows("1 Place Winner!") && !Play.Shows("play-button.png"));
		Assert.Equal(1, t.scoreForTournament(0).gold);
		Play.Do("tap back-arrow.png", "tap tournament-button.png");
		Assert.True(Play.Shows("1"));
	}

	[Fact]
	public void LosingTheQuarterFinalEndsItAndBackAsksToForfeit()
	{
		Play.Start();
		PlayerInventory.instance.buyTournament(1);
		Play.Do("tap tournament-button.png", "tap token-silver-cup.png", "tap japan-flag.png", "wait 0.1", "tap back-arrow.png");
		Assert.True(Play.Shows("Forfit Tournament and go back?"));
		Play.Do("tap cancel-button.png");
		Assert.True(Play.Shows("play-button.png") && !Play.Shows("Forfit Tournament and go back?"));
		// Escape acts like the back arrow; OK confirms and returns to the menu.
		Play.Do("key escape", "tap ok-button.png");
		Assert.Equal("MenuScene", Application.loadedLevelName);

		Play.Do("tap tournament-button.png", "tap token-silver-cup.png", "tap japan-flag.png", "wait 0.1", "tap play-button.png");
		Finish(false);
		Assert.True(Play.Shows("Eliminated in Quarter Finals"));
		Play.Do("tap back-arrow.png");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void PlacingsCountReportedScoresOnceAndUnreportedAsLosses()
	{
		Play.Start();
		TournamentController t = TournamentController.instance;
		// Reloads the scene and runs 0.1 s so the screen reflects state changed by direct calls,
		// then checks the text.
		Func<string, bool> shows = text => { Engine.LoadLevelNow("TournamentScene"); Engine.Run(0.1f); return Play.Shows(text); };
		t.CreateTournament(0, 1);
		t.AdvanceToNextRound();
		t.ReportHumanScore(11, 3);
		t.AdvanceToNextRound();
		// Only the first report counts: the semi final stays lost 3-11, leading to the third place
		// playoff.
		t.ReportHumanScore(3, 11);
		t.ReportHumanScore(11, 3);
		Assert.True(shows("Third place playoff"));
		// Advancing with the playoff unreported counts it as lost, giving 4th place.
		t.AdvanceToNextRound();
		Assert.True(shows("4 Place!"));
		// A late win in the playoff lifts the placing to 3rd.
		t.ReportHumanScore(11, 9);
		Assert.True(shows("3 Place!"));
		t.CreateTournament(0, 1);
		t.AdvanceToNextRound();
		t.ReportHumanScore(11, 3);
		t.AdvanceToNextRound();
		t.ReportHumanScore(11, 3);
		// The final is left unreported and so lost, giving 2nd place and a silver medal beside the
		// earlier bronze.
		t.AdvanceToNextRound();
		Assert.True(shows("2 Place!"));
		ProtoModels.ScoreDAO s = t.scoreForTournament(0);
		Assert.True(s.silver == 1 && s.bronze == 1 && s.gold == 0);
		// The late report moves this tournament's medal from silver to gold.
		t.ReportHumanScore(11, 3);
		Assert.True(shows("1 Place Winner!") && s.silver == 0 && s.bronze == 1 && s.gold == 1);
	}
}
