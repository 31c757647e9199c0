using UnityEngine;
using Xunit;

public class MatchTests
{
	static MatchController Arcade()
	{
		UnityEngine.Random.InitState(1);
		Play.Do("tap arcade-button.png", "tap novice-difficulty.png", "tap china-flag.png", "tap japan-flag.png", "wait 1");
		return MatchController.Find();
	}

	/// <summary>
	/// Runs frames until the next serve (true if the change-service banner showed meanwhile), takes
	/// the player's serve with the README's swipe or waits for the AI's.
	/// </summary>
	static bool Serve(MatchController m)
	{
		bool banner = false;
		for (int i = 0; i < 600 && !m.isBallInGame; i++)
		{
			Engine.Frame(1 / 60f);
			banner |= Play.Shows("change-service.png");
		}
		if (m.playerThatServesInCurrentPoint == m.player1)
		{
			Play.Do("mouse 480 475", "wait 1", "mouse 480 440", "mouse 480 388", "release");
		}
		for (int i = 0; i < 600 && ((AIPlayerController)m.player2.script).isInServe; i++)
		{
			Engine.Frame(1 / 60f);
		}
		return banner;
	}

	[Fact]
	public void ReadmeSessionServesAndTheAIScores()
	{
		Play.Start();
		MatchController m = Arcade();
		Assert.True(Play.Shows("game-start.png"));
		Play.Do("show", "wait 3");
		// The player serves first; the tutorial shown after the banner has ended.
		Assert.Same(m.player1, m.playerThatServesInCurrentPoint);
		Assert.False(Play.Shows("hand.png"));
		Play.Do("mouse 480 475", "wait 1");
		// Shown again after 5 s without a hit.
		Assert.True(Play.Shows("hand.png"));
		Play.Do("mouse 480 440", "mouse 480 388", "release", "wait 1");
		// The AI hit the serve back, so it landed on the AI's side; a hit ends the tutorial.
		Assert.True(m.numShotsInPoint > 1);
		Assert.False(Play.Shows("hand.png"));
		Play.Do("wait 7", "show");
		Assert.Equal(1, m.score.player2Score);
		Assert.True(Play.Shows("1") && Play.Shows("0"));
		Assert.Contains("text 1 ", Play.Said());
		Assert.Contains("object Ball ", Play.Said());
		// The ball held for the next serve is at rest, so the same swipe serves it onto the AI's side.
		Assert.Same(m.player1, m.playerThatServesInCurrentPoint);
		Play.Do("mouse 480 475", "wait 1", "mouse 480 440", "mouse 480 388", "release", "wait 1");
		Assert.True(m.numShotsInPoint > 1);
		Assert.Equal(1, m.score.player2Score + m.score.player1Score);
	}

	[Fact]
	public void ASwipeToTheLeftAimsLeftAsOneToTheRightAimsRight()
	{
		Play.Start();
		MatchController m = Arcade();
		Play.Do("wait 3", "mouse 480 475", "wait 1", "mouse 470 440", "mouse 460 388", "release", "wait 0.3");
		Assert.True(m.ball.transform.position.x < m.player1.gameObject.transform.position.x);
	}

