/*
 * Builds a modal dialog from a background sprite, a wrapped text instance and three buttons, then
 * shows either yes and cancel or just ok depending on the style. Init must run before SetStyle,
 * SetText or unhiding, because those use the objects Init creates. Yes reports true and cancel
 * reports false through onDialogDone; ok reports false, or hides the layer itself when no handler
 * is attached. Unhiding reapplies dialogStyle so the visible buttons match the stored style.
 */
using UnityEngine;

public class DialogLayer : LayerBase {
	public delegate void DialogDoneDelegate (bool success);
	public event DialogDoneDelegate onDialogDone;
	
	public enum Style {
		YesNo, Ok
	}
	
	public Style dialogStyle;
	public int data { get; set; }
	
	float textpadding = 0.4f;
	float texty = 0.43f;
	int z = -1;
	
	UIButton yes, ok, cancel;
	UISprite dialog;

	UITextInstance text;

	public override bool hidden {
		get {
			return base.hidden;
		}
		set {
			// The base is unhidden first and the style applied after, so the per-button visibility
			// set by SetStyle is what remains.
			base.hidden = value;
			if(value == false)
				SetStyle(dialogStyle);
		}
	}

	public void Init (UIToolkit fontsToolkit, UIToolkit sprites, UIText font, Style dialogStyle) {
		dialog = sprites.addSprite("dialog.png", 0, 0, z);
		dialog.positionCenter();
		
		this.dialogStyle = dialogStyle;
		
		if(font == null)
			font = new UIText(fontsToolkit, "futura-19", "futura-19.png");
		
		float padding = 15;
		
		// The wrap width is 90% of the sprite width in scaled units; for example, a 400 px dialog
		// at scale factor 2 gives 180.
		font.lineWrapWidth = dialog.width*0.9f/UI.scaleFactor;
		font.wrapMode = UITextLineWrapMode.MinimumLength;
		
		Color fontColor = new Color(67/255.0f, 70/255.0f, 53/255.0f);
		
		text = font.addTextInstance(string.Empty, 
		                  0, 0, 1, z-1,
		                  fontColor, 
		                  UITextAlignMode.Left, UITextVerticalAlignMode.Top);
		
		// The text sits 15 units below the dialog's top edge and is inset 5% of the dialog width
		// from its left edge.
		text.pixelsFromTopLeft((int) ((-dialog.localPosition.y/UI.scaleFactor)+padding), 
		                         (int) ((dialog.localPosition.x+0.05f*dialog.width)/UI.scaleFactor));
		
		addChild(text);
		
		cancel = UIZoomButton.create(sprites, "cancel-button.png", "cancel-button.png", 0, 0, z);
		cancel.pixelsFromCenter(60, -75);
		cancel.onTouchUpInside += (a) => {
			onDialogDone(false);
		};
		
		yes = UIZoomButton.create(sprites, "ok-button.png", "ok-button.png", 0, 0, z);
		yes.pixelsFromCenter(60, 50);
		yes.onTouchUpInside += (a) => {
			onDialogDone(true);
		};
		
		ok = UIZoomButton.create(sprites, "ok-button.png", "ok-button.png", 0, 0, z);
		// Bottom-centres ok inside the dialog, 15 units above its lower edge; a 400 px dialog with
		// a 100 px button gives a 150 px left inset.
		ok.pixelsFromTopLeft((int) ((-dialog.localPosition.y+dialog.height-ok.height)/UI.scaleFactor - padding), 
		                       (int) ((((dialog.localPosition.x+(dialog.width-ok.width)*0.5f)))/UI.scaleFactor));
		ok.onTouchUpInside += (a) => {
			if(onDialogDone != null)
				onDialogDone(false);
			else
				hidden = true;
		};
		// Ok starts hidden, so the dialog shows yes and cancel until SetStyle is called.
		ok.hidden = true;
		
		addChild(dialog, yes, cancel, ok);
	}

	public void SetStyle (Style style) {
		dialogStyle = style;
		yes.hidden = (style == Style.Ok);
		cancel.hidden = (style == Style.Ok);
		ok.hidden = (style == Style.YesNo);
	}

	public void SetText (string newText) {
		text.text = newText;
	}
	
	public void ShowOkWithText(string text) {
		SetText(text);
		// Unhiding applies the previously stored style first; SetStyle then switches to Ok and
		// stores it for later unhides.
		hidden = false;
		SetStyle(Style.Ok);
	}
	
	public void ShowYesNoWithText(string text) {
		SetText(text);
		hidden = false;
		SetStyle(Style.YesNo);
	}
}
