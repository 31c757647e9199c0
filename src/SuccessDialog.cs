/*
 * Builds a centred result dialog with a stars banner on its top edge, a wrapped main message, a
 * half-transparent progress background with a fill bar over it, and score and coin lines stacked
 * beneath. Each element is centred horizontally on the dialog from its own width, so the setters
 * re-place their text after changing it. Init must run first, since the setters use the sprites
 * and text it creates. The single futura19 font object is shared, so its wrap settings are set
 * again before text that needs them.
 */
using UnityEngine;

public class SuccessDialog : LayerBase
{
    public UIProgressBar progress;
    public UITextInstance mainText;
    public UITextInstance score;

    UISprite progressBck;
    UISprite dialog;
    UISprite stars;
    UIText futura19;
    int z;
    UITextInstance coins;


    public SuccessDialog() : base()
    {

    }
    public void Init( UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts )
    {

        float padding = 10;
        beginUpdates();
        // The dialog gets a depth 4 apart from the pieces laid on it.
        dialog = sprites.addSprite( "dialog.png", 0, 0, z + 4 );
        dialog.positionCenter();
        addChild(dialog);

        stars = sprites.addSprite( "dialog-stars.png", 0, 0, z );
        // localPosition.y is negative below the top, so negating it gives the dialog's top in
        // pixels, and the stars sit on that edge.
        stars.pixelsFromTopLeft( (int)( -dialog.localPosition.y / UI.scaleFactor ), (int)( ( dialog.localPosition.x + ( dialog.width - stars.width )*0.5f )/ UI.scaleFactor ) );
        addChild ( stars );

        futura19 = new UIText (fonts, "futura-19", "futura-19.png");

        futura19.lineWrapWidth = dialog.width * 0.9f / UI.scaleFactor;
        futura19.wrapMode = UITextLineWrapMode.MinimumLength;
        Color textColor =  new Color ( 0.262745098f, 0.2745098f, 0.21176471f );

        mainText = futura19.addTextInstance( "League Completed! Ranking: 10 Place", 0, 0, 1.0f, z, textColor );
        mainText.pixelsFromTopLeft( (int)( ( -stars.localPosition.y + stars.height)/ UI.scaleFactor),  (int)( ( dialog.localPosition.x + ( dialog.width - mainText.width )*0.5f )/ UI.scaleFactor ) );
        addChild (mainText);

        // p0 lies 115 points plus padding below the dialog top, in pixels. For example, a top of
        // 100 with UI.scaleFactor 2 gives 350 pixels.
        float p0 = ( -dialog.localPosition.y + 115 * UI.scaleFactor ) + padding * UI.scaleFactor;
        progressBck = sprites2.addSprite( "progress-back.png", 0, 0, z );
        progressBck.pixelsFromTopLeft( (int)( p0 / UI.scaleFactor), (int)( ( dialog.localPosition.x + ( dialog.width - progressBck.width )*0.5f )/ UI.scaleFactor ) );
        Color color = Color.white;
        color.a = 0.5f;
        progressBck.color = color;
        addChild ( progressBck );

        // The fill starts one pixel inside the background on both axes.
        progress = UIProgressBar.create ( sprites2, "progress-fill.png", (int)progressBck.localPosition.x + 1, -(int)progressBck.localPosition.y + 1, false, z );
        progress.resizeTextureOnChange = true;
        progress.value = 0.5f;
        addChild ( progress );

        // The score and coin lines are single-line, unlike the main text.
        futura19.wrapMode = UITextLineWrapMode.None;
        score = futura19.addTextInstance("Score: +400", 0, 0, 1.0f, z, textColor );
        score.pixelsFromTopLeft( (int)( ( -progressBck.localPosition.y + progressBck.height)/ UI.scaleFactor + padding), (int)( ( dialog.localPosition.x + ( dialog.width - score.width )*0.5f )/ UI.scaleFactor ) );
        addChild ( score );

        coins = futura19.addTextInstance("Coins: +0", 0, 0, 1.0f, z, textColor );
        coins.pixelsFromTopLeft( (int)( ( -score.localPosition.y + score.height)/ UI.scaleFactor + padding), (int)( ( dialog.localPosition.x + ( dialog.width - coins.width )*0.5f )/ UI.scaleFactor ) );
        addChild ( coins );

        endUpdates();
    }

    public void SetCoins(int coinCount) {
        float padding = 0;
        string coinsString = "Coins: +"+coinCount.ToString();
        coins.text = coinsString;
        // Re-centres with no gap below the score line.
        coins.pixelsFromTopLeft( (int)( ( -score.localPosition.y + score.height)/ UI.scaleFactor + padding), (int)( ( dialog.localPosition.x + ( dialog.width - coins.width )*0.5f )/ UI.scaleFactor ) );
    }

    public void SetMainText(string text) {
        // Restores wrapping on the shared font, which Init and SetScore leave at None.
        futura19.lineWrapWidth = dialog.width * 0.9f / UI.scaleFactor;
        futura19.wrapMode = UITextLineWrapMode.MinimumLength;

        this.mainText.text = text;
        mainText.pixelsFromTopLeft( (int)( ( -stars.localPosition.y + stars.height)/ UI.scaleFactor),  (int)( ( dialog.localPosition.x + ( dialog.width - mainText.width )*0.5f )/ UI.scaleFactor ) );
    }

    public void SetScore(int scoreNum) {
        float padding = 5;
        futura19.wrapMode = UITextLineWrapMode.None;
        score.text = "Score: +" + scoreNum;
        // Re-centred because the new number changes the text width.
        score.pixelsFromTopLeft( (int)( ( -progressBck.localPosition.y + progressBck.height)/ UI.scaleFactor + padding), (int)( ( dialog.localPosition.x + ( dialog.width - score.width )*0.5f )/ UI.scaleFactor ) );
    }
}