	[Fact]
	public void ServiceChangesEveryTwoPointsThenEveryPointAndAWinIsRewarded()
	{
		Play.Start();
		MatchController m = Arcade();
		int coins = PlayerSettings.instance.Model.coins;
		// To 10-10 each side wins in turn; then the player wins 11-10 (no win) and 12-10.
		for (int i = 0; i < 22; i++)
		{
			Assert.Equal(i > 0 && (i % 2 == 0 || i > 19), Serve(m));
			Assert.Same(i < 20 && i / 2 % 2 == 0 || i > 19 && i % 2 == 0 ? m.player1 : m.player2, m.playerThatServesInCurrentPoint);
			Play.Call(m, "AwardPointToPlayer", i % 2 == 0 || i > 19 ? m.player1 : m.player2);
		}
		Play.Do("wait 2");
		Assert.True(Play.Shows("you-win.png") && Play.Shows("12") && Play.Shows("10"));
		Play.Do("wait 3");
		Assert.True(Play.Shows("You Won!") && Play.Shows("Score: +75") && Play.Shows("Coins: +1"));
		Assert.Equal(0.15f, Play.Get<SuccessDialog>(m.ui, "successDialog").progress.value, 3);
		Assert.Equal(75, PlayerSettings.instance.Model.score);
		Assert.Equal(coins + 1, PlayerSettings.instance.Model.coins);
		Assert.Equal(75, GameNetwork.instance.bestScore);
		Play.Do("wait 2");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void OnlyTheFirstLostArcadeGameIsRewarded()
	{
		Play.Start();
		PlayerSettings.instance.Model.score = 450;
		for (int game = 0; game < 2; game++)
		{
			MatchController m = Arcade();
			// 9-9, then the AI wins 11-9.
			for (int i = 0; i < 20; i++)
			{
				Serve(m);
				Play.Call(m, "AwardPointToPlayer", i % 2 == 0 && i < 18 ? m.player1 : m.player2);
			}
			Play.Do("wait 2");
			Assert.True(Play.Shows("you-lose.png"));
			Play.Do("wait 3");
			Assert.Equal(game == 0, Play.Shows("First Arcade Game Complete!") && Play.Shows("Score: +50") && Play.Shows("Coins: +1"));
			// 500 reaches the next rank, so the bar fills up.
			Assert.Equal(500, PlayerSettings.instance.Model.score);
			Assert.True(game == 1 || Play.Get<SuccessDialog>(m.ui, "successDialog").progress.value == 1f);
			Assert.Contains("Analytics: new rank", Play.Said());
			Play.Do("wait 2");
			Assert.Equal("MenuScene", Application.loadedLevelName);
		}
	}

	static string Bounce(MatchController m, params float[] zs)
	{
		foreach (float z in zs)
		{
			m.ball.transform.position = new Vector3(0, 4, z);
			m.OnBallHitTable();
		}
		return m.score.player1Score + "-" + m.score.player2Score;
	}

	[Fact]
	public void BouncesVolleysAndOutsDecideThePoint()
	{
		Play.Start();
		MatchController m = Arcade();
		Serve(m);
		// The serve's bounce on the player's side is allowed; a second one on the AI's side is the player's point.
		Assert.Equal("1-0", Bounce(m, -5, 5, 5));
		Serve(m);
		// A serve bouncing twice on the server's side is the receiver's point.
		Assert.Equal("1-1", Bounce(m, -5, -5));
		Serve(m);
		// The player hits the AI's serve before it bounced: the AI's point.
		m.OnPlayerHitBall(m.player1.gameObject);
		Assert.Equal("1-2", Bounce(m));
		Serve(m);
		// The AI's serve falls to the floor without landing: the player's point.
		m.ball.transform.position = new Vector3(0, -1, 0);
		Engine.Frame(1 / 60f);
		Assert.Equal("2-2", Bounce(m));
	}

	[Fact]
	public void PauseResumeRestartAndMenu()
	{
		Play.Start();
		MatchController m = Arcade();
		Play.Do("wait 3", "tap pause-button.png");
		Assert.True(Play.Shows("play-button.png") && Play.Shows("restart-button.png") && Play.Shows("menu-button.png"));
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap play-button.png");
		Assert.False(Play.Shows("play-button.png"));
		Assert.Equal(2, Time.timeScale);
		Play.Do("key escape");
		Assert.True(Play.Shows("play-button.png") && m.IsPaused);
		Play.Do("tap play-button.png", "pause", "resume");
		Assert.True(Play.Shows("play-button.png") && m.IsPaused);
		Play.Do("tap restart-button.png", "wait 1");
		Assert.NotSame(m, MatchController.Find());
		Assert.True(Play.Shows("game-start.png"));
		Play.Do("tap pause-button.png", "tap menu-button.png", "tap arcade-button.png");
		// The menu runs again: the difficulty screen has slid in.
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.True(UIToolkit.findVisibleButton("novice-difficulty.png").touchFrame.x < Screen.width);
	}

	[Fact]
	public void LeavingALeagueMatchAsksFirst()
	{
		Play.Start();
		Play.Do("tap league-button.png", "tap china-flag.png", "tap play-button.png", "wait 1", "tap pause-button.png");
		Assert.False(Play.Shows("restart-button.png"));
		Play.Do("tap menu-button.png");
		Assert.True(Play.Shows("cancel-button.png") && !Play.Shows("menu-button.png"));
		Play.Do("tap cancel-button.png");
		Assert.Equal("MatchScene", Application.loadedLevelName);
		Assert.Equal(2, Time.timeScale);
		Play.Do("tap pause-button.png", "tap menu-button.png", "tap ok-button.png");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}
}
