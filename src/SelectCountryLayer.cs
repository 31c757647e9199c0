/*
 * Builds a grid of flag buttons, one per GameConstants flag filename and five per row, scaled to
 * fit below a header sprite, plus a back arrow at the bottom left. Tapping a flag raises
 * onCountrySelected with that flag's index in the list, and the arrow raises onBack. All children
 * are added between beginUpdates and endUpdates.
 */
using UnityEngine;

public class SelectCountryLayer : LayerBase
{
    protected string[] flagSpriteFilenames;

    public event LayerBase.OnClickAction onBack;
    public event LayerBase.OnClickActionWithTag onCountrySelected;
    public SelectCountryLayer() : base()
    {

    }
    public void Init( UIToolkit toolkit, UIToolkit sprites2, UIToolkit messageToolkit, string messageFilename )
    {
        flagSpriteFilenames = GameConstants.Instance.FlagsFilenames;
        beginUpdates();

        // The top 217/640 of the screen height is kept for the header, and the grid fills the
        // rest.
        float topY = (Screen.height*(217.0f/640.0f));

        UITextureInfo backArrowInfo = sprites2.textureInfoForFilename( "back-arrow.png" );
        // The first flag's frame sets the cell size for every flag.
        UITextureInfo buttonInfo = toolkit.textureInfoForFilename( flagSpriteFilenames[0] );
        float scaleFactor = 1.0f / UI.scaleFactor;
        float buttonWidth = buttonInfo.frame.width;
        float buttonHeight = buttonInfo.frame.height;
        Debug.Log ( buttonWidth );
        int columns = 5;
        // Rounded up, so a last partial row counts in the height fit and the centring.
        int rows = (flagSpriteFilenames.Length + columns - 1) / columns;
        int row = 0;
        int column = 0;
        int count = 0;
        Debug.Log ( Screen.width );
        float padding = buttonWidth * (0.1f);
        float whidthForColumns = (Screen.width - (columns+1) * padding) / columns;
        float heightForRows = (Screen.height - topY - backArrowInfo.sourceSize.y*0.25f - (rows+1)*padding) / rows;
        // The scale never exceeds 1 and is the smaller of the column-width fit and the row-height
        // fit. Padding and button sizes shrink with it.
        float scale = Mathf.Min ( 1.0f, whidthForColumns / buttonWidth );
        scale = Mathf.Min ( scale, heightForRows / buttonHeight );
        padding *= scale;
        buttonWidth *= scale;
        buttonHeight *= scale;
        float width = buttonWidth * columns + padding * (columns + 1);
        float offsetX = (this.width - width) / 2.0f + padding;
        // Centres the rows vertically in the space below topY.
        float offsetY = topY + (Screen.height - topY - rows * ( buttonHeight + padding ))*0.5f;
        float x = offsetX;
        float y = offsetY;

        foreach ( string filename in flagSpriteFilenames ) {
            UIButton flagButton = UIButton.create ( toolkit, filename, filename, 0, 0);
            // Each button gets its own copy, so each handler reports its own index rather than the
            // loop's final count.
            int buttonTag = count;
            flagButton.onTouchUpInside += button => {
                this.onCountrySelected (buttonTag);
            };

            flagButton.localScale = new Vector3 ( scale, scale, flagButton.localScale.z );
            flagButton.pixelsFromTopLeft ( (int)( y * scaleFactor), (int)( x * scaleFactor), UIyAnchor.Top, UIxAnchor.Left );

            count++;
            // Works out where the next button goes. For example, a count of 7 gives row 1 and
            // column 2.
            row = count / columns;
            column = count % columns;

            x = offsetX + column * ( buttonWidth + padding );
            y = offsetY + row * ( buttonHeight + padding );

            addChild ( flagButton );
        }

        UISprite top = messageToolkit.addSprite ( messageFilename, 0, 0 );
        top.pixelsFromTopLeft ( (int)( topY / UI.scaleFactor), (int)padding, UIyAnchor.Top, UIxAnchor.Left );
        addChild ( top );

        // Placed padding pixels in from the left and bottom edges.
        UIButton backArrow = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", (int)padding, (int)(Screen.height - padding - backArrowInfo.sourceSize.y ));
        backArrow.onTouchUpInside += a => {
            Debug.Log ( "On back" );
            this.onBack();
        };
        addChild ( backArrow );

        endUpdates();
    }

}
