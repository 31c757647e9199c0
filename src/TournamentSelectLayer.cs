/*
 * Builds a tournament selection screen with a back button and one scaled button per tournament,
 * laid out side by side and centered. Each button has a podium sprite below it showing silver,
 * gold and bronze counts. When the pro version is off, each button also gets a price tag: a panel,
 * a lock, a price or "Pro!", and an optional coin, grouped in a PriceLabel. Taps raise onBack or
 * onTournamentSelected with the tournament's int value. UpdateCoins runs at the end of Init and on
 * every onEnter; it hides tags for owned tournaments and refreshes the coin total. Screen-pixel
 * positions become UI units by dividing by UI.scaleFactor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentSelectLayer : LayerBase
{
    public UIToolkit fonts;
    public UIToolkit sprites;
    public UIToolkit sprites2;

    public event OnClickAction onBack;
    public event OnClickActionWithTag onTournamentSelected;

    private UITextInstance coins;
    private UISprite coinsCoin;

    /// <summary>
    /// Groups one tournament's price widgets so they can be hidden or shown together.
    /// </summary>
    private class PriceLabel {
        public int tournamentType;

        /// <summary>
        /// Remembers the sprite's color at the time it was added so showing can restore it.
        /// </summary>
        private class UISpriteWithColor
        {
            public Color color;
            public UISprite sprite;

            public UISpriteWithColor(UISprite sprite)
            {
                this.color = sprite.color;
                this.sprite = sprite;
            }
        }
        private List<UISpriteWithColor> sprites = new List<UISpriteWithColor>();
        private List<UITextInstance> texts = new List<UITextInstance>();

        public void AddChild(params UISprite[] sprite)
        {
            foreach (UISprite s in sprite)
            {
                sprites.Add(new UISpriteWithColor(s));
            }
        }

        public void AddChild(params UITextInstance[] text)
        {
            texts.AddRange(text);
        }

        /// <summary>
        /// Hiding sets every sprite and text to transparent white. Showing restores each sprite's
        /// stored color, such as the panel's 0.25 alpha, and makes texts opaque white.
        /// </summary>
        public void Hidden(bool hidden)
        {
            Color color = Color.white;
            if (hidden)
            {
                color.a = 0f;
            }
            foreach (UISpriteWithColor s in sprites)
            {
                if (hidden)
                {
                    s.sprite.color = color;
                }
                else
                {
                   s.sprite.color = s.color;
                }
            }
            foreach (UITextInstance text in texts)
            {
                text.color = color;
            }
        }
    }
    
    /// <summary>
    /// Stays empty when the pro version is on, so UpdateCoins then only refreshes the coin total.
    /// </summary>
    List<PriceLabel> priceLabels = new List<PriceLabel>();

    public TournamentSelectLayer()
    {
    }

    /// <summary>
    /// A medal count and how far its label drops below the podium's top.
    /// </summary>
    private class MedalDesc {
        public int count;
        public float verticalDisplace;

        public MedalDesc(int count, float verticalDisplace) {
            this.count = count;
            this.verticalDisplace = verticalDisplace;
        }
    }

    /// <summary>
    /// Creates coins and coinsCoin, which UpdateCoins and therefore onEnter depend on, so this must
    /// run first.
    /// </summary>
    public void Init(UIToolkit fonts, UIToolkit sprites, UIToolkit sprites2, UIText futura14, UIText futura19)
    {
        this.sprites = sprites;
        this.fonts = fonts;
        this.sprites2 = sprites2;

        this.beginUpdates ();
        float margin = 10;

        UIButton settings = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", 0,0);
        settings.pixelsFromTopLeft ((int)((Screen.height - settings.height-margin)/UI.scaleFactor), (int)(margin/UI.scaleFactor));
        settings.onTouchUpInside += delegate(UIButton sender) {
            this.onBack ();
        };
        addChild (settings);

        float scoreMargin = 10;
        float disclaimerHeight = Screen.height * 0.3390625f;
        // Top offset shared by every tournament button.
        float scoreYOffset = disclaimerHeight + scoreMargin * UI.scaleFactor;

        TournamentController controller = TournamentController.instance;

        int ind = 0;
        Array tournaments = Enum.GetValues(typeof(TournamentController.Tournaments));
        foreach (TournamentController.Tournaments tournament in tournaments){

            UISprite background = fonts.addSprite ("podium.png", 0,0);

            float verticalOffset = scoreYOffset;
            // Podium top is derived from the back button's position. The button is shrunk to fit
            // the gap between its own top and the podium, minus 20 scaled pixels, and never
            // enlarged. A gap of 150 with a button height of 200 gives scale 0.75.
            float podiumOffset = -settings.localPosition.y - settings.height - scoreMargin * UI.scaleFactor;
            float scaleHeight = Mathf.Abs (podiumOffset-scoreYOffset-20*UI.scaleFactor);

            string buttonName = TournamentController.TokenFilenameForTournament(tournament);

            Debug.Log ("Tournament " + buttonName);
            GGZoomButton fb =  GGZoomButton.create(fonts, buttonName, buttonName, 0, 0, 3);
            float scaleFactorBtn = Mathf.Min (1f, scaleHeight/fb.height);

            Vector3 buttonScale = fb.localScale;
            buttonScale.y = scaleFactorBtn;
            buttonScale.x = scaleFactorBtn;
            fb.localScale = buttonScale;
            Debug.Log ("button "+fb);

            // Centers the row. With screen width 1000, button width 200, three tournaments and
            // margin 10, the row is 620 wide, the left margin is 190, and the second button starts
            // at 400.
            float leftMargin = (Screen.width-(fb.width * tournaments.Length + scoreMargin*(tournaments.Length-1)))*0.5f;
            float horizontalOffset = leftMargin+ind*(fb.width+scoreMargin);
            
            fb.pixelsFromTopLeft((int)(verticalOffset/UI.scaleFactor), (int)(horizontalOffset/UI.scaleFactor));


            // Copied to a local so each tap delegate captures this iteration's tournament value.
            int tournamentType = (int)tournament;
            fb.onTouchUpInside += delegate(UIButton sender) {
                this.onTournamentSelected(tournamentType);
            };
            addChild (fb);

            // The podium's left edge is the button's x minus half the podium width.
            background.pixelsFromTopLeft((int)(podiumOffset/UI.scaleFactor), (int)((fb.localPosition.x - background.width*0.5f)/UI.scaleFactor));
            addChild (background);

            // Set up price sprites
            if (!ConfigBase.instance.isProVersionEnabled)
            {
                // The panel is dimmed to 25% alpha and placed from the button's position and size;
                // the lock and label are then centered vertically inside it.
                UISprite priceBackground = fonts.addSprite("small-panel.png", 0, 0, 3);
                Color priceBackgroundColor  = priceBackground.color;
                priceBackgroundColor.a = 0.25f;
                priceBackground.color = priceBackgroundColor;
                float priceBackgroundY = -fb.localPosition.y - fb.height * 0.5f;
                priceBackground.pixelsFromTopLeft((int)(priceBackgroundY / UI.scaleFactor), (int)((fb.localPosition.x - fb.width * 0.5f) / UI.scaleFactor));
                addChild(priceBackground);

                float innerMargin = 2 * UI.scaleFactor;
                UISprite @lock = fonts.addSprite("lock.png", 0, 0, 0);
                @lock.pixelsFromTopLeft((int)((-priceBackground.localPosition.y+ (priceBackground.height - @lock.height)*0.5f) /UI.scaleFactor), (int)((priceBackground.localPosition.x + innerMargin) / UI.scaleFactor));
                addChild(@lock);

                int price = PlayerInventory.instance.priceForTournament(tournamentType);
                string priceText = price.ToString();
                bool isShowCoin = true;
                // When tournaments need the pro version, "Pro!" replaces the price and no coin is
                // drawn.
                if (ConfigBase.instance.tournamentsOnlyAvailableInPro)
                {
                    priceText = "Pro!";
                    isShowCoin = false;
                }

                UITextInstance priceLabel = futura14.addTextInstance(priceText, 0, 0);
                priceLabel.pixelsFromTopLeft((int)((-priceBackground.localPosition.y + (priceBackground.height - priceLabel.height) * 0.5f) / UI.scaleFactor), (int)((@lock.localPosition.x + @lock.width + innerMargin) / UI.scaleFactor));
                addChild(priceLabel);

                var priceLabelConteinter = new PriceLabel();
                // Stores the tournament type so UpdateCoins can check ownership.
                priceLabelConteinter.tournamentType = tournamentType;
                priceLabelConteinter.AddChild(priceBackground, @lock);
                priceLabelConteinter.AddChild(priceLabel);
                this.priceLabels.Add(priceLabelConteinter);


                if (isShowCoin)
                {
                    UISprite coin = sprites2.addSprite("coin.png", 0, 0, 0);
                    Vector3 scale = coin.scale;
                    scale.y = 0.5f;
                    scale.x = 0.5f;
                    coin.scale = scale;
                    coin.pixelsFromTopLeft((int)((-priceBackground.localPosition.y + (priceBackground.height - coin.height) * 0.5f) / UI.scaleFactor), (int)((priceLabel.localPosition.x + priceLabel.width + 2f * innerMargin) / UI.scaleFactor));
                    addChild(coin);

                    priceLabelConteinter.AddChild(coin);
                }
            }

            float horizontalOffsetForScores = background.localPosition.x;
            float verticalOffsetForScores = -background.localPosition.y;

            // Splits the podium into three equal columns, one medal count centered in each. A
            // 300-wide podium gives 100-wide columns.
            float hBlockForScores = background.width / 3f;

            ProtoModels.ScoreDAO score = controller.scoreForTournament((int)tournament);
            float y1 = 6 * UI.scaleFactor;
            float innerPadding = 5 * UI.scaleFactor;
            // Left to right: silver, gold, bronze. Gold sits highest with no drop, silver drops y1
            // and bronze 2 * y1.
            MedalDesc[] medals = new MedalDesc[]{new MedalDesc(score.silver, y1), new MedalDesc(score.gold, 0), new MedalDesc(score.bronze, 2*y1)};

            int counter = 0;
            foreach (MedalDesc medal in medals) {
                UITextInstance medalCount = futura14.addTextInstance (medal.count.ToString (), 0, 0);
                medalCount.pixelsFromTopLeft ((int)((verticalOffsetForScores + medal.verticalDisplace - medalCount.height - innerPadding) / UI.scaleFactor), (int)((horizontalOffsetForScores + counter * hBlockForScores + (hBlockForScores - medalCount.width) * 0.5f) / UI.scaleFactor));
                addChild (medalCount);

                counter ++;
            }
            ind ++;
        }

        coins = futura19.addTextInstance(PlayerSettings.instance.Model.coins.ToString(), 0, 0);
        // Coin total sits at the top-left, with its icon 10 scaled pixels to the right of the
        // text.
        coins.pixelsFromTopLeft(10, 10);
        addChild (coins);

        coinsCoin = sprites2.addSprite ("coin.png", 0, 0);
        coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y+ (coins.height-coinsCoin.height)*0.5f) /UI.scaleFactor), (int)((coins.localPosition.x + coins.width+10*UI.scaleFactor)/UI.scaleFactor));
        addChild (coinsCoin);

        this.endUpdates ();

        UpdateCoins();
    }

    /// <summary>
    /// Re-places the coin icon after updating the text, since the number's width changes with its
    /// digit count.
    /// </summary>
    private void UpdateCoins() {
        var inventory = PlayerInventory.instance;
        foreach (PriceLabel label in priceLabels) {
            label.Hidden(inventory.isTournamentOwned(label.tournamentType));
        }
        this.coins.text = PlayerSettings.instance.Model.coins.ToString();

        coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y+ (coins.height-coinsCoin.height)*0.5f) /UI.scaleFactor), (int)((coins.localPosition.x + coins.width+10*UI.scaleFactor)/UI.scaleFactor));
    }

    /// <summary>
    /// Refreshes on every entry so purchases and coin changes made elsewhere appear.
    /// </summary>
    public override void onEnter ()
    {
        UpdateCoins ();
    }

    public void AddTournamentType(float x, float y, int type, string buttonName){
        UIZoomButton ggZoomButtonLeft = UIZoomButton.create(buttonName, buttonName, 0, 0);
    }
   
}
