/*
 * Scene script for the tournament screen. Awake creates a tournament if none exists. Start builds
 * the background, a hidden forfeit dialog and the TournamentLayer. Both the layer's back button
 * and the Escape key go through GoBack, which loads the menu at once when the tournament is
 * complete and otherwise shows the dialog.
 */
using UnityEngine;
using ProtoModels;

public class TournamentMain : MonoBehaviour
{
	UIToolkit						sprites;
	UIToolkit						sprites2;
	UIToolkit						fonts;
	UIText							futura14;
	UIText							futura19;
	MatchController.MatchParameters	parameters;
	
	TournamentLayer					tournamentLayer;
	DialogLayer						dialog;
	
	void Awake()
	{
		TournamentController tournament = TournamentController.instance;
		if ( !tournament.IsTournamentCreated () )
		{
			tournament.CreateTournament(0, 0);
		}
	}
	
	void Start ()
	{
		sprites = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		fonts = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();
		futura14 = new UIText(fonts, "futura-14", "futura-14.png");
		futura19 = new UIText(fonts, "futura-19", "futura-19.png");
		
		parameters = new MatchController.MatchParameters();
		
		dialog = new DialogLayer();
		dialog.Init(fonts, sprites, null, DialogLayer.Style.YesNo);
		dialog.SetText("Forfit Tournament and go back?");
		dialog.hidden = true;
		// create background sprite
		UISprite back = sprites2.addSprite("menu-background.png", depth:8);
		Vector3 scale = back.scale;
		
		// Scales the background up to cover the screen, but never below its own size.
		scale.x = Mathf.Max(Screen.width / back.width, 1.0f);
		scale.y = Mathf.Max(Screen.height / back.height, 1.0f);
		back.scale = scale;

		// A yes answer hides the layer and loads MenuScene. A no answer hides the dialog and shows
		// the layer again, which the back button had hidden.
		dialog.onDialogDone += (success) => {
			dialog.hidden = !success;
			tournamentLayer.hidden = success;
			if ( success )
			{
				Application.LoadLevel("MenuScene");
			}
		};
		
		// tournament
		tournamentLayer  = new TournamentLayer();
		tournamentLayer.Init(sprites, sprites2, fonts, futura14, futura19);
		
		tournamentLayer.onBack += delegate{
			tournamentLayer.hidden = true;
			GoBack();
		};
		
		Ads.instance.hideBanner(true);
	}
	
	
	void GoBack()
	{
		if ( TournamentController.instance.isTournamentComplete())
		{
			Application.LoadLevel("MenuScene");
			return;
		}
			
		dialog.hidden = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( Input.GetKeyDown(KeyCode.Escape))
		{
			GoBack();
		}
	}
}
