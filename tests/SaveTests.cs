using Xunit;

public class SaveTests
{
	// What one start saves through ProtoIO the next start on the same folder
	// reads back: coins, score, tutorial flags, an owned tournament, a bought in-app, the league
	// and the tournament; the tournament screen shows the same coins.
	[Fact]
	public void NextStartReadsBackWhatThisStartSaved()
	{
		string folder = Play.Start();
		Assert.True(Play.Shows("tutorial-hand.png"));
		PlayerSettings.instance.Model.coins = 12;
		PlayerSettings.instance.Model.score = 600;
		PlayerSettings.instance.Model.shownTutorial = true;
		// Buys the bronze cup for 5 coins.
		Play.Do("tap tournament-button.png", "tap token-bronze-cup.png", "tap ok-button.png", "key escape");
		Play.Do("tap league-button.png", "tap china-flag.png", "key escape");
		GGInAppPurchase.instance.paysForTests = true;
		Play.Do("tap upgrade-pro-button.png");
		Play.Do("tap tournament-button.png", "tap token-silver-cup.png", "tap japan-flag.png");

		Play.Start(folder);
		Assert.False(Play.Shows("tutorial-hand.png"));
		ProtoModels.PlayerSettingsDAO model = PlayerSettings.instance.Model;
		Assert.Equal(7, model.coins);
		Assert.Equal(600, model.score);
		Assert.True(model.shownTutorial && model.shownMainMenuTutorial);
		Assert.True(PlayerInventory.instance.isTournamentOwned(0));
		Assert.False(PlayerInventory.instance.isTournamentOwned(1));
		Assert.True(InAppShop.instance.isProBought());
		Assert.True(LeagueController.instance.isLeagueInProgress());
		Assert.Equal("You", LeagueController.instance.HumanPlayer().name);
		Assert.True(TournamentController.instance.IsTournamentCreated());
		Assert.Equal("token-silver-cup.png", TournamentController.instance.TokenFilenameForCurrentTournament());
		Play.Do("tap tournament-button.png");
		Assert.True(Play.Shows("7"));
	}

	// The rank follows the score: a group boundary moves it up with the progress starting again,
	// and the top rank stays full however high the score.
	[Fact]
	public void RankAndProgressAcrossBoundaryAndAtTop()
	{
		Play.Start();
		PlayerSettings settings = PlayerSettings.instance;
		settings.Model.score = 1499;
		Assert.Equal(1, settings.Rank());
		Assert.Equal(999f / 1000, settings.RankProgress(), 3);
		settings.Model.score = 1500;
		Assert.Equal(2, settings.Rank());
		Assert.Equal(0f, settings.RankProgress());
		Assert.False(settings.isMaxRankReached());
		settings.Model.score = 7999;
		Assert.False(settings.isMaxRankReached());
		foreach (int score in new[] { 8000, 100000 })
		{
			settings.Model.score = score;
			Assert.Equal(5, settings.Rank());
			Assert.True(settings.isMaxRankReached());
			Assert.Equal(1f, settings.RankProgress());
		}
	}
}
