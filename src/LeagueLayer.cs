/*
 * Builds a league screen with two parts: a top section about the next match, or the player's final
 * place once the league is over, and a two-column standings table below it. All league data is
 * read from LeagueController.instance. Init loads two fonts and builds the match section, the
 * table and a back arrow between beginUpdates and endUpdates. It then creates a hidden OK dialog
 * that the play button uses. Update then keeps the countdown text and the clock icons' alpha in
 * step with whether the next match can be played. Positions are worked out in screen pixels and
 * divided by UI.scaleFactor before they go to pixelsFromTopLeft.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ProtoModels;


public class LeagueLayer : LayerBase
{
	UIToolkit sprites;
	UIToolkit sprites2;
	UIToolkit fonts;

	UIText futura19;
	UIText futura14;

	/// <summary>
	/// These three are assigned only in CreateMatchDisplay's branch for a league that is not over,
	/// and Update writes to them.
	/// </summary>
	UISprite clockOnButton;
	UISprite clockWithTime;
	UITextInstance time;

	/// <summary>
	/// Built at the end of Init and shown only by the play button when the next match is not active
	/// yet.
	/// </summary>
	DialogLayer dialogLayer;

	public LeagueLayer(){
	}

	/// <summary>
	/// Raised from the back arrow's touch-up handler.
	/// </summary>
	public event OnClickAction onBack;

	public override void onEnter ()
	{
		base.onEnter ();
		Ads.instance.hideBanner (true);
	}

	public override void onExit ()
	{
		base.onExit ();
		Ads.instance.hideBanner (false);
	}

	/// <summary>
	/// Must run before Update, which relies on the fields set here and in CreateMatchDisplay.
	/// </summary>
	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts){
		this.sprites = sprites;
        this.sprites2 = sprites2;
		this.fonts = fonts;

		futura19 = new UIText (fonts, "futura-19", "futura-19.png");
		futura14 = new UIText (fonts, "futura-14", "futura-14.png");

		beginUpdates ();

		CreateMatchDisplay ();
		CreateLeagueList ();

		float margin = 10;

		UIButton back = UIZoomButton.create (sprites2, "back-arrow.png", "back-arrow.png", 0, 0);
		// The top offset is Screen.height minus the arrow height and the margin, which puts the
		// arrow in the bottom-left corner. With height 640, arrow 40, margin 10 and scale 1, that
		// gives 590.
		back.pixelsFromTopLeft ((int)((Screen.height - back.height - margin) / UI.scaleFactor), (int)(margin / UI.scaleFactor));
		back.onTouchUpInside += a => {
			onBack ();
		};
		addChild (back);

		endUpdates ();

		dialogLayer = new DialogLayer ();
		dialogLayer.Init (fonts, sprites, futura19, DialogLayer.Style.Ok);
		dialogLayer.hidden = true;

	}

	void CreateMatchDisplay(){
		float margin = 10;
		// CreateLeagueList uses the same fraction of screen height, so the table starts where this
		// section ends.
		float displaySectionHeight = Screen.height * 0.3390625f;
		float numberSectionWidth = 315 * UI.scaleFactor;
		float center = Screen.width * 0.5f;

		var league = LeagueController.instance;

		UISprite nextMatchSection = sprites2.addSprite ("panel-center.png", 0, 0);
		// The panel is half the section width, placed at the screen centre and centred vertically
		// in the section.
		nextMatchSection.setSize (numberSectionWidth * 0.5f, nextMatchSection.height);
		nextMatchSection.pixelsFromTopLeft((int)((displaySectionHeight - nextMatchSection.height) * 0.5f / UI.scaleFactor), (int)(center / UI.scaleFactor));
		var color = nextMatchSection.color;
		color.a = 0.25f;
		nextMatchSection.color = color;
		addChild (nextMatchSection);

		UISprite lastMatchSection = sprites2.addSprite ("panel-center.png", 0, 0);
		// A copy with the width negated, at the same centre x and the same top (-localPosition.y
		// serves as the top offset everywhere in this file). The two halves together make up the
		// section, sharing the first one's translucent colour.
		lastMatchSection.setSize (-numberSectionWidth * 0.5f, nextMatchSection.height);
		lastMatchSection.pixelsFromTopLeft ((int)(-nextMatchSection.localPosition.y / UI.scaleFactor), (int)(center / UI.scaleFactor));
		lastMatchSection.color = color;
		addChild (lastMatchSection);

		// The same league-over test chooses both this image and the branch the handler takes when
		// pressed.
		string buttonToUse = league.isLeagueOver () ? "restart-button.png": "play-button.png";
		UIZoomButton nextMatchButton = UIZoomButton.create (sprites2, buttonToUse, buttonToUse, 0, 0);
		nextMatchButton.pixelsFromTopLeft ((int)((-nextMatchSection.localPosition.y + nextMatchSection.height * 0.5f - nextMatchButton.height * 0.5f) / UI.scaleFactor), (int)((nextMatchSection.localPosition.x - nextMatchSection.width - nextMatchButton.width * 0.5f) / UI.scaleFactor));
		addChild (nextMatchButton);

		nextMatchButton.onTouchUpInside += a => {
			// Three cases. If the league is over, it is reset and the menu loads. If the next
			// match is active, it is configured and started. Otherwise the wait dialog shows.
			if(league.isLeagueOver ()){
                league.ResetLeague();
                Application.LoadLevel("MenuScene");
			}
			else if(league.isNextMatchActive ()){
				MatchController.MatchParameters parameters = MatchController.MatchParameters.CreateDefault();
				
				LeagueMemberDAO human = league.HumanPlayer ();
				LeagueMemberDAO opponent = league.NextOpponent ();
				
				parameters.difficulty = (PlayerInventory.Item)opponent.difficulty;
				parameters.player1Flag = human.flag;
				parameters.player2Flag = opponent.flag;
				parameters.gameMode = MatchController.GameMode.GameModeLeague;
				// InitParameters is set before MatchScene loads. The round is advanced and the
				// start is logged first.
				MatchController.InitParameters 	= parameters;
				
				league.AdvanceToNextRound ();

                Analytics.instance.LeagueGameStart(league);

                Application.LoadLevel("MatchScene");
			}
			else{
				var extraText = "(Arcade mode is always active)";
				if(ConfigBase.instance.noWaitingInPro){
					extraText = "No Waiting, All Tournaments, No Ads in the Pro Version!";
				}
				// For a wait of 1h 0m 30s the message reads "Next Match will be active in 1 hours
				// and 30 seconds! " followed by the extra text.
				dialogLayer.ShowOkWithText( "Next Match will be active in " + formatTimeSpanHuman(league.TimeTillNextMatchActive()) + "! " + extraText);
			}
		};

		// The horizontal centre for the "vs" image, the clock and the matches-remaining line.
		float humanX = center + nextMatchButton.width * 0.25f;

		var humanPlayer = league.HumanPlayer ();

		if (!league.isLeagueOver ()) {
			UISprite vs = sprites.addSprite ("vs-string.png", 0, 0);
			vs.pixelsFromTopLeft ((int)((-nextMatchSection.localPosition.y + (nextMatchSection.height - vs.height) * 0.5f) / UI.scaleFactor), (int)((humanX - vs.width * 0.5f) / UI.scaleFactor));
			addChild (vs);
		
			// The flag-and-name slots sit 0.7 of this width to either side of humanX.
			float maxFlagAndNameWidth = nextMatchSection.width - nextMatchButton.width * 0.25f - vs.width;
			CreateFlagAndName (humanPlayer.flag, humanPlayer.name, -nextMatchSection.localPosition.y + nextMatchSection.height * 0.5f, humanX - maxFlagAndNameWidth * 0.7f, maxFlagAndNameWidth);

			LeagueMemberDAO opponent = league.NextOpponent ();

			CreateFlagAndName (opponent.flag, opponent.name, -nextMatchSection.localPosition.y + nextMatchSection.height * 0.5f, humanX + maxFlagAndNameWidth * 0.7f, maxFlagAndNameWidth);
		
			clockOnButton = sprites.addSprite ("clock-icon.png", 0, 0);
			clockOnButton.pixelsFromTopLeft ((int)((-nextMatchButton.localPosition.y - nextMatchButton.height * 0.3f - clockOnButton.height * 0.25f)/UI.scaleFactor), (int)(((nextMatchButton.localPosition.x + nextMatchButton.width*0.3) - clockOnButton.width*0.5f)/UI.scaleFactor));
			addChild (clockOnButton);
		
			// The clock, time and second clock start fully transparent; Update sets their real
			// alpha.
			var darkClockColor = clockOnButton.color;
			darkClockColor.a = 0f;
			clockOnButton.color = darkClockColor;
		
			// futura14 is shared. CreateFlagAndName leaves it in wrap mode, so wrapping is
			// switched off here, and again below, before single-line text is laid out.
			futura14.wrapMode = UITextLineWrapMode.None;
			time = futura14.addTextInstance ("00:00:00", 0f, 0f);
			time.pixelsFromTopLeft ((int)((-vs.localPosition.y + vs.height + (clockOnButton.height - time.height) * 0.5f) / UI.scaleFactor), (int)((vs.localPosition.x + (vs.width - time.width)*0.5f)/UI.scaleFactor));
			addChild (time);
			time.color = darkClockColor;
		
			clockWithTime = sprites.addSprite ("clock-icon.png", 0, 0);
			clockWithTime.pixelsFromTopLeft ((int)((-vs.localPosition.y + vs.height) / UI.scaleFactor), (int)((time.localPosition.x - clockWithTime.width) / UI.scaleFactor));
			addChild (clockWithTime);
			clockWithTime.color = darkClockColor;
		} else {
		
			float maxNameWidth = nextMatchSection.width - nextMatchButton.width * 0.25f ;
			float yPos = -nextMatchSection.localPosition.y + nextMatchSection.height * 0.5f;
			float xPos = humanX - maxNameWidth * 0.7f;
			CreateFlagAndName (humanPlayer.flag, humanPlayer.name, yPos, xPos, maxNameWidth*0.4f);
		
			// One is added to the rank for display, so a RankForMember result of 0 shows as "Rank:
			// 1 place".
			UITextInstance placeText = futura19.addTextInstance ("Rank: " + (league.RankForMember(humanPlayer) + 1) + " place", 0f, 0f);
			placeText.pixelsFromTopLeft ((int)((yPos - placeText.height * 0.5f)/UI.scaleFactor), (int)((xPos + maxNameWidth*0.3f)/UI.scaleFactor));
			addChild (placeText);
			

		}

		futura14.wrapMode = UITextLineWrapMode.None;

		string matchesRemaining = "League complete";
		if(!league.isLeagueOver ()){
			matchesRemaining = "Matches Remaining: " + league.MatchesRemaining ();
		}
		UITextInstance text = futura14.addTextInstance (matchesRemaining, 0f, 0f);
		text.pixelsFromTopLeft ((int)((-nextMatchSection.localPosition.y + nextMatchSection.height) / UI.scaleFactor), (int)((humanX - text.width * 0.5f) / UI.scaleFactor));
		addChild (text);

	}

	/// <summary>
	/// Pads values under ten with a leading zero, so 7 gives "07" and 12 gives "12".
	/// </summary>
	string formatTime(int time){
		if(time < 10){
			return "0" + time;
		}
		return time.ToString();
	}

	/// <summary>
	/// Hours are shown only when the total is at least one hour: 1h 5m 9s gives "01:05:09", and 5m
	/// 9s gives "05:09". span.Hours is the 0–23 component, so whole days are not included.
	/// </summary>
	string formatTimeSpan(TimeSpan span){
		string text = string.Empty;
		if(span.TotalHours >= 1){
			text += formatTime(span.Hours) + ":";
		}
		text += formatTime(span.Minutes) + ":" + formatTime(span.Seconds);
		return text;
	}

	/// <summary>
	/// Zero parts are skipped, and "and " goes before the seconds only when something comes before
	/// them. 2m 0s gives "2 minutes " with a trailing space, and a zero span gives an empty string.
	/// </summary>
	string formatTimeSpanHuman(TimeSpan span){
		string text = string.Empty;
		if(span.TotalHours >= 1){
			text += span.Hours + " hours ";
		}
		if(span.Minutes > 0){
			text += span.Minutes + " minutes ";
		}
		if(span.Seconds > 0){
			if(text != string.Empty) 				
				text += "and ";
			text += span.Seconds + " seconds";
		}
		return text;
	}

	public void Update(){
		var league = LeagueController.instance;
		
		// Nothing changes unless the league is in progress.
		if(!league.isLeagueInProgress()){
			return;
		}

		Color timeColor = Color.white, clockColor = Color.white;
		clockColor.a = 0.5f;
		Color darkColor = Color.white;
		darkColor.a = 0f;
		
		var currentColor = timeColor;
		var currentClockColor = clockColor;
		
		// When the match is active, the time and both clocks go transparent. Otherwise the
		// countdown text is refreshed, the time and clockWithTime are opaque white, and
		// clockOnButton is white at half alpha.
		if(league.isNextMatchActive()){
			currentClockColor = currentColor = darkColor;
		}
		else{
			TimeSpan timeTo = league.TimeTillNextMatchActive();
			time.text = formatTimeSpan(timeTo);
		}

		// Colours are written only when they differ from the current value.
		if(time.color != currentColor)
			time.color = currentColor;
		if(clockOnButton.color != currentClockColor)
			clockOnButton.color = currentClockColor;
		if(clockWithTime.color != currentColor)
			clockWithTime.color = currentColor;

	}

	/// <summary>
	/// The half-scale flag is centred on x with 85% of its height above y. The name goes just below
	/// it, wrapped to width and centred on x. futura14 is left in MinimumLength wrap with top
	/// alignment.
	/// </summary>
	void CreateFlagAndName(int flagNum, string nameString, float y, float x, float width){
		UISprite human = sprites.addSprite (GameConstants.Instance.FlagsFilenames[flagNum], 0, 0);
		Vector3 scale = human.scale;
		scale.x = scale.y = 0.5f;
		human.scale = scale;
		human.pixelsFromTopLeft ((int)((y - human.height * 0.85f) / UI.scaleFactor), (int)((x - human.width * 0.5f) / UI.scaleFactor));
		addChild (human);

		float nameOffsetY = 5;

		futura14.lineWrapWidth = width;
		futura14.wrapMode = UITextLineWrapMode.MinimumLength;
		futura14.verticalAlignMode = UITextVerticalAlignMode.Top;
		UITextInstance displayName = futura14.addTextInstance (nameString, 0f, 0f);
		displayName.pixelsFromTopLeft ((int)((-human.localPosition.y + human.height - displayName.height * 0.15f + nameOffsetY) / UI.scaleFactor), (int)((x - displayName.width * 0.5f) / UI.scaleFactor));
		addChild (displayName);
	}

	void CreateLeagueList(){
		LeagueController league = LeagueController.instance;

		List<LeagueMemberDAO> members = league.CreateListSortedByRank ();

		int columns = 2;
		// Rounded up, so with an odd member count the second column holds one fewer (7 members
		// give 4 and 3).
		int itemsPerColumn = (members.Count + columns - 1) / columns;

		float columnSpacing = 5;
		float columnWidth = Screen.width * 0.5f - 2*columnSpacing;
		float rowSpacing = 33;
		// Unlike the match section, this value is already divided by the scale factor, so row
		// positions go to pixelsFromTopLeft unchanged.
		float startingHeight = Screen.height * 0.3390625f / UI.scaleFactor + rowSpacing;

		float yHeight = startingHeight;
		float xPosition;

		float rankNumberSpacing = 15;
		float statsMiniSpacing = 45;

		float middleSpacing = 25;

		// The width left after the fixed spacings is split 55% for names and 25% for points. With
		// width 1136 and scale 2, the column width is 558, giving 279 − 85 = 194, so 106.7 for
		// names and 48.5 for points.
		float widthForRank = ((columnWidth/UI.scaleFactor - rankNumberSpacing - statsMiniSpacing - middleSpacing)) * 0.55f;
		float widthForPoints = ((columnWidth/UI.scaleFactor - rankNumberSpacing - statsMiniSpacing - middleSpacing)) * 0.25f;

		futura14.lineWrapWidth = widthForRank;
		futura14.wrapMode = UITextLineWrapMode.MinimumLength;

		for(int i = 0 ; i < members.Count ; i++){
			// Fills column by column. With 7 members and 4 per column, index 5 lands in column 1,
			// row 1.
			int column = i / itemsPerColumn;
			int row = i % itemsPerColumn;

			yHeight = startingHeight + row * rowSpacing;
			xPosition = (column * columnWidth + (column + 1) * columnSpacing) / UI.scaleFactor;

			// Each column gets its own "Wins" and "Points" headers above its first row.
			if(row == 0){
				UITextInstance winsText = futura14.addTextInstance ("Wins", 0f, 0f);
				winsText.pixelsFromTopLeft((int)(yHeight - winsText.height / UI.scaleFactor), (int)(xPosition + rankNumberSpacing + statsMiniSpacing + middleSpacing + widthForRank));
				addChild(winsText);

				UITextInstance pointsText = futura14.addTextInstance ("Points", 0f, 0f);
				pointsText.pixelsFromTopLeft((int)(yHeight - pointsText.height / UI.scaleFactor), (int)(xPosition + rankNumberSpacing + statsMiniSpacing + widthForRank + middleSpacing + widthForPoints));
				addChild(pointsText);
			}

			LeagueMemberDAO currentPlayer = members[i];

			UISprite bottomBorder = sprites.addSprite ("separator-line.png", 0, 0);
			bottomBorder.setSize (columnWidth, bottomBorder.height);
			bottomBorder.pixelsFromTopLeft ((int)yHeight, (int)xPosition);
			addChild (bottomBorder);

			// The number shown is the position in the sorted list. The arrow below compares
			// RankForMember with prevRank instead.
			UITextInstance rankNumber = futura14.addTextInstance (i + 1 + ".", 0f, 0f);
			rankNumber.pixelsFromTopLeft ((int)(yHeight + rowSpacing * 0.5f - rankNumber.height * 0.5f / UI.scaleFactor), (int)xPosition);
			addChild (rankNumber);

			UISprite flag = sprites.addSprite (GameConstants.Instance.FlagsFilenames[currentPlayer.flag], 0, 0);
			Vector3 scale = flag.scale;
			scale.x = scale.y = 0.5f;
			flag.scale = scale;
			flag.pixelsFromTopLeft ((int)(yHeight + rowSpacing * 0.5f - flag.height * 0.5f / UI.scaleFactor), (int)(xPosition + rankNumberSpacing));
			addChild (flag);

			// AI members show their difficulty as stars and the human shows PlayerSettings' rank.
			// The stars run rightward from the flag's right edge, aligned with its bottom.
			int stars = 0;
			if(!currentPlayer.isHuman){
				stars = currentPlayer.difficulty;
			}
			else{
				stars = PlayerSettings.instance.Rank();
			}

			float lastStarPositionY = -flag.localPosition.y + flag.height;
			float lastStarPositionX = flag.localPosition.x + flag.width;

			for(int j = 0 ; j < stars ; j++){
				UISprite star = sprites.addSprite ("small-star.png", 0, 0);

				star.pixelsFromTopLeft ((int)((lastStarPositionY - star.height) / UI.scaleFactor), (int)((lastStarPositionX + j*star.width) / UI.scaleFactor));
				addChild (star);
			}

			UITextInstance displayName = futura14.addTextInstance (currentPlayer.name, 0f, 0f);
			displayName.pixelsFromTopLeft ((int)(yHeight + rowSpacing * 0.5f - displayName.height * 0.5f / UI.scaleFactor), (int)(xPosition + rankNumberSpacing + statsMiniSpacing));
			addChild (displayName);

			int currentRank = league.RankForMember (currentPlayer);
			int prevRank = currentPlayer.prevRank;

			string arrowToDraw = null;

			// A larger rank number is a lower place, so a previous rank below the current one
			// means a drop. Equal ranks draw no arrow.
			if(prevRank < currentRank){
				arrowToDraw = "down-arrow.png";
			}
			else if(prevRank > currentRank){
				arrowToDraw = "up-arrow.png";
			}

			if(arrowToDraw != null){
				UISprite arrow = sprites.addSprite (arrowToDraw, 0, 0);
				arrow.pixelsFromTopLeft((int)(yHeight + rowSpacing * 0.5f - arrow.height * 0.5f / UI.scaleFactor), (int)(xPosition+rankNumberSpacing + statsMiniSpacing + widthForRank));
				addChild(arrow);
			}

			UITextInstance wins = futura14.addTextInstance (currentPlayer.wins.ToString (), 0f, 0f);
			wins.pixelsFromTopLeft ((int)(yHeight + rowSpacing * 0.5f - wins.height * 0.5f / UI.scaleFactor), (int)(xPosition + rankNumberSpacing + statsMiniSpacing + middleSpacing + widthForRank));
			addChild (wins);
			
			UITextInstance points = futura14.addTextInstance (currentPlayer.points.ToString (), 0f, 0f);
			points.pixelsFromTopLeft ((int)(yHeight + rowSpacing * 0.5f - points.height * 0.5f / UI.scaleFactor), (int)(xPosition + rankNumberSpacing + statsMiniSpacing + widthForRank + middleSpacing + widthForPoints));
			addChild (points);
			
		}

	}

}
