/*
 * Builds the main menu: three mode buttons centred in a row, a row of small buttons from the top
 * left, a tutorial hand, a like reward, exclamation badges on two mode buttons, and promo icons
 * along the bottom from the right edge. Each touch handler only raises a matching event, so the
 * owner acts on the choice. The show and hide methods change only the alpha of sprites made in
 * Init, so Init must run before them.
 */
using UnityEngine;

public class MainMenuLayer : LayerBase {
	
	public UISprite tutorialHand;
	private int buttonz;
	private UISprite likeReward;
	/// <summary>
	/// Kept from Init so that CreateExclamationBadgeOn can add its badges from this toolkit.
	/// </summary>
	UIToolkit sprites2;
	private UISprite exclamationBadge;
	private UISprite tournamentExclamationBadge;
	
	/// <summary>
	/// Mode buttons in a row across the middle, small buttons along the top, promo icons along the
	/// bottom from the right. Sprite names are placeholders.
	/// </summary>
	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts, UIToolkit adToolkit) {
		this.sprites2 = sprites2;
		// Layout math runs in screen pixels and is divided by UI.scaleFactor when passed to
		// pixelsFromTopLeft.
		float margin = 10 * UI.scaleFactor;
		
		UIButton arcadeButton = UIZoomButton.create(sprites, "arcade-button.png", "arcade-button.png", 0, 0);
		arcadeButton.onTouchUpInside += onArcadeButtonTouched;
		UIButton leagueButton = UIZoomButton.create(sprites, "league-button.png", "league-button.png", 0, 0);
		leagueButton.onTouchUpInside += onLeagueButtonTouched;
		UIButton tournamentButton = UIZoomButton.create(sprites, "tournament-button.png", "tournament-button.png", 0, 0);
		tournamentButton.onTouchUpInside += onTournamentButtonTouched;
		UIButton[] modeButtons = { arcadeButton, leagueButton, tournamentButton };
		// Left edge that centres the row of three buttons and two gaps. With widths of 200, a
		// margin of 10 and a screen width of 1000, x = (1000 - 620) / 2 = 190, so the buttons
		// start at 190, 400 and 610.
		float x = (Screen.width - (arcadeButton.width + leagueButton.width + tournamentButton.width + 2 * margin)) / 2;
		foreach (UIButton button in modeButtons) {
			// Each button is vertically centred, and x moves right by its width plus one margin.
			button.pixelsFromTopLeft((int)((Screen.height - button.height) / 2 / UI.scaleFactor), (int)(x / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
			x += button.width + margin;
			addChild(button);
		}
		
		UIButton rateButton = UIZoomButton.create(sprites, "rate-button-menu.png", "rate-button-menu.png", 0, 0);
		rateButton.onTouchUpInside += onRateButtonTouched;
		UIButton likeButton = UIZoomButton.create(sprites, "like-button.png", "like-button.png", 0, 0);
		likeButton.onTouchUpInside += onLikeButtonTouched;
		UIButton gameCenterButton = UIZoomButton.create(sprites, "leaderboard-button.png", "leaderboard-button.png", 0, 0);
		gameCenterButton.onTouchUpInside += onGameCenterButtonTouched;
		UIButton restoreButton = UIZoomButton.create(sprites, "restore-button.png", "restore-button.png", 0, 0);
		restoreButton.onTouchUpInside += onRestorePurchaseButtonTouched;
		UIButton upgradeButton = UIZoomButton.create(sprites, "upgrade-pro-button.png", "upgrade-pro-button.png", 0, 0);
		upgradeButton.onTouchUpInside += onUpgradeToProButtonTouched;
		UIButton[] smallButtons = { rateButton, likeButton, gameCenterButton, restoreButton, upgradeButton };
		x = margin;
		// Small buttons run left to right from one margin in, each one margin below the top.
		foreach (UIButton button in smallButtons) {
			button.pixelsFromTopLeft((int)(margin / UI.scaleFactor), (int)(x / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
			x += button.width + margin;
			addChild(button);
		}
		
		// Button positions are their centres, so the hand and the reward start at the centre of
		// their button and hang down to the right.
		tutorialHand = sprites.addSprite("tutorial-hand.png", 0, 0);
		// The y position is negated to make it a distance down from the top.
		tutorialHand.pixelsFromTopLeft((int)(-arcadeButton.position.y / UI.scaleFactor), (int)(arcadeButton.position.x / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
		// Hidden until showTutorial(true).
		tutorialHand.color = new Color(1f, 1f, 1f, 0f);
		likeReward = sprites.addSprite("like-reward.png", 0, 0);
		likeReward.pixelsFromTopLeft((int)(-likeButton.position.y / UI.scaleFactor), (int)(likeButton.position.x / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
		
		exclamationBadge = CreateExclamationBadgeOn(leagueButton);
		tournamentExclamationBadge = CreateExclamationBadgeOn(tournamentButton);
		addChild(tutorialHand, likeReward, exclamationBadge, tournamentExclamationBadge);
		
		float commercialSize = 100 * UI.scaleFactor;
		float heightForCommercial = 80 * UI.scaleFactor;
		float rightCommercialX = Screen.width - margin;
		// Promo icons are laid right to left. With a size of 100 and a height of 80, the scale is
		// min(0.8, 1) = 0.8, so each icon takes 80 pixels plus a margin and the next starts 90
		// further left.
		foreach (ConfigBase.PromoListItem promo in ConfigBase.instance.promoList) {
			createPromoButton(adToolkit, promo, heightForCommercial, commercialSize, rightCommercialX);
			rightCommercialX -= commercialSize * Mathf.Min(heightForCommercial / commercialSize, 1f) + margin;
		}
	}
	
	public void showLeagueExclamationBadge(bool show) {
		if (exclamationBadge == null) // we are not sure league is conected to Game Center
			return;
		
		// Only alpha changes, which keeps any existing tint. An unchanged value returns early
		// without setting the colour again.
		Color badgeColor = exclamationBadge.color;
		badgeColor.a = show ? 1f : 0f;
		if (exclamationBadge.color.a == badgeColor.a)
			return;
		
		exclamationBadge.color = badgeColor;
	}
	
	public void showTournamentExclamationBadge(bool show) {
		var badge = tournamentExclamationBadge;
		if (badge == null)
			return;
			
		Color badgeColor = badge.color;
		badgeColor.a = show ? 1f : 0f;
		if (badge.color.a == badgeColor.a)
			return;
		
		badge.color = badgeColor;
	}
	
	public void showTutorial(bool show) {
		Color tutorialColor = tutorialHand.color;
		tutorialColor.a = show ? 1f : 0f;
		
		if (tutorialHand.color.a == tutorialColor.a)
			return;
		
		tutorialHand.color = tutorialColor;
	}
	
	public void hideLikeReward(bool hide) {
		if (likeReward == null) // if never liked, likeReward button is not there
			return;
		
		// The target is plain white, so any other tint is replaced when the alpha is set.
		Color buttonColor = Color.white;
		buttonColor.a = hide ? 0f : 1f;
		if (likeReward.color != buttonColor)
			likeReward.color = buttonColor;
	}
	
	private UISprite CreateExclamationBadgeOn(UISprite button) {
		UISprite badge = sprites2.addSprite("exclamation-badge.png");
		var scale = badge.localScale;
		// The badge takes the button's x scale on both axes, so it stays square relative to the
		// button.
		scale.x = scale.y = button.localScale.x;
		badge.localScale = scale;

		// For a 200 by 100 button at (300, -250) with a 40 pixel badge, top = 250 - (50 + 10) =
		// 190 and left = 300 + (100 - 30) = 370, at a scale factor of 1.
		badge.pixelsFromTopLeft(
			(int)((-button.position.y - (button.height * 0.5f + badge.height * 0.25f)) / UI.scaleFactor)
			,(int)((button.position.x + (button.width * 0.5f - badge.width * 0.75f)) / UI.scaleFactor)
			,UIyAnchor.Top, UIxAnchor.Left);

		showLeagueExclamationBadge(true);
		return badge;
	}
	
	public float createPromoButton(UIToolkit fonts, ConfigBase.PromoListItem promo, float heightForCommercial, float commercialSize, float rightCommercialX) {
		var commercialButton = GGZoomButton.create(fonts, promo.iconName, promo.iconName);
		// The scale is capped at 1, so icons are shrunk to fit the allowed height but never
		// enlarged.
		float buttonMinSize = Mathf.Min(heightForCommercial / commercialSize, 1f);
		var buttonScale = commercialButton.scale;
		buttonScale.x = buttonScale.y = buttonMinSize;
		commercialButton.scale = buttonScale;
		
		// The icon sits 5 scaled pixels above the bottom, with its right edge at rightCommercialX.
		commercialButton.pixelsFromTopLeft(
			(int) ((Screen.height - commercialButton.height - 5 * UI.scaleFactor) / UI.scaleFactor)
			,(int)((rightCommercialX - commercialSize * buttonMinSize) / UI.scaleFactor)
			);
		
		// The lambda captures this call's promo, so each icon opens its own package and reports it
		// to analytics.
		commercialButton.onTouchUpInside += (UIButton btn) => {
			GGSupportMenu.instance.OpenStoreUrl(promo.packageName, ConfigBase.instance.rateProvider);
			Analytics.instance.onAdOpened(promo.packageName);
		};

		
		addChild(commercialButton);
		
		// With no badge name, no badge is added and the result is 0.
		if (promo.badgeName == null || promo.badgeName == string.Empty)
			return 0f;
		
		var badge = fonts.addSprite(promo.badgeName);
		badge.scale = commercialButton.scale;
		
		// The badge is right-aligned with the icon, and its top is one scaled icon size plus the
		// gap above the bottom.
		badge.pixelsFromTopLeft(
			(int)((Screen.height - commercialSize * buttonMinSize - 5 * UI.scaleFactor) / UI.scaleFactor)
			,(int)((rightCommercialX - badge.width) / UI.scaleFactor)
			);
		addChild(badge);
		
		
		// Scaled icon size less the gap, for example 100 × 0.8 - 5 = 75 at a scale factor of 1.
		return commercialSize * buttonMinSize - 5 * UI.scaleFactor;
	}
	
	/// <summary>
	/// The handlers invoke their events without a null check, so a listener must be attached before
	/// the matching button is touched.
	/// </summary>
	private void onArcadeButtonTouched(UIButton sender) {
		onArcade();
	}
	
	private void onLeagueButtonTouched(UIButton sender) {
		onLeague();
	}
	
	private void onTournamentButtonTouched(UIButton sender) {
		onTournament();
	}
	
	private void onGameCenterButtonTouched(UIButton sender) {
		onGameCenter();
	}
	
	private void onLikeButtonTouched(UIButton sender) {
		onLike();
	}
	
	private void onRateButtonTouched(UIButton sender) {
		onRate();
	}
	
	private void onRestorePurchaseButtonTouched(UIButton sender) {
		onRestorePurchase();
	}
	
	private void onUpgradeToProButtonTouched(UIButton sender) {
		onUpgradeToPro();
	}
	
	/// <summary>
	/// Each event is raised by exactly one button's touch-up-inside handler.
	/// </summary>
	public event OnClickAction onArcade;
	public event OnClickAction onLeague;
	public event OnClickAction onRate;
	public event OnClickAction onTournament;
	public event OnClickAction onLike;
	public event OnClickAction onRestorePurchase;
	public event OnClickAction onUpgradeToPro;
	public event OnClickAction onGameCenter;
}
