/*
 * Runs one table tennis game between a human paddle and an AI paddle. Awake finds the paddle, ball
 * and table objects and wires the UI's pause, resume and rate callbacks, and Start shows the
 * opening message before the first serve. OnPlayerHitBall and OnBallHitTable are called on each
 * paddle contact and table bounce; they track whose turn it is, whether the ball has bounced on
 * the receiver's side, and the shot and bounce counts, while FixedUpdate ends a point when the
 * ball drops to height zero. Each fault awards the point through AwardPointToPlayer, which starts
 * the next serve or, once the game is won, runs OnGameWon to report results, pay score and coins,
 * and leave the scene.
 */
using System.Collections;
using UnityEngine;

public class MatchController : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlives scene loads; read it through InitParameters, which falls back to a
	/// fresh default object while this is null.
	/// </summary>
	public static MatchParameters parameters;

	/// <summary>
	/// Compared with summed Time.deltaTime, which is scaled, so at the time scale of 2 set in
	/// Awake, 10 means about 5 real seconds.
	/// </summary>
	public float inactivityBeforeTutorial = 10f;
	public AudioClip clapping;
	public AudioClip cheeringMedium;
	public AudioClip cheeringHard;
	public AudioSource myAudio;

	private bool paused;
	private bool gameComplete;

	public Player player1;
	public Player player2;
	/// <summary>
	/// The player expected to hit next; a valid hit hands the turn to the other player.
	/// </summary>
	public Player activePlayer;
	public Player playerThatServesInCurrentPoint;

    public int servesLeftTillChangeServer;
	public BallHolder ball;
	public TableHolder table;
	/// <summary>
	/// Set once the ball has bounced on the side of the player who must return it; a second bounce
	/// there, or missing the return, gives the point away.
	/// </summary>
	public bool ballHitOpponentSide;
	public bool isServe;
	public int numShotsInPoint;
	public int numBallContactsWithTableInShot;

    private bool ballInGame;
	private float inactivity;
	private bool canShowTutorial = true;

	public MatchUI ui;

	public Score score;

	public AndroidJavaClass unityPlayerClass;
	public AndroidJavaObject currentActivity;

	public static MatchParameters InitParameters {
		get {
			return parameters ?? MatchParameters.CreateDefault();
		}
		set {
			parameters = value;
		}
	}

	public static MatchController Find()
	{
		return GameObject.Find("Match").GetComponent<MatchController>();
	}
	
	public bool IsPaused {
		get {
			return paused;
		}
	}

	public Player shootingPlayer
	{
		get {
			return activePlayer;
		}
	}

	/// <summary>
	/// Simply the non-active player, since the turn switches at each valid hit.
	/// </summary>
	public Player playerThatLastTouchedBall
	{
		get {
			return activePlayer == player1 ? player2 : player1;
		}
	}

    public bool isBallInGame
    {
        get
        {
            return ballInGame;
        }
    }


    public class MatchParameters
	{
		public int player1Flag;
		public int player2Flag;
		public PlayerInventory.Item difficulty;
		public GameMode gameMode;
		
		public static MatchParameters CreateDefault()
		{
			var p = new MatchParameters();
			return p;
		}
	}
	
	public class Player
	{
		public GameObject gameObject;
		public Transform transform;
		public PlayerBase script;
		public float sideSign;
		
		public void InitWithGameObject(GameObject obj)
		{
			gameObject = obj;
			// The human controller is tried first and the AI controller second; if the object has
			// neither, script stays null.
			script = gameObject.GetComponent<PlayerPaddleController>();
			if (script == null)
			{
				script = gameObject.GetComponent<AIPlayerController>();
			}
			transform = gameObject.transform;
            //caching
			sideSign = Mathf.Sign(transform.position.z); // assumes two players on opposite sides of zero
		}
	}
	
	public class BallHolder
	{
		public GameObject gameObject;
		public Transform transform;
		public BallController script;
		
		public static BallHolder Create()
		{
			var holder = new BallHolder();
			holder.InitWithGameObject(GameObject.Find("Ball"));
			return holder;
		}
		
		
		public void InitWithGameObject(GameObject obj)
		{
			gameObject = obj;
			transform = gameObject.transform;
			script = gameObject.GetComponent<BallController>();
		}
	}
	
	public class TableHolder
	{
		public GameObject gameObject;
		public Transform transform;
		public float length;
		public float width;
		public float height;
		/// <summary>
		/// position where the table begins Y axis
		/// </summary>
		public float topY;
		public float netHeight;
		
		public static TableHolder Create()
		{
			var holder = new TableHolder();
			holder.InitWithGameObject(GameObject.Find("Table"));
			return holder;
		}
		
		public void InitWithGameObject(GameObject obj)
		{
			gameObject = obj;
			transform = gameObject.transform;
			// Renderer bounds are in world space, so the sizes include the table's scale and
			// rotation.
			var bounds = gameObject.GetComponent<Renderer>().bounds;
			length = bounds.size.z;
			width = bounds.size.x;
			height = bounds.size.y;
			netHeight = 0.2f;
			topY = bounds.size.y * 0.5f;
		}
	}

	public class Score {
		public int player1Score = 0;
		public int player2Score = 0;
		public bool isGameWon {
			get {
				// The leader needs 11 against under 10, or a 2-point gap once both have 10: 11-9
				// wins, 11-10 does not, 12-10 does.
				return Mathf.Abs(player1Score - player2Score) >= 2 && player1Score >= 10 && player2Score >= 10 ||
						player1Score >= 11 && player2Score < 10 ||
						player2Score >= 11 && player1Score < 10;
			}
		}

		public void Reset() {
			player1Score = player2Score = 0;
		}
	}

	public enum GameMode
	{
		GameModeArcade,
		GameModeLeague,
		GameModeTournament
	};


	bool shouldShowRateWhenewerPossible() {
		return false;
	}

	void OnApplicationPause(bool paused) {
		if (paused == false) {
			if (shouldShowRateWhenewerPossible()) {
				ui.showRateLayer();
			} else {
				ui.showPauseMenu();
			}
		}
	}

	void Awake()
	{
		// Doubles physics, animation and WaitForSeconds speed; onResume restores this same value
		// and onPause sets 0.
		Time.timeScale = 2;
		score = new Score();
		player1 = new Player();
		player1.InitWithGameObject(GameObject.Find("Paddle"));
		player2 = new Player();
		player2.InitWithGameObject(GameObject.Find("AIPaddle"));
		ball = BallHolder.Create();
		table = TableHolder.Create();
		ui = gameObject.AddComponent<MatchUI>();
		// Leaving the scene waits for the game to be over, so rating during play does nothing.
		ui.onRateComplete += () => {
			if (gameComplete) {
				LoadNextLevel();
			}
		};

		ui.onPause += () => {
			paused = true;
			Time.timeScale = 0;
		};

		ui.onResume += () => {
			paused = false;
			Time.timeScale = 2;
		};
	}
	
	public void OnPlayerHitBall(GameObject gameObject)
	{
		// Contacts while a serve is being set up or after a point has been awarded are ignored.
		if (!ballInGame) {
			return;
		}
		// During a serve any paddle contact counts; otherwise only the active player's hit does.
		if (!isServe && gameObject != activePlayer.gameObject) {
			return;
		}

		if (canShowTutorial) {
			ui.hideTutorial();
		}

		canShowTutorial = false;
		numShotsInPoint++;
		// Bounces are counted per shot, so OnBallHitTable's first-bounce serve rule applies anew.
		numBallContactsWithTableInShot = 0;

		// Outside a serve, hitting before the ball has bounced on your side loses the point to the
		// other player.
		if (!ballHitOpponentSide && !isServe) {
			OnHitBallBeforeFallToTable();
			return;
		}
		activePlayer = gameObject == player1.gameObject ? player2 : player1;
		ballHitOpponentSide = false;
		isServe = false;

		activePlayer.script.OnBecomeActivePlayer();
	}
	
	public void OnBallHitTable()
	{
		if (!ballInGame) {
			return;
		}
		var ballZ = ball.transform.position.z;
		// A ball at exactly z = 0 counts as the active player's side.
		bool isMyTable = ballZ == 0 || Mathf.Sign(ballZ) == activePlayer.sideSign;
		bool isOpponentServing = numShotsInPoint <= 1;

		// Serve trace: after the server's hit numShotsInPoint is 1 and the receiver is active; the
		// first bounce lands on the server's side and is allowed, the next lands on the receiver's
		// side and sets ballHitOpponentSide, and a further bounce there awards the point to the
		// server.
		if (isMyTable && ballHitOpponentSide) {
			OnBallDoubleHit();
		} else if (!isMyTable && isOpponentServing && numBallContactsWithTableInShot == 0) {
			// allow opponent to serve
		} else if (isMyTable) {
			ballHitOpponentSide = true;
		} else {
			// A bounce on the hitter's own side outside the serve allowance, or a second such
			// bounce, ends the point.
			OnBallOut();
		}
		// Incremented after the decision, so only a serve's first bounce gets the allowance.
		numBallContactsWithTableInShot++;
	}
	
	void Start()
	{
        this.ShowAdmobs();

		var s = PlayerSettings.instance;
		// Saved as shown at once, so the tutorial appears in at most one match unless the setting
		// is cleared.
		canShowTutorial = !s.Model.shownTutorial;
        var aiController = player2.script as AIPlayerController;
        // The cast relies on player2 being the AI paddle.
        aiController.SetDifficulty(InitParameters.difficulty);
		
		ui.Init(InitParameters.player1Flag, InitParameters.player2Flag);
		// The first serve waits until the start message has finished.
		ui.showMessage(ui.gameStartLabel, () => {
			if (canShowTutorial) {
				ui.showTutorial();
			}
			StartServe();
		});
		if (canShowTutorial) {
			s.Model.shownTutorial = true;
			s.Save();
		}

        Analytics.instance.ReportMatchStart(InitParameters.difficulty.ToString());
        Ads.instance.hideBanner(false);
	}

	Player OtherPlayer(Player player)
	{
		return player == player1 ? player2 : player1;
	}

	void StartServe() 
	{
        
        // Trace: first call goes 0 to -1, player1 serves and the count becomes 2; next point 2 to
        // 1, no change; next 1 to 0, service passes to player2 with 2 serves, or 1 when both
        // scores are at least 10.
        servesLeftTillChangeServer--;
        if (playerThatServesInCurrentPoint == null) {
            playerThatServesInCurrentPoint = player1;
            servesLeftTillChangeServer = 2;
        }
        else if (servesLeftTillChangeServer <= 0)
        {
            playerThatServesInCurrentPoint = OtherPlayer(playerThatServesInCurrentPoint);
			servesLeftTillChangeServer = (score.player1Score >= 10 && score.player2Score >= 10) ? 1 : 2;
        }
        // The receiver is told before the server's coroutine starts.
        OtherPlayer(playerThatServesInCurrentPoint).script.ReceiveServe();
        StartServeWithPlayer(playerThatServesInCurrentPoint);
    }

    void StartServeWithPlayer(Player player)
    {
        StartServeWithPlayer(player, 1f);
    }

    void StartServeWithPlayer(Player player, float waitForSeconds)
	{
		// The ball stays out of play until the coroutine below finishes waiting.
		ballInGame = false;
		activePlayer = player;
        playerThatServesInCurrentPoint = player;
        StartCoroutine(DoStartServeWithPlayer(player, waitForSeconds));
	}
	 
	IEnumerator DoStartServeWithPlayer(Player player, float waitForSeconds)
	{
		// One frame passes, then the delay in scaled time, so 1 second takes half a real second at
		// a time scale of 2.
		yield return null;
		yield return new WaitForSeconds(waitForSeconds);
		ballInGame = true;
		ballHitOpponentSide = false;
		isServe = true;
		numShotsInPoint = 0;
		numBallContactsWithTableInShot = 0;
		ball.script.MakeKinematic(true);
		// The ball is placed over the server's end of the table at paddle height, made kinematic
		// until the server plays it.
		ball.transform.position = new Vector3(0, player.transform.position.y, table.length * 0.5f * player.sideSign);
		
		player.script.StartServe();
	}
	
	void Update()
	{
		if (canShowTutorial) {
			inactivity += Time.deltaTime;
			if (inactivity > inactivityBeforeTutorial) {
				inactivity = 0;
				ui.showTutorial();
			}
		}
	}

	void PlaySound(AudioClip clip, float volume)
	{
		if (clip == null || myAudio == null) {
			return;
		}
		// Volume is set on the shared source, so the last call's volume applies to everything it
		// is still playing.
		myAudio.volume = volume;
		myAudio.PlayOneShot(clip);
	}

	void AwardPointToPlayer(Player player)
	{
		if (player == player1) {
			PlaySound(clapping, 1);
			PlaySound(cheeringMedium, 1);
			score.player1Score++;

		} else {
			score.player2Score++;
			PlaySound(clapping, 0.5f);

		} 
		ui.showScore(score.player1Score, score.player2Score);

		// Stops further contacts and FixedUpdate from awarding this point again.
		ballInGame = false;
		if (score.isGameWon)
		{
			var isPlayerWinner = score.player1Score > score.player2Score;
			var label = isPlayerWinner ? ui.youWinLabel : ui.youLoseLabel;
			ui.showMessage(label, () => {
				OnGameWon();
				if (isPlayerWinner && InitParameters.difficulty == PlayerInventory.Item.EasyModeItem && ConfigBase.instance.useGiftiz) {
				}
			});

			PlaySound(clapping, 1f);
			if (isPlayerWinner) {
				PlaySound(cheeringHard, 1);
			}

		} else if (servesLeftTillChangeServer <= 1) {
			ui.showMessage(ui.changeServiceLabel, () => StartServe());

        } else {
            StartServe();
        }
	}

	void FixedUpdate()
	{
		if (!ballInGame) {
			return;
		}
		// The ball has fallen below the table; who scores depends on the bounce state, decided in
		// OnBallOut.
		if (ball.transform.position.y <= 0)
		{
			OnBallOut();
		}
	}

	void OnBallOut()
	{
		// With a bounce on the receiver's side the receiver missed the return; without one the
		// hitter missed the table, so the receiver, still active, scores.
		if (ballHitOpponentSide)
		{
			AwardPointToPlayer(playerThatLastTouchedBall);

		} else {
			AwardPointToPlayer(activePlayer);
		}
	}

	void OnHitBallBeforeFallToTable()
	{
		Debug.Log("OnHitBallBeforeFallToTable");
		AwardPointToPlayer(playerThatLastTouchedBall);
	}

	void OnBallDoubleHit()
	{
		AwardPointToPlayer(playerThatLastTouchedBall);
		Debug.Log("OnBallDoubleHit");
	}

	void LoadNextLevel() {
		// Tournament games return to the tournament scene; all others go to the menu.
		if (InitParameters.gameMode == GameMode.GameModeTournament) {
			Application.LoadLevel("TournamentScene");
		} else {
			Application.LoadLevel("MenuScene");
		}
	}

	void OnGameWonComplete() {
		// shouldShowRateWhenewerPossible returns false, so this goes straight to LoadNextLevel.
		if (shouldShowRateWhenewerPossible()) {
			ui.showRateLayer();
		} else {
			LoadNextLevel();
		}
	}

	void OnGameWon() {
		Debug.Log("OnGameWon");
		this.ShowAdmobs();
		gameComplete = true;
		if (InitParameters.gameMode == GameMode.GameModeTournament) {
			TournamentController.instance.ReportHumanScore(score.player1Score, score.player2Score);

		} else if (InitParameters.gameMode == GameMode.GameModeLeague) {
			LeagueController.instance.ReportGameScore(score.player1Score, score.player2Score);
		}
		var isWonGame = score.player1Score > score.player2Score;
		var league = LeagueController.instance;
		var settings = PlayerSettings.instance;
		// Counters are saved before the checks below, so a value of 1 means this was the first
		// game of that mode.
		if (InitParameters.gameMode == GameMode.GameModeLeague) {
			settings.Model.leagueGamesPlayed++;
		} else {
			settings.Model.arcadeGamesPlayed++;
		}
		settings.Save();
		var totalGamesPlayed = settings.Model.leagueGamesPlayed + settings.Model.arcadeGamesPlayed;
		var isTournamentComplete = InitParameters.gameMode == GameMode.GameModeLeague && league.isLeagueOver();
        var addScore = 0;
		int gainedCoins = 0;
		string winMessage = string.Empty; 
		if (isTournamentComplete) {
			var rank = league.RankForMember(league.HumanPlayer());
			// rank is zero-based, as the message adds 1; with 8 members rank 0 gives
			// (int)(6*8/8+2) = 8, so 800, and rank 7 gives (int)2.75 = 2, so 200.
			addScore = (int)(6f * (league.MemberCount() - rank) / league.MemberCount() + 2f) * 100;
			winMessage = "Tournament Completed! Ranking: " + (rank + 1) + " Place";
			Analytics.instance.ReportLeagueFinish(rank, league);
			gainedCoins = 1;
		} else if (isWonGame) {
			// Uses the difficulty item's enum value: value 2 gives 100, doubled to 200 in a league
			// game.
			addScore = (int)InitParameters.difficulty * 25 + 50;
			if (InitParameters.gameMode == GameMode.GameModeLeague) {
				addScore *= 2;
			}
			winMessage = "You Won!";
			gainedCoins = 1;
			if (InitParameters.gameMode == GameMode.GameModeLeague && settings.Model.leagueGamesPlayed == 1) {
				gainedCoins = 2;
			}
		} else {
			if (InitParameters.gameMode == GameMode.GameModeLeague && settings.Model.leagueGamesPlayed == 1) {
				addScore = 100;
				winMessage = "First League Game Complete!";
				gainedCoins = 2;
			}
            else if (InitParameters.gameMode == GameMode.GameModeArcade && settings.Model.arcadeGamesPlayed == 1) {
				addScore = 50;
				winMessage = "First Arcade Game Complete!";
				gainedCoins = 1;
			} 


		}

		if (addScore > 0) {
			var startRank = settings.RankProgress();
			var rank = settings.Rank();
			// Progress values passed to the dialog: a rank-up fills the bar to 1, and at max rank
			// it shows full from the start.
			var endRank = 1f;
			settings.Model.score += addScore;
			settings.Model.coins += gainedCoins;
			settings.Save();
			if (settings.isMaxRankReached()) {
				startRank = endRank = 1;
			} else if (rank < settings.Rank()) {
				Analytics.instance.PlayerReachedNewRank();
				endRank = 1;
			} else {
				endRank = settings.RankProgress();
			}

            ui.ShowSuccessDialog(winMessage, addScore, gainedCoins, startRank, endRank, () => {
				OnGameWonComplete();
			});

            GameNetwork.instance.reportScore(settings.Model.score);

        } else {
			// No reward, so no dialog; the game-over flow continues at once.
			OnGameWonComplete();
		}
	}

	void OnGameStartMessageShown() {
		if (canShowTutorial) {
			ui.showTutorial();
		}
		StartServe();
	}

	void OnSuccessDialogClosed() {
		OnGameWonComplete();
	}

    #region Interstitials
    public void ShowAdmobs()
    {
        // Goes through the Android Unity player's current activity to call its ShowAdmobs method;
        // it is called at match start and at game end.
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        if (currentActivity != null) {
            currentActivity.Call("ShowAdmobs");
        }
    }
    #endregion

}
