/*
 * Builds the tournament screen as one UIToolkit layer. At the top is a match bar showing the next
 * opponent or the final ranking. Below it is a knockout bracket that runs from the round 0 rows
 * through four round 1 slots to the final and third-place matches. All data comes from
 * TournamentController.instance. Layout is worked out in screen pixels and divided by
 * UI.scaleFactor whenever it is passed to pixelsFromTopLeft. Init must run first, because it
 * stores the toolkits and fonts every other method draws with.
 */
using System;
using UnityEngine;
using ProtoModels;

public class TournamentLayer : LayerBase
{
	/// <summary>
	/// sprites supplies flags, stars and vs images; sprites2 the back arrow, panels and play
	/// button; fonts the flag panels, lines, arrows, tournament token and font textures.
	/// </summary>
	UIToolkit						sprites;
	UIToolkit						sprites2;
	UIToolkit						fonts;
	UIText							futura14;
	UIText							futura19;
	
	/// <summary>
	/// Invoked without a null check when the back button is released, so a handler must be attached
	/// before the button can be pressed.
	/// </summary>
	public event						OnClickAction onBack;
	
	public TournamentLayer()
	{
	}
	
	/// <summary>
	/// Stores the shared toolkits and fonts, then builds all children between beginUpdates and
	/// endUpdates, the match bar before the bracket.
	/// </summary>
	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts, UIText futura14, UIText futura19)
	{
		this.sprites = sprites;
		this.sprites2 = sprites2;
		this.fonts = fonts;
		this.futura14 = futura14;
		this.futura19 = futura19;
		
		beginUpdates();
		
		float screenBorderOffset = 10.0f;
		UIButton backButton = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png");
		// Puts the back button in the bottom-left corner, 10 pixels in from the left and bottom
		// edges.
		backButton.pixelsFromTopLeft((int)((Screen.height - backButton.height - screenBorderOffset) / UI.scaleFactor), (int)(screenBorderOffset / UI.scaleFactor));
		backButton.onTouchUpInside += delegate(UIButton b) {
			onBack();
		};
		addChild(backButton);
		
		CreateMatchDisplay();
		
		CreateTournament();
		
		endUpdates();
	}
	
	/// <summary>
	/// Draws the bracket. Each stage is positioned from the localPosition of sprites placed
	/// earlier, with y negated to give a distance from the top, and the last stage yields the
	/// anchors passed to AddFinalMatch.
	/// </summary>
	void CreateTournament()
	{
		TournamentController tournament = TournamentController.instance;
		var participants = tournament.ParticipantsForRound (0, false);
		var semiParts = tournament.ParticipantsForRound (1, false);
		
		UITextureInfo backInfo = sprites2.textureInfoForFilename ("back-arrow.png");
		float ytOffset = 5 * UI.scaleFactor;
		// The same 0.3390625 fraction of screen height is used for the bar in CreateMatchDisplay,
		// so the bracket starts just below the bar.
		float matchBarHeight = Screen.height * 0.3390625f;
		// The height left after the bar, two margins and the back arrow is split evenly into rows
		// of height h. Example: a 640 pixel screen at scaleFactor 1 with a 50 pixel arrow gives y
		// = 640 - 217 - 10 - 50 = 363, so eight participants get h of about 45.
		float y = Screen.height - matchBarHeight - 2.0f * ytOffset - backInfo.sourceSize.y;
		float h = y/participants.Count;
		// Goes 75% towards the middle, 25% to edge
		
		float smallFlagHeight = h * 0.75f;
		
		// just use the first to get the proportions
		UITextureInfo flagInfo = fonts.textureInfoForFilename("flag-panel.png");
		// Width of twelve panels at the target height, used only to place the column's left edge
		// as if that block were centered.
		float flagPanelWidth = (flagInfo.sourceSize.x * (smallFlagHeight / flagInfo.sourceSize.y)) * 12.0f;
		// These keep the last scale given to a round 0 flag and panel; the semi-final slots reuse
		// them, and the final matches use them doubled.
		Vector3 smallFlagScale = new Vector3(1,1,1);
		Vector3 smallFlagPanelScale = new Vector3(1,1,1);
		
		float x = (Screen.width - flagPanelWidth)*0.5f;
		float cursorY = ytOffset + matchBarHeight;
		// Set from the first pair of rows, these become the top-left of the first semi-final slot.
		float lowestX = 0.0f;
		float lowestY = 0.0f;
		
		// highest level
		for (int i=0;i<participants.Count;i++)
		{
			UISprite flagBack = fonts.addSprite("flag-panel.png", depth:2);
			Color flagBackColor = flagBack.color;
			flagBackColor.a = 0.25f;
			flagBack.color = flagBackColor;
			addChild(flagBack);
			Vector3 flagBackScale = flagBack.scale;
			// Uniform scale that makes the panel three quarters of a row tall, leaving a gap
			// between rows.
			flagBackScale.y = flagBackScale.x = smallFlagHeight / flagBack.height;
			flagBack.scale = flagBackScale;
			smallFlagPanelScale = flagBackScale;
			flagBack.pixelsFromTopLeft((int)(cursorY / UI.scaleFactor), (int)(x / UI.scaleFactor));
			
			LeagueMemberDAO participant = participants[i];
			string flagFilename = GameConstants.Instance.FlagFilename(participant.flag);
			
			// now the flag itself
			UISprite flag1Sprite = sprites.addSprite (flagFilename);
			flagBackScale = flag1Sprite.scale;
			// The flag is scaled to 90% of the panel width, then offset into the panel using 0.9
			// of its height and 0.95 of its width.
			flagBackScale.y = flagBackScale.x = (flagBack.width*0.9f) / flag1Sprite.width;
			flag1Sprite.scale = flagBackScale;
			smallFlagScale = flagBackScale;
			float offsetY = -flagBack.localPosition.y + (flagBack.height - flag1Sprite.height*0.9f) * 0.5f;
			float offsetX = flagBack.localPosition.x + (flagBack.width - flag1Sprite.width*0.95f) * 0.5f;
			flag1Sprite.pixelsFromTopLeft((int)(offsetY / UI.scaleFactor), (int)(offsetX / UI.scaleFactor));
			addChild(flag1Sprite);
			
			// Draws one star per difficulty level, left to right along the flag's bottom edge,
			// each half the flag's height; a difficulty of zero draws none.
			for(int iSkull=0; iSkull < participant.difficulty; iSkull++)
			{
				UISprite skull = sprites.addSprite ("small-star.png", depth:0);
				flagBackScale = skull.scale;
				flagBackScale.y = flagBackScale.x = flag1Sprite.height*0.5f / skull.height;
				skull.scale = flagBackScale;
				
				skull.pixelsFromTopLeft((int)((-flag1Sprite.localPosition.y + flag1Sprite.height - skull.height)/UI.scaleFactor), (int)((flag1Sprite.localPosition.x + iSkull*skull.width)/UI.scaleFactor));
				addChild(skull);
			}
				
			// and the line to the right
			UISprite hline = fonts.addSprite("hline.png");
			flagBackScale = hline.scale;
			// The line is stretched to the panel's width and starts at the panel's right edge,
			// level with its middle.
			flagBackScale.x = flagBack.width / hline.width;
			hline.scale = flagBackScale;
			hline.pixelsFromTopLeft((int)((-flagBack.localPosition.y + (flagBack.height - hline.height)*0.5f)/UI.scaleFactor), (int)((flagBack.localPosition.x + flagBack.width)/UI.scaleFactor));
			addChild(hline);
			
			// Rows pair up as 0-1, 2-3 and so on. On the even row of each pair, a vertical line
			// drops h plus the line thickness to reach the next row's line, and a second line with
			// an arrow leads out from the middle of that drop.
			if ((i % 2) == 0)
			{
				// link two together
				UISprite vline = fonts.addSprite("vline.png");
				flagBackScale = vline.scale;
				flagBackScale.y = (h + hline.height) / vline.height;
				vline.scale = flagBackScale;
				vline.pixelsFromTopLeft((int)(-hline.localPosition.y/UI.scaleFactor), (int)((hline.localPosition.x + hline.width - vline.width*0.5f)/UI.scaleFactor));
				addChild(vline);
				
				UISprite hline2 = fonts.addSprite("hline.png");
				hline2.scale = hline.scale;
				hline2.pixelsFromTopLeft((int)((-hline.localPosition.y + vline.height*0.5f)/UI.scaleFactor), (int)((vline.localPosition.x + vline.width)/UI.scaleFactor));
				addChild(hline2);
				
				UISprite arrow = fonts.addSprite("line-arrow.png");
				arrow.pixelsFromTopLeft((int)((-hline2.localPosition.y + (hline2.height - arrow.height)*0.5f)/UI.scaleFactor), (int)((hline2.localPosition.x + hline2.width)/UI.scaleFactor));
				addChild(arrow);
				
				if (i == 0)
				{
					// For the first pair only: lowestY is the connector's midpoint less a quarter
					// of the panel height, and lowestX is the right end of the arrow.
					lowestY = -vline.localPosition.y + vline.height*0.5f - flagBack.height*0.25f;
					lowestX = arrow.localPosition.x + arrow.width;
				}
				
			}
			
			cursorY += h;
		}
		
		// setup semi finals
		float summaryHeight = h * 2.0f;
		x = lowestX;
		cursorY = lowestY;
		Vector2 match1Pos = Vector2.zero;
		Vector2 match2Pos = Vector2.zero;
		// Four slots are always drawn. A slot gets a flag only when round 1 has a participant at
		// that index, so undecided slots stay as empty panels.
		for ( int i = 0; i < 4; i++ )
		{
			UISprite flagBack = fonts.addSprite("flag-panel.png", depth:2);
			Color flagBackColor = flagBack.color;
			flagBackColor.a = 0.25f;
			flagBack.color = flagBackColor;
			addChild(flagBack);
			flagBack.scale = smallFlagPanelScale;
			flagBack.pixelsFromTopLeft((int)(cursorY / UI.scaleFactor), (int)(x / UI.scaleFactor));
		

			if ( semiParts.Count > i )
			{
			 	LeagueMemberDAO participant = semiParts[i];
				string flagFilename = GameConstants.Instance.FlagFilename(participant.flag);
				
				// now the flag itself
				UISprite flag1Sprite = sprites.addSprite (flagFilename);
				flag1Sprite.scale = smallFlagScale;
				float offsetY = -flagBack.localPosition.y + (flagBack.height - flag1Sprite.height*0.9f) * 0.5f;
				float offsetX = flagBack.localPosition.x + (flagBack.width - flag1Sprite.width*0.95f) * 0.5f;
				flag1Sprite.pixelsFromTopLeft((int)(offsetY / UI.scaleFactor), (int)(offsetX / UI.scaleFactor));
				addChild(flag1Sprite);
			}
			
			UISprite hline = fonts.addSprite("hline.png");
			Vector3 hlineScale = hline.scale;
			hlineScale.x= flagBack.width/ hline.width;
			hline.scale = hlineScale;
			hline.pixelsFromTopLeft((int)((-flagBack.localPosition.y + (flagBack.height - hline.height) * 0.5f) / UI.scaleFactor), (int)((flagBack.localPosition.x + flagBack.width) / UI.scaleFactor));
			addChild(hline);
			
			// Slots 0 to 2 each drop a vertical line to the next slot; slot 3 draws no connector.
			if (i < 3)
			{
				// link two together
				UISprite vline = fonts.addSprite("vline.png");
				hlineScale = vline.scale;
				hlineScale.y = (summaryHeight + hline.height) / vline.height;
				vline.scale = hlineScale;
				vline.pixelsFromTopLeft((int)(-hline.localPosition.y / UI.scaleFactor), (int)((hline.localPosition.x + hline.width - vline.width*0.5f)/UI.scaleFactor));
				addChild(vline);
				
				// Slots 0 and 2 open a branch from their vertical line's midpoint; slot 0's branch
				// line is twice as long.
				if ((i % 2) == 0)
				{
					hlineScale = hline.scale;
					if ( i == 0 )
					{
						hlineScale.x *= 2;
					}
					UISprite hline2 = fonts.addSprite("hline.png");
					hline2.scale = hlineScale;
					hline2.pixelsFromTopLeft((int)((-hline.localPosition.y + vline.height*0.5f) / UI.scaleFactor), (int)((vline.localPosition.x + vline.width) / UI.scaleFactor));
					addChild(hline2);
					
					UISprite arrow = fonts.addSprite("line-arrow.png");
					arrow.pixelsFromTopLeft((int)((-hline2.localPosition.y + (hline2.height - arrow.height)*0.5f)/UI.scaleFactor), (int)((hline2.localPosition.x + hline2.width)/UI.scaleFactor));
					addChild(arrow);
					
					// The arrow's right end, at the height of that midpoint, anchors the final for
					// slot 0 and the third-place match for slot 2.
					if ( i == 0 )
					{
						match1Pos = new Vector2(arrow.localPosition.x + arrow.width,-vline.localPosition.y + vline.height*0.5f);
					}
					else
					{
						match2Pos	= new Vector2(arrow.localPosition.x + arrow.width,-vline.localPosition.y + vline.height*0.5f);
					}
				}
				
			}
			cursorY += summaryHeight;
		}
		

		// The final matches use flags and panels twice the size of the earlier rows.
		smallFlagScale.y = smallFlagScale.x = smallFlagScale.y * 2.0f;
		smallFlagPanelScale.y = smallFlagPanelScale.x = smallFlagPanelScale.y * 2.0f;

		String flag1=null;
		String flag2=null;
		String flag3=null;
		String flag4=null;
		var finalers = tournament.ParticipantsForRound (2, true, tournament.isTournamentComplete());
	
		var thirdPlacers = tournament.ParticipantsForRound (1, true, tournament.isTournamentComplete());
		// Filenames are set only when the round query returns exactly two participants; otherwise
		// they stay null and AddFinalMatch leaves that panel empty.
		if ( finalers.Count == 2 )
		{
			flag1 = GameConstants.Instance.FlagFilename(finalers[0].flag);
			flag2 = GameConstants.Instance.FlagFilename(finalers[1].flag);
		}
		if ( thirdPlacers.Count == 2 )
		{
			flag3 = GameConstants.Instance.FlagFilename(thirdPlacers[0].flag);
			flag4 = GameConstants.Instance.FlagFilename(thirdPlacers[1].flag);
		}
		
		AddFinalMatch(match1Pos, smallFlagScale, smallFlagPanelScale, "Finals", flag1, flag2);
		AddFinalMatch(match2Pos, smallFlagScale, smallFlagPanelScale, "Third Place Playoff", flag3, flag4);
	}
	
	/// <summary>
	/// Draws one match: two faded panels around a vs image, with the label above. The first panel
	/// is vertically centered on position.y and starts one margin right of position.x. A null
	/// filename leaves its panel without a flag.
	/// </summary>
	void AddFinalMatch(Vector2 position, Vector3 smallFlagScale, Vector3 smallFlagPanelScale, string text, string flag1Filename, string flag2Filename)
	{
		// the final match
		float cursorX = 5 * UI.scaleFactor;
		
		UISprite flagBack = fonts.addSprite("flag-panel.png", depth:2);
		flagBack.scale = smallFlagPanelScale;
		Color flagBackColor = flagBack.color;
		flagBackColor.a = 0.25f;
		flagBack.color = flagBackColor;
		addChild(flagBack);
		flagBack.pixelsFromTopLeft((int)((position.y - flagBack.height*0.5f)/UI.scaleFactor), (int)((position.x + cursorX)/UI.scaleFactor));
		
		if ( flag1Filename != null )
		{
			UISprite flag1Sprite = sprites.addSprite (flag1Filename);
			flag1Sprite.scale = smallFlagScale;
			float offsetY = -flagBack.localPosition.y + (flagBack.height - flag1Sprite.height*0.9f) * 0.5f;
			float offsetX = flagBack.localPosition.x + (flagBack.width - flag1Sprite.width*0.95f) * 0.5f;
			flag1Sprite.pixelsFromTopLeft((int)(offsetY / UI.scaleFactor), (int)(offsetX / UI.scaleFactor));
			addChild(flag1Sprite);
		}
		
		// vs text
		UISprite backImg = sprites.addSprite ("vs-string.png");
		backImg.pixelsFromTopLeft((int)(( -flagBack.localPosition.y + (flagBack.height*0.5f - backImg.height *0.5f))/UI.scaleFactor), (int)((flagBack.localPosition.x + flagBack.width + cursorX)/UI.scaleFactor));
		addChild(backImg);
		
		// text
		UITextInstance ti = futura14.addTextInstance(text, 0,0);
		// Places the label one margin above the first panel's top, centered over the vs image.
		ti.pixelsFromTopLeft((int)((-flagBack.localPosition.y - ti.height - cursorX)/UI.scaleFactor), (int)((backImg.localPosition.x + (backImg.width - ti.width) * 0.5f)/UI.scaleFactor));
		addChild(ti);
		
		// second flag
		UISprite secondFlag = fonts.addSprite("flag-panel.png", depth:2);
		secondFlag.scale = smallFlagPanelScale;
		// flagBackColor still has the 0.25 alpha set above, so both panels match.
		secondFlag.color = flagBackColor;
		secondFlag.pixelsFromTopLeft((int)(-flagBack.localPosition.y / UI.scaleFactor), (int)((backImg.localPosition.x + backImg.width + cursorX)/UI.scaleFactor));
		addChild(secondFlag);
		
		// Reassigning flagBack lets the second flag be placed inside the second panel with the
		// same offset arithmetic as the first.
		flagBack = secondFlag;
		
		if ( flag2Filename != null )
		{
			UISprite flag1Sprite = sprites.addSprite (flag2Filename);
			flag1Sprite.scale = smallFlagScale;
			float offsetY = -flagBack.localPosition.y + (flagBack.height - flag1Sprite.height*0.9f) * 0.5f;
			float offsetX = flagBack.localPosition.x + (flagBack.width - flag1Sprite.width*0.95f) * 0.5f;
			flag1Sprite.pixelsFromTopLeft((int)(offsetY / UI.scaleFactor), (int)(offsetX / UI.scaleFactor));
			addChild(flag1Sprite);
		}
	}
	
	/// <summary>
	/// Returns "Quarter Finals" for round 0 and "Semi Finals" for round 1. In round 2, exactly 2
	/// human wins gives the final and fewer gives the third-place playoff. Any other case returns
	/// an empty string.
	/// </summary>
	string NameForCurrentRound()
	{
		TournamentController tournament = TournamentController.instance;
		
		int round = tournament.CurrentRound();
		LeagueMemberDAO me = tournament.humanPlayer();
		
		if (round == 0)
		{
			return "Quarter Finals";
		}
		else if ( round == 1 )
		{
			return "Semi Finals";
		}
		else if ( round == 2 && me.wins == 2 )
		{
			return "Finals";
		}
		else if ( round == 2 && me.wins < 2 )
		{
			return "Third place playoff";
		}
		
		return String.Empty;
	}

	
	/// <summary>
	/// Maps the human's win count to a finishing text: 0 wins is a quarter-final exit, 1 is fourth,
	/// 3 is first. With 2 wins, prevRank 1 gives third and prevRank 2 gives second. Any other
	/// combination returns an empty string.
	/// </summary>
	string NameForRanking()
	{
		TournamentController tournament = TournamentController.instance;
		LeagueMemberDAO me = tournament.humanPlayer();
		
		if ( me.wins == 0)
		{
			return "Eliminated in Quarter Finals";
		}
		else if ( me.wins == 1 )
		{
			return "4 Place!";
		}
		else if ( me.wins == 2 && me.prevRank == 1 )
		{
			return "3 Place!";
		}
		else if ( me.wins == 2 && me.prevRank == 2 )
		{
			return "2 Place!";
		}
		else if ( me.wins == 3 )
		{
			return "1 Place Winner!";
		}
		
		return String.Empty;
	}
	
	/// <summary>
	/// Draws the flag at index flagNum of FlagsFilenames at half scale, centered on the pixel point
	/// (x, y).
	/// </summary>
	void CreateFlag(int flagNum, float y, float x, float width)
	{
		UISprite flagSprite = sprites.addSprite(GameConstants.Instance.FlagsFilenames[flagNum]);
		Vector3 scale = flagSprite.scale;
		scale.x = scale.y = 0.5f;
		flagSprite.scale = scale;
		flagSprite.pixelsFromTopLeft((int)((y - flagSprite.height*0.5f) / UI.scaleFactor), (int)((x - flagSprite.width*0.5f)/UI.scaleFactor));
		addChild(flagSprite);
	}
	
	/// <summary>
	/// Builds the top match bar: the current tournament's token at the right edge and two faded
	/// half-panels at the screen's center. Below that it shows either the next-match controls or,
	/// once the tournament is complete, the ranking text.
	/// </summary>
	void CreateMatchDisplay()
	{
		float ytOffset = 10.0f;
		float matchBarHeight = Screen.height * 0.3390625f;
		// Each half-panel is 130 scaled pixels wide.
		float pixelScale = 260.0f * UI.scaleFactor;
		
		float x = Screen.width*0.5f;
		
		TournamentController tournament = TournamentController.instance;
		
		UISprite trophyLeft = fonts.addSprite(tournament.TokenFilenameForCurrentTournament(), depth:4);
		trophyLeft.pixelsFromTopLeft((int)((matchBarHeight - trophyLeft.height)*0.5f / UI.scaleFactor), (int)((Screen.width - trophyLeft.width - ytOffset*UI.scaleFactor)/UI.scaleFactor));
		addChild(trophyLeft);
		
		UISprite panelLeft = sprites2.addSprite("panel-center.png");
		panelLeft.setSize(pixelScale * 0.5f, panelLeft.height);
		panelLeft.pixelsFromTopLeft((int)((matchBarHeight - panelLeft.height) * 0.5f / UI.scaleFactor), (int)(x/UI.scaleFactor));
		Color instanceColor = panelLeft.color;
		instanceColor.a = 0.25f;
		panelLeft.color = instanceColor;
		addChild(panelLeft);
		
		UISprite panelRight = sprites2.addSprite("panel-center.png");
		// The second half uses the same texture with the width negated, placed at the same center
		// x and top as the first.
		panelRight.setSize(-pixelScale * 0.5f, panelLeft.height);
		panelRight.pixelsFromTopLeft((int)(-panelLeft.localPosition.y/UI.scaleFactor), (int)(x/UI.scaleFactor));
		panelRight.color = instanceColor;
		addChild(panelRight);
		
		if ( !tournament.isTournamentComplete() )
		{
			string name = "play-button.png";
			UIZoomButton playButton = UIZoomButton.create(sprites2, name, name);
			playButton.pixelsFromTopLeft((int)((-panelLeft.localPosition.y + panelLeft.height * 0.5f - playButton.height * 0.5f) / UI.scaleFactor), (int)((panelLeft.localPosition.x - panelLeft.width - playButton.width*0.5f)/UI.scaleFactor));
			addChild(playButton);
			// Builds match parameters from the human's flag and the next opponent's flag and
			// difficulty, then stores them in MatchController.InitParameters. The tournament round
			// is advanced before MatchScene is loaded, so it has already moved on when the match
			// starts.
			playButton.onTouchUpInside += (UIButton obj) => {
				var parameters = MatchController.MatchParameters.CreateDefault();
				
				LeagueMemberDAO human = tournament.humanPlayer();
				LeagueMemberDAO opponent = tournament.NextOpponent();
				
				parameters.difficulty = (PlayerInventory.Item)opponent.difficulty;
				parameters.player1Flag = human.flag;
				parameters.player2Flag = opponent.flag;
				parameters.gameMode = MatchController.GameMode.GameModeTournament;
	
				MatchController.InitParameters = parameters;
				tournament.AdvanceToNextRound();
				
				UnityEngine.Application.LoadLevel("MatchScene");
			};
			
			
			// Center of the vs row, a quarter of the play button's width right of screen center;
			// the two flags sit 0.85 of rowWidth1 to either side of it.
			var button1ButtonX = x + playButton.width * 0.25f;
			
			LeagueMemberDAO me = tournament.humanPlayer();
				
			// vs text
			UISprite vsSprite = sprites.addSprite ("vs-string.png");
			vsSprite.pixelsFromTopLeft((int)((-panelLeft.localPosition.y + (panelLeft.height*0.5f - vsSprite.height*0.25f))/UI.scaleFactor), (int)((button1ButtonX - vsSprite.width*0.5f)/UI.scaleFactor));
			addChild(vsSprite);
			
			float rowWidth1 = panelLeft.width - playButton.width*0.25f-vsSprite.width;
			// get flags and title
			CreateFlag(me.flag, -vsSprite.localPosition.y + vsSprite.height*0.5f, button1ButtonX - rowWidth1*0.85f, rowWidth1);
			
			LeagueMemberDAO challenger = tournament.NextOpponent();
			CreateFlag(challenger.flag, -vsSprite.localPosition.y + vsSprite.height*0.5f, button1ButtonX + rowWidth1*0.85f, rowWidth1);
			
			UITextInstance ti = futura14.addTextInstance(NameForCurrentRound(), 0,0);
			// Places the round title half a margin above the vs image, centered over it.
			ti.pixelsFromTopLeft((int)((-vsSprite.position.y - ytOffset*0.5f*UI.scaleFactor - ti.height)/UI.scaleFactor), (int)((vsSprite.position.x + (vsSprite.width - ti.width)*0.5f)/UI.scaleFactor));
			addChild(ti);
		}
		else
		{
			// just show rank
			futura19.alignMode = UITextAlignMode.Center;
			futura19.lineWrapWidth = panelLeft.width*1.8f / UI.scaleFactor;
			futura19.wrapMode = UITextLineWrapMode.MinimumLength;
			UITextInstance ti = futura19.addTextInstance(NameForRanking(), 0,0);
			ti.pixelsFromTopLeft((int)((-panelLeft.localPosition.y + (panelLeft.height - ti.height)*0.5f) / UI.scaleFactor), (int)((panelLeft.localPosition.x - ti.width*0.5f) / UI.scaleFactor));
			addChild(ti);
		}
	}
	
}
