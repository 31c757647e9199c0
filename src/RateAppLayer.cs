/*
 * Shows a prompt with one of rateTexts picked at random and two buttons placed under it. Init
 * builds everything and must run before SetText or layout. SetText swaps the message and moves
 * both buttons to follow its new height. Either button raises onDialogDone with whether the user
 * chose to rate and reports that choice to Analytics. The rate button also opens the rating page,
 * using the iOS app id on iPhone and the configured provider elsewhere.
 */
using UnityEngine;

public class RateAppLayer : LayerBase
{
    public delegate void DialogDoneDelegate( bool success );
    public event DialogDoneDelegate onDialogDone;

    public override bool hidden
    {
        get { return base.hidden; }
        set
        {
            // The text is created only in Init, so hiding the layer before then changes only the
            // base layer.
            if ( text != null ) {
                text.hidden = value;
            }
            base.hidden = value;
        }
    }

    UIButton rate;
    UIButton later;
    UISprite smiley;
    UITextInstance text;

    public string[] rateTexts;
    float textpadding = 0.12f;
    float texty = 0.5f;
    UITextureInfo rateInfo;

    public RateAppLayer() {
        rateTexts = new string[] {
            "If you like this game, please Rate It! More ratings means more New Features!",
            "By rating this game you are helping us to keep it Free!",
            "Like this Game? Give your support by Rating!",
            "We hope you enjoy this game! Please support us by Rating!"
        };
    }

    public void Init ( UIToolkit fontsToolkit, UIToolkit sprites ) {
        Debug.Log ( fontsToolkit );


        UIText futura25 = new UIText ( fontsToolkit, "futura-25", "futura-25.png" );

        // Wraps at 88% of the screen width, which leaves textpadding split between both sides.
        futura25.lineWrapWidth = Screen.width * ( 1.0f - textpadding ) / UI.scaleFactor;
        futura25.wrapMode = UITextLineWrapMode.MinimumLength;

        text = futura25.addTextInstance (RandomRateText (), 0, 0, 1f, 0, Color.white);
        // Centres the text at half the screen height, with its left edge at half of textpadding.
        text.positionFromTopLeft ( texty, textpadding / 2.0f, UIyAnchor.Center, UIxAnchor.Left);
        text.parentUIObject = this;

        rateInfo = sprites.textureInfoForFilename("rate-button.png");

        // The buttons go just under the bottom of the text, but never so low that the rate button
        // leaves the screen. For example, with a height of 640, text 100 tall and scale 1, the
        // text bound gives 370.1, which is used unless the screen cap is smaller.
        float rateY = Mathf.Min ( ( Screen.height * texty + 0.1f + text.height / 2.0f ) / UI.scaleFactor, ( Screen.height - rateInfo.sourceSize.y ) / UI.scaleFactor );

        later = UIZoomButton.create ( sprites, "later-button.png", "later-button.png", 0, 0);
        later.pixelsFromTopLeft ( (int)rateY, (int)( Screen.width * textpadding / UI.scaleFactor ), UIyAnchor.Top, UIxAnchor.Left );
        later.onTouchUpInside += a => {
            onDialogDone(false);
            Analytics.instance.OnRateDialogClosed ( false );
        };

        rate = UIZoomButton.create ( sprites, "rate-button.png", "rate-button.png", 0, 0);
        // The rate button's right edge sits at 94% of the screen width, mirroring the left inset
        // of the later button.
        rate.pixelsFromTopLeft ( (int)rateY, (int)( ( Screen.width * ( 1.0f - textpadding ) - rate.width ) / UI.scaleFactor ), UIyAnchor.Top, UIxAnchor.Left );

        rate.onTouchUpInside += a => {
            onDialogDone(true);
            if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                GGSupportMenu.instance.showRateApp ( ConfigBase.instance.iosAppId );
            } else {
                GGSupportMenu.instance.showRateApp ( ConfigBase.instance.rateProvider );
            }
            Analytics.instance.OnRateDialogClosed( true );
        };

        // The text is not added as a child, which is why hidden and layoutChildren forward to it
        // themselves.
        addChild (rate, later);
    }

    public string RandomRateText() {
        // Integer Random.Range excludes its upper bound, so any entry can be picked.
        return rateTexts [ Random.Range(0, rateTexts.Length) % rateTexts.Length ];
    }

    public void SetText (string newText) {
        text.text = newText;
        var rateY = Mathf.Min ( ( Screen.height * texty + 0.1f + text.height / 2.0f ) / UI.scaleFactor, ( Screen.height - rateInfo.sourceSize.y ) / UI.scaleFactor );
        later.pixelsFromTopLeft ( (int)rateY, (int)( Screen.width * textpadding / UI.scaleFactor ), UIyAnchor.Top, UIxAnchor.Left );
        rate.pixelsFromTopLeft ( (int)rateY, (int)( ( Screen.width * ( 1.0f - textpadding ) - rate.width ) / UI.scaleFactor ), UIyAnchor.Top, UIxAnchor.Left );
    }

    protected override void layoutChildren()
    {
        text.refreshPosition ();
        base.layoutChildren();
    }

}
