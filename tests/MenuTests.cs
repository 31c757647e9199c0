/*
 * Drives the main menu through Play: taps and key presses walk between screens, visible items tell
 * what is on screen and Play.Said tells which pages or services were asked for. Some tests change
 * ConfigBase or PlayerSettings mid-run and then wait or reload MenuScene so the menu picks the
 * change up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu (MenuScene as the host builds it), tapped through the UI stand-in.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Prefix match, limited to text items, so a dialog text is found by its opening words.
	/// </summary>
	static bool ShowsText(string start)
	{
		return UIToolkit.listVisible().Any(v => v.kind == "text" && v.name.StartsWith(start));
	}

	static int Badges()
	{
		return UIToolkit.listVisible().Count(v => v.name == "exclamation-badge.png");
	}

	[Fact]
	public void FirstStartShowsHandAndPromotionTipLaterStartNeither()
	{
		// The save folder is kept so the last start reuses it and sees what this run saved.
		string save = Play.Start();
		Assert.True(Play.Shows("tutorial-hand.png"));
		// A promoted user's first launch: the config is set, then the menu starts afresh.
		ConfigBase.instance.isPromotedUser = true;
		ConfigBase.instance.promotionMessage = "Tip for you";
		PlayerSettings.instance.Model.shownMainMenuTutorial = false;
		Engine.LoadLevelNow("MenuScene");
		Engine.Run(0.5f);
		Assert.True(Play.Shows("Tip for you"));
		// The tip is shown instead of the menu buttons until OK.
		Assert.False(Play.Shows("arcade-button.png"));
		Play.Do("tap ok-button.png");
		Assert.False(Play.Shows("Tip for you"));
		Assert.True(Play.Shows("tutorial-hand.png"));
		Play.Do("tap arcade-button.png");
		Assert.False(Play.Shows("tutorial-hand.png"));

		// A restart on the same saves no longer counts as a first launch, so no hand.
		Play.Start(save);
		Assert.True(Play.Shows("arcade-button.png"));
		Assert.False(Play.Shows("tutorial-hand.png"));
	}

	[Fact]
	public void EscapeStepsBackThenAsksToExitAndYesQuits()
	{
		Play.Start();
		Play.Do("tap arcade-button.png", "tap novice-difficulty.png", "tap china-flag.png");
		// A second Escape during the slide back is dropped and keeps the history.
		Input.PressKey(KeyCode.Escape);
		// One 60 Hz frame apart, the second press lands while the first slide back still runs.
		Engine.Frame(1 / 60f);
		Input.PressKey(KeyCode.Escape);
		// After the slide, one Escape goes from the flag screen back to the difficulty screen.
		Play.Do("wait 0.5", "key escape");
		Assert.True(Play.Shows("novice-difficulty.png"));
		Play.Do("key escape");
		Assert.False(Play.Shows("novice-difficulty.png"));
		Assert.True(Play.Shows("arcade-button.png"));
		Play.Do("key escape");
		Assert.True(Play.Shows("Exit App?"));
		Play.Do("tap cancel-button.png");
		Assert.False(Engine.quitRequested);
		Assert.True(Play.Shows("arcade-button.png"));
		Play.Do("key escape", "tap ok-button.png");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ArcadeLockedLevelOffersProThenChoicesLoadTheMatch()
	{
		Play.Start();
		Play.Do("tap arcade-button.png", "tap intermediate-difficulty.png");
		Assert.True(ShowsText("Upgrade to Pro?"));
		Play.Do("tap ok-button.png");
		// With no test payment enabled, the purchase fails and Pro stays off.
		Assert.Contains("not paid", Play.Said());
		Assert.False(ConfigBase.instance.isProVersionEnabled);
		// Without in-app billing, Yes opens the Pro version's store page instead.
		ConfigBase.instance.inAppAvailable = false;
		Play.Do("tap expert-difficulty.png", "tap ok-button.png");
		Assert.Contains("Open store page com.example.pingpong.pro", Play.Said());

		Play.Do("tap novice-difficulty.png");
		// The flags, five a row with the last row partial, are centred in the space below the label's top.
		var flags = UIToolkit.listVisible().Where(v => v.name.EndsWith("-flag.png")).Select(v => v.rect).ToList();
		float labelTop = UIToolkit.listVisible().First(v => v.name == "select-country-label.png").rect.y;
		// Gap above minus gap below must be within 10 px: label top 300, flags from 400 to 900 on
		// a 1000 px screen give 100 − 100 = 0.
		Assert.InRange(flags.Min(r => r.y) - labelTop - (Screen.height - flags.Max(r => r.y + r.height)), -10, 10);
		Play.Do("tap china-flag.png");
		Assert.True(Play.Shows("select-opponent-label.png"));
		Play.Do("tap japan-flag.png", "wait 0.5");
		Assert.Equal("MatchScene", Application.loadedLevelName);
		MatchController.MatchParameters p = MatchController.InitParameters;
		Assert.Equal(1, p.player1Flag);
		Assert.Equal(4, p.player2Flag);
		Assert.Equal(PlayerInventory.Item.EasyModeItem, p.difficulty);
		Assert.Equal(MatchController.GameMode.GameModeArcade, p.gameMode);
		Assert.True(Play.Shows("china-flag.png") && Play.Shows("japan-flag.png"));
	}

	[Fact]
	public void RateShowsARateTextLaterClosesRateOpensThePage()
	{
		Play.Start();
		string[] texts = new RateAppLayer().rateTexts;
		Play.Do("tap rate-button-menu.png");
		// Any one of the layer's texts counts, as the dialog may show any of them.
		Assert.Contains(texts, t => Play.Shows(t));
		Play.Do("tap later-button.png");
		Assert.DoesNotContain(texts, t => Play.Shows(t));
		Assert.True(Play.Shows("arcade-button.png"));
		Assert.DoesNotContain("Open rate page", Play.Said());

		Play.Do("tap rate-button-menu.png", "tap rate-button.png");
		Assert.Contains("Open rate page google", Play.Said());
		Assert.True(Play.Shows("arcade-button.png"));
		// With rating turned off, tapping the rate button leaves the menu in place.
		ConfigBase.instance.canUseRate = false;
		Play.Do("tap rate-button-menu.png");
		Assert.True(Play.Shows("arcade-button.png"));
	}

	[Fact]
	public void LikeYesOpensThePageAndRewardStaysWithoutNetwork()
	{
		Play.Start();
		Play.Do("tap like-button.png");
		Assert.True(ShowsText("Like Our Facebook page"));
		Play.Do("tap ok-button.png");
		Assert.Contains("Open like page", Play.Said());
		Assert.True(Play.Shows("arcade-button.png"));
		Assert.True(Play.Shows("like-reward.png"));
	}

	[Fact]
	public void LeaderboardButtonShowsTheLeaderboard()
	{
		Play.Start();
		Play.Do("tap leaderboard-button.png");
		Assert.Contains("Leaderboard: best score 0", Play.Said());
	}

	[Fact]
	public void PromoButtonOpensStorePageAndReportsTheVisit()
	{
		Play.Start();
		Play.Do("tap promo-icon.png");
		string said = Play.Said();
		int store = said.IndexOf("Open store page com.example.othergame");
		Assert.True(store >= 0);
		// The store page line must come before the analytics report.
		Assert.True(said.IndexOf("Analytics: ad opened com.example.othergame") > store);
	}

	[Fact]
	public void BadgesFollowNextLeagueMatchAndCoins()
	{
		Play.Start();
		Assert.Equal(0, Badges());
		Play.Do("tap league-button.png", "tap china-flag.png", "key escape");
		Assert.True(Play.Shows("arcade-button.png"));
		// One badge once a league exists and its next match is playable; a new round starts the
		// wait and clears it.
		Assert.Equal(1, Badges());
		LeagueController.instance.AdvanceToNextRound();
		Play.Do("wait 0.1");
		Assert.Equal(0, Badges());
		PlayerSettings.instance.Model.coins = 4;
		Play.Do("wait 0.1");
		Assert.Equal(0, Badges());
		// Five coins is the first amount that brings the badge back, four is not.
		PlayerSettings.instance.Model.coins = 5;
		Play.Do("wait 0.1");
		Assert.Equal(1, Badges());
		// Pro-only tournaments cannot be bought with coins.
		ConfigBase.instance.tournamentsOnlyAvailableInPro = true;
		Play.Do("wait 0.1");
		Assert.Equal(0, Badges());
	}

	[Fact]
	public void MenuCameraCirclesItsCentre()
	{
		Play.Start();
		Transform camera = GameObject.Find("Main Camera").transform;
		OrbitCamera orbit = camera.GetComponent<OrbitCamera>();
		Vector3 before = camera.position;
		Play.Do("wait 1");
		Vector3 d = camera.position - orbit.OrbitCenter;
		Assert.True(Vector3.Distance(before, camera.position) > 1);
		// The horizontal distance to the centre stays the radius to three decimals, height stays
		// put and the camera looks at the centre.
		Assert.Equal(orbit.OrbitRadius, Mathf.Sqrt(d.x * d.x + d.z * d.z), 3);
		Assert.Equal(before.y, camera.position.y);
		Assert.True(Vector3.Dot(camera.forward, -d.normalized) > 0.99f);
	}
}
