/*
 * Drives the main menu as a set of screen layers that share one history stack and one reusable
 * dialog. Start builds the toolkits and fonts, then CreateMainMenuLayer builds every layer, wires
 * its events and shows the main menu. After that, every screen change goes through SetActiveLayer,
 * which pushes the outgoing layer on forward moves and slides the two layers with ChangeLayerAnim.
 * GoBack and the Escape key pop that stack. Choices made along the way (game mode, difficulty,
 * flags, tournament type) collect in parameters and tournamentType until a country pick loads the
 * match or tournament scene or opens the league.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
    private UIToolkit sprites;
	private UIToolkit sprites2;
	private UIToolkit fonts;
	/// <summary>
	/// Layers left by forward navigation, most recent on top; Back pops from here, and Escape with
	/// an empty stack opens the exit dialog instead.
	/// </summary>
	private Stack<LayerBase> history = new Stack<LayerBase>();
	private MainMenuLayer mainMenuLayer;
	private SelectCountryLayer selectCountry;
	private SelectCountryLayer selectOpponent;
    private DifficultySelectLayer difficultyLayer;
    private RateAppLayer rateAppLayer;
    private LeagueLayer leagueLayer;
	private LayerBase activeLayer;
	/// <summary>
	/// One dialog layer serves every prompt; its tag, set just before it is shown, tells
	/// onDialogDone which action a Yes triggers.
	/// </summary>
	private DialogLayer dialogLayer;
    /// <summary>
    /// Tournament chosen on the tournament screen, held until a country is picked and the
    /// tournament is created.
    /// </summary>
    private int tournamentType;
    private TournamentSelectLayer tournamentSelectLayer;
	/// <summary>
	/// Match setup built up across screens (mode, difficulty and both flags), handed to
	/// MatchController before the match scene loads.
	/// </summary>
	private MatchController.MatchParameters parameters;
	private static int ExitDialogTag = 1;
    private static int BuyDialogTag = 2;
    private static int NoMoneyDialogTag = 3;
    private static int BuyProDialog = 4;
    private static int TipDialog = 5;
    /// <summary>
    /// Not assigned, so it keeps the default 0, which differs from the other tags 1 to 5.
    /// </summary>
    private static int LikeDialogTag;
    private bool rateShownAndAccepted;
    private bool boughtPro;
    /// <summary>
    /// True while a slide runs; SetActiveLayer ignores any switch in that time, so taps during the
    /// 0.25 s slide are dropped.
    /// </summary>
    private bool inAnimation;
    /// <summary>
    /// Loop flag for DoAnimateHand; clearing it stops the loop only after the current cycle.
    /// </summary>
    private bool animateHand;
	
    private UIText futura14;
    private UIText futura19;
    public UIToolkit adToolkit;
	
	/// <summary>
	/// Shows or hides the tutorial overlay; on show it also starts the hand bounce, which runs
	/// until a later call with false clears animateHand.
	/// </summary>
	private void showTutorial(bool show)
	{
		mainMenuLayer.showTutorial(show);
		this.animateHand = show;
		if(show){
			StartCoroutine("DoAnimateHand");
		}
	}
	
	void Start () 
    {
		InAppShop.instance.start();
		sprites = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		fonts = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();
		futura14 = new UIText(fonts, "futura-14", "futura-14.png");
        futura19 = new UIText(fonts, "futura-19", "futura-19.png");
		parameters = new MatchController.MatchParameters();
		
		// Builds every layer and makes the main menu active with no slide, because no layer was
		// active yet.
		CreateMainMenuLayer();

        Analytics.instance.ReportScreen("Main");

        PlayerSettings playerSettings = PlayerSettings.instance;
		// The flag is saved before the tutorial is shown, so it appears only on the first launch
		// that gets here. A promotion tip opened here slides in over the main menu, which is
		// pushed onto history so Back closes the tip.
		if(!playerSettings.Model.shownMainMenuTutorial){
			playerSettings.Model.shownMainMenuTutorial = true;
			playerSettings.Save();
			showTutorial(true);
            
            ConfigBase config = ConfigBase.instance;
            if(config.isPromotedUser && !string.IsNullOrEmpty(config.promotionMessage))
            {
                ShowTipDialog(config.promotionMessage);
            }
		}
        Ads.instance.hideBanner(false);
	}
	
	private void GoBack()
	{
        // With an empty history, Back falls back to the main menu; if that is already active,
        // SetActiveLayer ignores it. During a slide, where SetActiveLayer drops the switch, nothing
        // is popped.
        LayerBase prev = mainMenuLayer;
        if(history.Count > 0 && !inAnimation)
        {
            prev = history.Pop();
	        Debug.Log("Remove layer from queue " + history.Count);
        }
        SetActiveLayer(prev, true);
	}
	
	/// <summary>
	/// The old layer's onExit and the new layer's onEnter run at once, while the visible slide
	/// finishes later in ChangeLayerAnim. Forward moves push the old layer; Back moves push
	/// nothing, since GoBack already popped the target.
	/// </summary>
	private void SetActiveLayer(LayerBase layer, bool isBack)
	{
		if(layer == activeLayer || inAnimation){
			return;
		}
		
        if(activeLayer != null){
            activeLayer.onExit();
            if(!isBack)
            {
	            Debug.Log("Add layer to queue " + history.Count);
                history.Push(activeLayer);
            }
			StartCoroutine(ChangeLayerAnim(activeLayer, layer, isBack));
        }
        else
        {
            // First activation only: there is nothing to slide from, so the layer is just
            // unhidden.
            layer.hidden = false;
        }
       	layer.onEnter();
        activeLayer = layer;
	}
	
	private IEnumerator ChangeLayerAnim(LayerBase oldActiveLayer, LayerBase newActiveLayer, bool isBack)
	{
		// Set before the first yield, so it is already true when StartCoroutine returns to
		// SetActiveLayer.
		inAnimation = true;
		yield return null;
		float duration = 0.25f;
		Vector3 newLayerStartPos = new Vector3(0, 0, newActiveLayer.localPosition.z);
		Vector3 newLayerEndPos = new Vector3(0, 0, newActiveLayer.localPosition.z);
		newActiveLayer.hidden = false;
		// Forward slides the new layer in from the right and the old one out to the left; Back
		// mirrors this. With Screen.width 800, forward starts the new layer at x 800 and moves the
		// old one to x -800.
		if(isBack)
		{
			newLayerStartPos.x = -Screen.width;
		}
		else
		{
            newLayerStartPos.x = Screen.width;
		}
		newActiveLayer.fromTo(duration, UIAnimationProperty.Position, newLayerStartPos, newLayerEndPos, Easing.Linear.easeOut);
		oldActiveLayer.fromTo(duration, UIAnimationProperty.Position, oldActiveLayer.localPosition, new Vector3(-newLayerStartPos.x, 0, oldActiveLayer.localPosition.z), Easing.Linear.easeOut);
		yield return new WaitForSeconds(duration);
		// The old layer is hidden only after the slide, so both stay visible while they move.
		oldActiveLayer.hidden = true;
		inAnimation = false;
	}
	
	private void CreateMainMenuLayer()
	{
		UISprite background = sprites2.addSprite("menu-background.png", 0, 0, 8);
		Vector3 scale = background.scale;
		// Stretches the background to at least the screen size but never below its own size: a
		// 640-wide image on a 1280-wide screen gets x scale 2, and on a 480-wide screen it stays
		// at 1.
		scale.x = Mathf.Max(Screen.width / background.width, 1);
		scale.y = Mathf.Max(Screen.height / background.height, 1);
		background.scale = scale;
		
		mainMenuLayer = new MainMenuLayer();
		mainMenuLayer.Init(sprites, sprites2, fonts, adToolkit);
		// Every layer starts hidden; the final SetActiveLayer call unhides the main menu, and
		// ChangeLayerAnim unhides the others when they are entered.
		mainMenuLayer.hidden = true;
		
		selectCountry = new SelectCountryLayer();
		selectCountry.Init(sprites, sprites2, fonts, "select-country-label.png");
		selectCountry.hidden = true;
		
		selectOpponent = new SelectCountryLayer();
		selectOpponent.Init(sprites, sprites2, fonts, "select-opponent-label.png");
		selectOpponent.hidden = true;
		
        difficultyLayer = new DifficultySelectLayer();
        difficultyLayer.Init(sprites, sprites2, fonts, futura14);
		difficultyLayer.hidden = true;
		
		rateAppLayer = new RateAppLayer();
		rateAppLayer.Init(fonts, sprites);
		rateAppLayer.hidden = true;
		
		dialogLayer = new DialogLayer();
        dialogLayer.Init(fonts, sprites, null, DialogLayer.Style.YesNo);
		dialogLayer.SetText("Exit App?");
		dialogLayer.hidden = true;
        
        tournamentSelectLayer = new TournamentSelectLayer();
        tournamentSelectLayer.Init(fonts, sprites, sprites2, futura14, futura19);
        tournamentSelectLayer.hidden = true;
        tournamentSelectLayer.onBack += delegate() 
        {
			GoBack();
        };
        tournamentSelectLayer.onTournamentSelected += delegate(int tournamentType) 
        {
            // Owned tournaments, or every tournament when the pro version is enabled, go straight
            // to country selection. Otherwise the player is offered pro when tournaments are
            // pro-only, or else a buy or not-enough-coins dialog.
            if(PlayerInventory.instance.isTournamentOwned(tournamentType) || ConfigBase.instance.isProVersionEnabled)
            {
                this.tournamentType = tournamentType;
                parameters.gameMode = MatchController.GameMode.GameModeTournament;
                SetActiveLayer(selectCountry, false);
            }
            else if(ConfigBase.instance.tournamentsOnlyAvailableInPro)
            {
                ShowProDialog();
            }
            else
            {
                ShowTournamentDialog(tournamentType);
            }
		};		
		dialogLayer.onDialogDone += delegate(bool success) 
        {
            ConfigBase config = ConfigBase.instance;
			// Routes a Yes by the tag set when the dialog was opened. Exit quits the app; every
			// other Yes and every No closes the dialog with GoBack, including the tip and
			// not-enough-coins dialogs.
			if(success)
            {
                if(dialogLayer.tag == ExitDialogTag){
                    Debug.Log("Quit");
				    Application.Quit();
                }
                else if(dialogLayer.tag == LikeDialogTag){
                    Debug.Log("Like");
                    GGSupportMenu.instance.showFacebookLike();
					if(GGSupportMenu.instance.isNetworkConnected())
					{
						mainMenuLayer.hideLikeReward(true);				
					}
                    GoBack();
                }
                else if(dialogLayer.tag == BuyDialogTag){
                    // data holds the tournament type stored by ShowTournamentDialog.
                    BuyTournament(dialogLayer.data);
                    GoBack();
                }
                else if(dialogLayer.tag == BuyProDialog){
                    // Without in-app purchases, the pro version is opened in the store instead.
                    if(config.inAppAvailable)
                    {
                        BuyPro();
                    }
                    else
                    {
                        GGSupportMenu.instance.OpenStoreUrl(config.proVersionPackage, config.rateProvider);
                    }
                    GoBack();
                }
                else
                {
    				GoBack();
                }
			}
            else
            {
    			GoBack();
            }
		};
		
        leagueLayer = new LeagueLayer();
		// The league layer is filled now only if a league is running; otherwise it is filled when
		// a league is created from the country screen.
		if(LeagueController.instance.isLeagueInProgress()){
			leagueLayer.Init(sprites, sprites2, fonts);
		}
        leagueLayer.hidden = true;
        
		rateAppLayer.onDialogDone += delegate(bool success) 
        {
			if(success){
				rateShownAndAccepted = true;
			}
			GoBack();
		};
		
		mainMenuLayer.onArcade += delegate() 
        {
			showTutorial(false);
            parameters.gameMode = MatchController.GameMode.GameModeArcade;
			SetActiveLayer(difficultyLayer, false);
		};
		mainMenuLayer.onLeague += delegate() 
		{
			parameters.gameMode = MatchController.GameMode.GameModeLeague;
			showTutorial(false);
            // Without a running league the player first picks a country, and that pick creates the
            // league.
            if(!LeagueController.instance.isLeagueInProgress()){
				SetActiveLayer(selectCountry, false);
			}
            else
            {
                SetActiveLayer(leagueLayer, false);
            }
		};
        mainMenuLayer.onUpgradeToPro += delegate() 
		{
            BuyPro();
		};
        mainMenuLayer.onGameCenter += delegate() 
		{
            GameNetwork.instance.showLeaderboard();
		};
        mainMenuLayer.onRestorePurchase += delegate() 
		{
            GGInAppPurchase.instance.restorePurchases();
            boughtPro = true;
		};
		mainMenuLayer.onRate += delegate() 
		{
            // When rating is disabled, the button does nothing.
            if(!ConfigBase.instance.canUseRate)
            {
                return;
            }
			Debug.Log("On rate");
			rateAppLayer.SetText(rateAppLayer.RandomRateText());
			SetActiveLayer(rateAppLayer, false);
		};
		mainMenuLayer.onLike += delegate() 
		{
			ShowLikeDialog();
		};
        mainMenuLayer.onTournament += delegate() 
		{
			SetActiveLayer(tournamentSelectLayer, false);
		};
		difficultyLayer.onBack += delegate() 
		{
			GoBack();
		};
        difficultyLayer.onDifficultySelect += delegate(PlayerInventory.Item item) 
		{
			parameters.difficulty = item;
			SetActiveLayer(selectCountry, false);
		};
        difficultyLayer.onBuyDifficulty += delegate(PlayerInventory.Item item) 
		{
            ShowProDialog();
		};
		selectCountry.onBack += delegate() 
		{
			Debug.Log("On back");
			GoBack();
		};
		selectCountry.onCountrySelected += delegate(int tag) 
		{
            // One country screen serves three modes: tournament builds the tournament and loads
            // its scene, arcade stores the player's flag and asks for an opponent, and league, the
            // remaining mode, creates the league.
            if(parameters.gameMode == MatchController.GameMode.GameModeTournament)
            {	
                TournamentController.instance.CreateTournament(tournamentType, tag);
				Application.LoadLevel("TournamentScene");	
            }
            else if(parameters.gameMode == MatchController.GameMode.GameModeArcade)
            {
				parameters.player1Flag = tag;
                SetActiveLayer(selectOpponent, false);
            }
            else
            {
				LeagueController.instance.CreateLeagueWithFlag(tag);
				leagueLayer.Init(sprites, sprites2, fonts);
                leagueLayer.hidden = true;
				SetActiveLayer(leagueLayer, false);
				// Removes the country screen pushed by the line above, so Back from the league
				// returns to the screen before it. A switch dropped during a slide pushed nothing.
				if(activeLayer == leagueLayer)
					history.Pop();
            }
		};
		selectOpponent.onBack += delegate() 
		{
			GoBack();
		};
		selectOpponent.onCountrySelected += delegate(int tag) 
		{
			parameters.player2Flag = tag;
			// The parameters pass through a static field because loading MatchScene destroys this
			// menu's objects.
			MatchController.InitParameters = parameters;	
			Application.LoadLevel("MatchScene");
		};
        leagueLayer.onBack += delegate() 
		{
			GoBack();
		};
		SetActiveLayer(mainMenuLayer, false);
	}
    
    private void BuyPro()
    {
        InAppShop.instance.buy(InAppShop.ProductId.UpgradeToPro);
        boughtPro = true;
    }
    
	void OnApplicationPause(bool paused)
	{
	}
	
	void FixedUpdate()
	{
		LeagueController league = LeagueController.instance;
		// Refreshes the badges on every physics step: the league badge follows isNextMatchActive,
		// and the tournament badge shows when one can be bought but is forced off when tournaments
		// are pro-only.
		if(mainMenuLayer != null)
		{
            mainMenuLayer.showLeagueExclamationBadge(league.isNextMatchActive());
            if(!ConfigBase.instance.tournamentsOnlyAvailableInPro)
            {
                mainMenuLayer.showTournamentExclamationBadge(PlayerInventory.instance.canPlayerBuyTournament());
            }
            else
            {
                mainMenuLayer.showTournamentExclamationBadge(false);
            }
		}
		// Drives the league layer's own per-step update whether or not it is showing.
		if(leagueLayer != null)
		{
            leagueLayer.Update();
		}
	}
    
    /// <summary>
    /// Checks price against coins again before buying; if the price is too high nothing changes,
    /// and the dialog still closes. With 500 coins and a price of 300, the tournament is added and
    /// 200 coins are saved.
    /// </summary>
    private void BuyTournament(int tournamentType)
    {
		PlayerSettings playerSettings = PlayerSettings.instance;
		PlayerInventory inventory = PlayerInventory.instance;
		int coins = playerSettings.Model.coins;
		int price = inventory.priceForTournament(tournamentType);
        if(price <= coins)
        {
            inventory.buyTournament(tournamentType);
            playerSettings.Model.coins -= price;
            playerSettings.Save();
        }
    }
    
    private void ShowTournamentDialog(int tournamentType)
    {
 		PlayerSettings playerSettings = PlayerSettings.instance;
		PlayerInventory inventory = PlayerInventory.instance;
		int coins = playerSettings.Model.coins;
		int price = inventory.priceForTournament(tournamentType);
        // Price equal to coins counts as affordable. data carries the tournament type to the Yes
        // handler, which buys it.
        if(price <= coins){
            dialogLayer.tag = BuyDialogTag;
            dialogLayer.data = tournamentType;
            dialogLayer.SetText("Buy " + inventory.tournamentName(tournamentType) + " for " + price + " coins?");
            dialogLayer.SetStyle(DialogLayer.Style.YesNo);
        }
        else
        {
            dialogLayer.tag = NoMoneyDialogTag;
            dialogLayer.SetText("Not enough coins! Play more matches to earn coins. You can also like our facebook page.");
            dialogLayer.SetStyle(DialogLayer.Style.Ok);      	
        }
        SetActiveLayer(dialogLayer, false);
    }
    
    private void ShowProDialog()
    {
		// Each dialog method sets tag, text and style before SetActiveLayer, because the single
		// dialog keeps whatever the previous prompt left.
		dialogLayer.tag = BuyProDialog;
        dialogLayer.SetText("Upgrade to Pro? No Ads, All Tournaments, No Waiting, All Difficulties!");
        dialogLayer.SetStyle(DialogLayer.Style.YesNo);
        SetActiveLayer(dialogLayer, false);
    }
    
    private void ShowTipDialog(string message)
    {
		dialogLayer.tag = TipDialog;
        dialogLayer.SetText(message);
        dialogLayer.SetStyle(DialogLayer.Style.Ok);
        SetActiveLayer(dialogLayer, false);
    }
    
    private void ShowExitDialog()
    {
		dialogLayer.tag = ExitDialogTag;
		dialogLayer.SetText("Exit App?");
		dialogLayer.SetStyle(DialogLayer.Style.YesNo);
        SetActiveLayer(dialogLayer, false);
    }
	
	private void ShowLikeDialog()
	{
		dialogLayer.tag = LikeDialogTag;
		dialogLayer.SetText("Like Our Facebook page and win Free coins. We post all our Free games and updates there!");
		dialogLayer.SetStyle(DialogLayer.Style.YesNo);
        SetActiveLayer(dialogLayer, false);
	}
    
	void Update()
    {
        // Escape, which Unity also reports for the Android back key, steps back through history;
        // on the main menu with nothing stored, it asks whether to exit. A second Escape on that
        // dialog pops the main menu and so closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
		{
	        if(history.Count > 0)
	        {
	            GoBack();
	        }
	        else
	        {
				ShowExitDialog();                
			}		
        }
	}
	
	private IEnumerator DoAnimateHand()
	{
		// The start position is read once, so each cycle moves the hand by (+20, -20) over one
		// second and back over one second. animateHand is checked only between cycles, so after it
		// clears the hand ends at its start.
		Vector3 handPos = mainMenuLayer.tutorialHand.localPosition;
		while(animateHand)
		{
			float duration = 1.0f;
			float distance = 20.0f;
			mainMenuLayer.tutorialHand.to(duration, UIAnimationProperty.Position, handPos + new Vector3(distance, -distance, 0), Easing.Linear.easeInOut);
			yield return new WaitForSeconds(duration);
			mainMenuLayer.tutorialHand.to(duration, UIAnimationProperty.Position, handPos, Easing.Linear.easeInOut);
			yield return new WaitForSeconds(duration);
		}
	}
    
    private UIButton CreateScaleButton(string filename)
	{
		// Passes the same image for both button images and places the button at 0,0 for the caller
		// to move.
		UIButton btn = UIButton.create(sprites, filename, filename, 0, 0);
        return btn;
    }
	
}
