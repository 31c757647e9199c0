/*
 * Builds and runs the match overlay from UIToolkit sprites and text: flag avatars with score
 * labels, a pause menu, a leave dialog, a rate prompt, timed result banners, a serve tutorial and
 * the success dialog. Init must run before anything else, because it looks up the three toolkit
 * objects by name, creates every sprite and layer, and wires their callbacks. The other methods
 * use those fields without null checks. The pause, rate and leave flows tell the owner to stop or
 * continue the game through onPause and onResume. Timed sequences run as coroutines, and the
 * success dialog's progress bar is moved each frame by Update, using fields that animateProgress
 * sets.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Match overlay: score labels under each flag, pause menu, serve tutorial, rate prompt, result
/// banners and the end-of-match dialog. onPause is raised when the game should pause, onResume when
/// it should resume.
/// </summary>
public class MatchUI : MonoBehaviour {
	/// <summary>
	/// Used for the three events and for the completion callbacks passed to showMessage and
	/// ShowSuccessDialog.
	/// </summary>
	public delegate void OnCompleteDelegate();
	
	public UIToolkit spritesToolkit;
	public UIToolkit sprites2Toolkit;
	public UIToolkit fontsToolkit;
	public UIText	font;
	public DialogLayer dialog;

	/// <summary>
	/// Created in Init and anchored under the flag sprites, so they follow the flags.
	/// </summary>
	private UITextInstance player1ScoreLabel;
	private UITextInstance player2ScoreLabel;

	public UISprite gameStartLabel;
	public UISprite youLoseLabel;
	public UISprite youWinLabel;
	public UISprite changeServiceLabel;
	public UISprite letLabel;

	/// <summary>
	/// Tutorial sprites; the idle positions are captured after anchoring so every tutorial run
	/// starts from the same layout.
	/// </summary>
	private UISprite paddle;
	private UISprite ball;
	private UISprite hand;
	private Vector3 paddleIdlePosition;
	private Vector3 handIdlePosition;
	private Vector3 ballIdlePosition;
	private LayerBase pauseMenu;
	private RateAppLayer rateLayer;
	/// <summary>
	/// Set only when the player accepts the rate prompt; once true, showRateLayer skips the prompt
	/// for the lifetime of this component.
	/// </summary>
	private bool rateShownAndAccepted;
	private SuccessDialog successDialog;
	/// <summary>
	/// Stops a second tutorial coroutine from starting while one is running.
	/// </summary>
	private bool inTutorial;
	private UITextInstance newLevelReached;
	/// <summary>
	/// Progress animation state, written by animateProgress and read by Update.
	/// </summary>
	private float progressTime;
	private float progressDuration;
	private float progressStartVal;
	private float progressEndVal;
	private bool inProgressAnimation;
	/// <summary>
	/// Gap between the ball and the paddle, as a fraction of paddle height; doShowTutorial also
	/// uses it to work out how far the paddle travels.
	/// </summary>
	private float distanceFromBall = 0.5f;

	public event OnCompleteDelegate onPause;
	public event OnCompleteDelegate onRateComplete;
	public event OnCompleteDelegate onResume;
	
	/// <summary>
	/// Calling this while an animation runs restarts it from the new start value, because the
	/// elapsed time is reset.
	/// </summary>
	private void animateProgress(float duration, float start, float end) 
	{
		progressTime = 0;
		progressDuration = duration;
		progressStartVal = start;
		progressEndVal = end;
		inProgressAnimation = true;
	}	
	
	/// <summary>
	/// The flag arguments index GameConstants.Instance.FlagsFilenames, so an index outside that
	/// array throws.
	/// </summary>
	public void Init(int player1Flag, int player2Flag)
	{
		Debug.Log ("Left");
		fontsToolkit = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();
		spritesToolkit = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		sprites2Toolkit = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		
		font = new UIText(fontsToolkit, "futura-32", "futura-32.png");
		player1ScoreLabel = font.addTextInstance("0",0,0);

		dialog = new DialogLayer();
		dialog.Init(fontsToolkit, spritesToolkit, null, DialogLayer.Style.YesNo);
		dialog.hidden = true;
		// Either answer hides the pause menu, which raises onResume; only a yes answer leaves for
		// the menu scene.
		dialog.onDialogDone+= delegate(bool success) {
			dialog.hidden = true;
			hidePauseMenu();
			if (success)
			{
				Application.LoadLevel("MenuScene");
			}
		};

		player2ScoreLabel= font.addTextInstance("0",0,0);
		player2ScoreLabel.alignMode = UITextAlignMode.Right;
		
		// Result banners start hidden; the caller passes one to showMessage to animate it.
		gameStartLabel = sprites2Toolkit.addSprite("game-start.png", 0, 0);
		gameStartLabel.hidden = true;
		
		youWinLabel = sprites2Toolkit.addSprite("you-win.png", 0, 0);
		youWinLabel.hidden = true;
		
		youLoseLabel = sprites2Toolkit.addSprite("you-lose.png", 0, 0);
		youLoseLabel.hidden = true;
		
		changeServiceLabel = sprites2Toolkit.addSprite("change-service.png", 0, 0);
		changeServiceLabel.hidden = true;
		
		letLabel = sprites2Toolkit.addSprite("let.png", 0, 0);
		letLabel.hidden = true;

		Debug.Log ("Left");
		int margin = 5;
		// 55 and 5 are the pixel offsets for the flags; the score labels below reuse margin as
		// their gap.
		float betweenAvatarsMargin = margin+50;
		float scaleFactor = 0.75f;

		
		UISprite avatar1 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player1Flag], 0, 0);
		avatar1.pixelsFromTopLeft((int)betweenAvatarsMargin, margin, UIyAnchor.Top, UIxAnchor.Left);
		avatar1.centerize();
		avatar1.scale = new Vector3(scaleFactor, scaleFactor, avatar1.localScale.z);
		
		var player1ScoreLabelAnchorInfo = player1ScoreLabel.anchorInfo;
		player1ScoreLabelAnchorInfo.ParentUIObject = avatar1;
		player1ScoreLabel.anchorInfo = player1ScoreLabelAnchorInfo;
		// Half the avatar width is divided by UI.scaleFactor to turn scaled pixels back into
		// layout pixels; a 96 px wide flag at scale factor 2 gives an offset of 24.
		player1ScoreLabel.pixelsFromBottomLeft(margin, (int)(avatar1.width * 0.5f /UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Center);
		
		UISprite avatar2 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player2Flag], 0, 0);
		avatar2.pixelsFromTopRight((int)betweenAvatarsMargin, margin, UIyAnchor.Top, UIxAnchor.Right);
		avatar2.centerize();
		avatar2.scale = new Vector3(scaleFactor, scaleFactor, avatar2.localScale.z);
		
		var player2ScoreLabelAnchorInfo = player2ScoreLabel.anchorInfo;
		player2ScoreLabelAnchorInfo.ParentUIObject = avatar2;
		player2ScoreLabel.anchorInfo = player2ScoreLabelAnchorInfo;
		player2ScoreLabel.pixelsFromBottomLeft(margin, (int)(avatar2.width * 0.5f /UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Center);
		
		// Pause menu buttons are spaced 10 px apart.
		margin = 10;
		
		pauseMenu = new LayerBase();
		UIButton resumeButton = UIZoomButton.create(sprites2Toolkit, "play-button.png", "play-button.png", 0, 0);
		resumeButton.positionCenter();
		resumeButton.onTouchUpInside += delegate(UIButton a) {
			hidePauseMenu();
		};
		// Restart exists only in arcade mode. Its offset is half the two widths plus the margin:
		// two 100 px buttons at scale 1 give -(100 + 10) = -110, left of centre.
		if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeArcade)
		{
			UIButton restartButton = UIZoomButton.create(sprites2Toolkit, "restart-button.png", "restart-button.png", 0, 0);
			restartButton.pixelsFromCenter(0, 
			                               -(int)((restartButton.width + resumeButton.width)/UI.scaleFactor * 0.5f + margin), 
			                               UIyAnchor.Center, 
			                               UIxAnchor.Center);
			restartButton.onTouchUpInside += delegate(UIButton a) {
				Application.LoadLevel("MatchScene");
			};
			pauseMenu.addChild(restartButton);
		}
		UIButton exitButton = UIZoomButton.create(sprites2Toolkit, "menu-button.png", "menu-button.png", 0, 0);
		exitButton.pixelsFromCenter(0, 
		                            (int)(resumeButton.width /UI.scaleFactor * 0.5f + margin), 
		                            UIyAnchor.Center, 
		                            UIxAnchor.Left);
		exitButton.onTouchUpInside += delegate(UIButton a) {
			// Arcade mode exits at once. Other modes hide the menu without raising onResume, so
			// the game stays paused until the confirmation dialog is answered.
			if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeArcade)
			{
				hidePauseMenu();
				Application.LoadLevel("MenuScene");
			}
			else
			{
				pauseMenu.hidden = true;
				dialog.ShowYesNoWithText("If you leave now this game will count as a lose and you will lose all points and progress! Leave?");
			}
		};
		pauseMenu.addChild(resumeButton, exitButton);
		pauseMenu.hidden = true;
		
		
		// The pause button toggles the menu, so it raises onPause and onResume alternately.
		UIButton pauseButton = UIZoomButton.create(sprites2Toolkit, "pause-button.png", "pause-button.png", 0, 0);
		LayerBase pauseFrame = new LayerBase();
		pauseButton.pixelsFromBottomRight(0, 0, UIyAnchor.Bottom, UIxAnchor.Right);
		pauseButton.onTouchUpInside += delegate(UIButton a) {
			Debug.Log ("On pause");
			if (pauseMenu.hidden)
			{
				showPauseMenu();
			}
			else
			{
				hidePauseMenu();
			}
		};
		pauseFrame.addChild(pauseButton);


		// Creates the tutorial sprites and leaves them hidden until showTutorial.
		createTutorialLayer();

		rateLayer = new RateAppLayer();
		rateLayer.Init(fontsToolkit, spritesToolkit);
		// This onResume pairs with the onPause raised in showRateLayer. Declining leaves
		// rateShownAndAccepted false, so the prompt can appear again.
		rateLayer.onDialogDone+= delegate(bool success) {
			onResume();
			rateLayer.hidden = true;
			onRateComplete();
			if (success)
			{
				rateShownAndAccepted = true;
			}
		};
		rateLayer.hidden = true;
		
		successDialog = new SuccessDialog();
		successDialog.Init(spritesToolkit, sprites2Toolkit, fontsToolkit);
		successDialog.hidden = true;
	}
	
	/// <summary>
	/// With rating disabled or already accepted, onRateComplete fires at once. Otherwise it fires only
	/// when the rate dialog closes. Both events need a subscriber, or invoking them throws.
	/// </summary>
	public void showRateLayer() {
		// The menu is hidden without onResume because onPause is raised next; the rate dialog's
		// callback sends the matching onResume.
		if (!ConfigBase.instance.canUseRate || rateShownAndAccepted)
		{
			onRateComplete();
		}
		else
		{
			pauseMenu.hidden = true;
			onPause();
			
			rateLayer.SetText(rateLayer.RandomRateText());
			rateLayer.hidden = false;
		}
	}
	
	/// <summary>
	/// The ball is placed by screen fraction and the paddle is anchored under it. With
	/// distanceFromBall at 0.5, a 40 px paddle sits 20 px below. refreshPosition applies each
	/// anchor before its idle position is recorded. Every call adds new sprites.
	/// </summary>
	public void createTutorialLayer()
	{
		ball = spritesToolkit.addSprite("ball.png", 0, 0);
		ball.positionFromTopLeft(0.4f, 0.25f, UIyAnchor.Top, UIxAnchor.Left);

		ballIdlePosition = ball.position;
		paddle = spritesToolkit.addSprite("paddle.png", 0, 0);
		var anchorInfo = paddle.anchorInfo;
		anchorInfo.ParentUIObject = ball;
		anchorInfo.UIyAnchor = UIyAnchor.Top;
		anchorInfo.UIxAnchor = UIxAnchor.Center;
		anchorInfo.ParentUIyAnchor = UIyAnchor.Bottom;
		anchorInfo.ParentUIxAnchor = UIxAnchor.Center;
		anchorInfo.OffsetY = paddle.height / UI.scaleFactor * distanceFromBall;
		anchorInfo.OffsetX = 0f;
		paddle.anchorInfo = anchorInfo;
		paddle.refreshPosition();
		
		paddleIdlePosition = paddle.position;
		
		hand = spritesToolkit.addSprite("hand.png", 0, 0);
		anchorInfo = hand.anchorInfo;
		anchorInfo.ParentUIObject = paddle;
		anchorInfo.UIyAnchor = UIyAnchor.Top;
		anchorInfo.UIxAnchor = UIxAnchor.Left;
		anchorInfo.ParentUIyAnchor = UIyAnchor.Top;
		anchorInfo.ParentUIxAnchor = UIxAnchor.Left;
		anchorInfo.OffsetY = 0.25f * paddle.height / UI.scaleFactor;
		anchorInfo.OffsetX = 0.4f * paddle.width / UI.scaleFactor;
		hand.anchorInfo = anchorInfo;
		hand.refreshPosition();
		handIdlePosition = hand.position;

		hideTutorial();
	}

	void Update()
	{
                // Escape shows the menu and raises onPause on every press, even when the menu is
                // already open.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                        showPauseMenu();
                }
		if (!inProgressAnimation)
			return;
		
		progressTime += Time.deltaTime;
		// Clamp01 stops the value at the end value. With duration 1, start 0.2 and end 0.8, the
		// bar reads 0.5 after 0.5 s.
		float normalized = Mathf.Clamp01(progressTime/progressDuration);
		successDialog.progress.value = Mathf.Lerp (progressStartVal, progressEndVal, normalized);
		if (progressTime >= progressDuration)
			inProgressAnimation = false;
	}
	
	public void showTutorial()
	{
		StartCoroutine(doShowTutorial());
	}

	/// <summary>
	/// The start value is set at once so the bar never shows a stale value during the slide-in.
	/// </summary>
	public void ShowSuccessDialog(string mainText, int score, int coins, float startValue, float endValue, OnCompleteDelegate onComplete)
	{
		successDialog.SetMainText(mainText);
		successDialog.SetScore(score);
		successDialog.SetCoins(coins);
		successDialog.progress.value = startValue;
		StartCoroutine(doShowSuccessDialog(startValue, endValue, onComplete));
	}

	/// <summary>
	/// Timeline: one frame, a 0.5 s slide in from one screen height away, 2 s hold, 1 s progress
	/// fill, 4 s more hold, 0.5 s slide out, then hide and callback, about 8.5 s in all.
	/// </summary>
	IEnumerator doShowSuccessDialog(float startValue, float endValue, OnCompleteDelegate onComplete)
	{
		yield return null;
		successDialog.hidden = false;
		
		float inDuration = 0.5f;
		float pause = 2;
		float duration = 1;
		successDialog.fromTo(inDuration, UIAnimationProperty.Position, 
		                     successDialog.localPosition - new Vector3(0, Screen.height, 0),
		                     successDialog.localPosition, 
		                     Easing.Exponential.easeOut);

		yield return new WaitForSeconds(inDuration + pause);

		animateProgress(duration, startValue, endValue);
		yield return new WaitForSeconds(duration + 2*pause);

		successDialog.fromTo(inDuration, UIAnimationProperty.Position, 
		                     successDialog.localPosition,
		                     successDialog.localPosition - new Vector3(0, Screen.height, 0),
		                     Easing.Back.easeIn);
		yield return new WaitForSeconds(inDuration);
		successDialog.hidden = true;
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// The sprites are reset to their idle positions first, so a replay starts where the first run
	/// did.
	/// </summary>
	IEnumerator doShowTutorial()
	{
		if (inTutorial)
		{
			yield break;
		}
		inTutorial = true;
		yield return null;

		float fadeInDuration = 1;
		float inDuration = 1;
		float ballDuration = 1.5f;

		paddle.position = paddleIdlePosition;
		hand.position = handIdlePosition;
		ball.position = ballIdlePosition;

		paddle.hidden  = false;
		ball.hidden  = false;
		hand.hidden  = false;

		hand.alphaFromTo(fadeInDuration, 0, 0.8f, Easing.Linear.easeIn);
		yield return new WaitForSeconds(fadeInDuration);

		// Paddle travel is the gap plus the ball height, in layout pixels, plus 10. A 40 px paddle
		// and 20 px ball at scale 1 give 20 + 20 + 10 = 50.
		float distance = (distanceFromBall * paddle.height + ball.height)/UI.scaleFactor + 10;
		paddle.to(inDuration, UIAnimationProperty.Position, paddleIdlePosition + new Vector3(0, distance, 0), Easing.Exponential.easeIn);
		hand.to(inDuration, UIAnimationProperty.Position, handIdlePosition + new Vector3(0, distance, 0), Easing.Exponential.easeIn);
		yield return new WaitForSeconds(inDuration);

		// The ball then moves one screen height in 1.5 s before everything is hidden.
		ball.to(ballDuration, UIAnimationProperty.Position, ballIdlePosition + new Vector3(0, Screen.height, 0), Easing.Linear.easeOut);
		yield return new WaitForSeconds(ballDuration);

		hideTutorial();	
	}

	/// <summary>
	/// Also clears inTutorial, so showTutorial can start again.
	/// </summary>
	public void hideTutorial()
	{
		inTutorial = false;
		paddle.hidden = true;
		ball.hidden = true;
		hand.hidden = true;
	}

	/// <summary>
	/// onPause needs a subscriber, or raising it throws.
	/// </summary>
	public void showPauseMenu()
	{
		pauseMenu.hidden = false;
		onPause();
	}

	/// <summary>
	/// Like showPauseMenu, this needs an onResume subscriber.
	/// </summary>
	private void hidePauseMenu()
	{
		pauseMenu.hidden = true;
		onResume();
	}

	public void showScore(int player1Score, int player2Score)
	{
		player1ScoreLabel.text = player1Score.ToString();
		player2ScoreLabel.text = player2Score.ToString();
	}

	public void showMessage(UISprite sprite, OnCompleteDelegate onComplete)
	{
		StartCoroutine(showMessageAnim(sprite, onComplete));
	}
	
	/// <summary>
	/// After one frame and a 1 s delay, the sprite is centred, moved a quarter screen above centre
	/// and grown vertically from zero over 0.4 s. showDuration includes inDuration, so it stays
	/// full size for 3 s, then shrinks over 0.4 s and hides before the callback.
	/// </summary>
	IEnumerator showMessageAnim(UISprite sprite, OnCompleteDelegate onComplete)
	{
		yield return null;

		float inDuration 	= 0.4f;
		float showDuration 	= inDuration + 3;
		float delay 		= 1;

		yield return new WaitForSeconds(delay);

		sprite.hidden = false;
		sprite.centerize();
		sprite.positionFromCenter(-0.25f, 0);
		sprite.scaleFromTo(inDuration, new Vector3(1, 0, 1), new Vector3(1, 1, 1), Easing.Linear.easeOut);

		yield return new WaitForSeconds(showDuration);
		sprite.scaleTo(inDuration, new Vector3(1, 0, 1), Easing.Linear.easeIn);
		yield return new WaitForSeconds(inDuration);
		sprite.hidden = true;
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
