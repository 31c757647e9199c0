/*
 * Lays out a vertically centred column of difficulty buttons, plus a back arrow, with all sizes
 * taken from the novice button's texture. Each button passes its inventory item to
 * onDifficultySelect, or to onBuyDifficulty when the config locks that difficulty behind the pro
 * version. Locked buttons also get a translucent panel with a lock icon and a "Pro!" label. The
 * whole layout is built between beginUpdates and endUpdates.
 */
using UnityEngine;

public class DifficultySelectLayer : LayerBase {
	
	#region DifficultySelectLayerEvents
	public event OnClickAction onBack;
	public delegate void OnDifficultyClick(PlayerInventory.Item item);
	public event OnDifficultyClick onDifficultySelect;
	public event OnDifficultyClick onBuyDifficulty;
	#endregion
	
	public class ButtonDesc
	{
		public string filename;
		public PlayerInventory.Item item;
		
		public ButtonDesc(string filename, PlayerInventory.Item item)
		{
			this.filename = filename;
			this.item = item;
		}
	}
	
	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts, UIText futura14)
	{
		ButtonDesc[] buttonFilenames = {
			new ButtonDesc("novice-difficulty.png", PlayerInventory.Item.EasyModeItem),
			new ButtonDesc("intermediate-difficulty.png", PlayerInventory.Item.MediumModeItem),
			new ButtonDesc("expert-difficulty.png", PlayerInventory.Item.HardModeItem)
		};
		
		UITextureInfo backArrow = sprites2.textureInfoForFilename("back-arrow.png");
		
		UITextureInfo sizeInfo = sprites.textureInfoForFilename("novice-difficulty.png");
		
		// The gap is 10% of the button height. With 100 px buttons that gives 10 px, a total
		// height of 330, and a startY of 219 on a 768 px screen.
		float padding = sizeInfo.sourceSize.y * 0.1f;
		float buttonHeight = sizeInfo.sourceSize.y;
		
		float totalHeight = (buttonHeight + padding) * buttonFilenames.Length;
		
		// These are raw screen pixels; they are divided by UI.scaleFactor when each button is
		// placed.
		float startY = (UnityEngine.Screen.height - totalHeight)/2;
		
		float startX = (UnityEngine.Screen.width - sizeInfo.sourceSize.x)/2;
		
		float x = startX;
		float y = startY;
		
		beginUpdates();
		
		foreach(ButtonDesc d in buttonFilenames)
		{
			UIButton diffButton = UIZoomButton.create(sprites, d.filename, d.filename, 0, 0, 4);
			diffButton.pixelsFromTopLeft((int)(y/UI.scaleFactor), (int)(x/UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
			
			// This per-iteration local makes each touch handler capture its own descriptor instead
			// of the shared loop variable.
			ButtonDesc currentItem= d;
			
			bool isEnabled = true;
			// Only a non-easy item is locked, and only when pro is off and allDifficultiesInPro is
			// set, so the easy button is always enabled.
			if(ConfigBase.instance.isProVersionEnabled == false && ConfigBase.instance.allDifficultiesInPro == true 
				&& currentItem.item != PlayerInventory.Item.EasyModeItem)
			{
				isEnabled = false;
			}
			
			// isEnabled is captured when Init runs; later changes to the config do not change
			// which event a button fires.
			diffButton.onTouchUpInside += (a) => {
				if(isEnabled)
					onDifficultySelect(currentItem.item);
				else
					onBuyDifficulty(currentItem.item);
			};
			
			if(!isEnabled)
			{
				UISprite shadow = fonts.addSprite("small-panel.png", 0, 0, 3);
				shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0.25f);
				// Treats the button's local position as its centre, so the panel starts at the
				// button's top-left corner.
				float posy = (-diffButton.localPosition.y-diffButton.height*0.5f);
				shadow.pixelsFromTopLeft((int)(posy/UI.scaleFactor), (int)((diffButton.localPosition.x-diffButton.width*0.5f)/UI.scaleFactor));
				addChild(shadow);
				
				float textPadding =2*UI.scaleFactor;
				UISprite @lock = fonts.addSprite("lock.png", 0, 0, 0);
				// Centres the lock vertically in the panel, 2 scaled units in from its left edge.
				@lock.pixelsFromTopLeft((int) ((-shadow.localPosition.y+(shadow.height-@lock.height)*0.5f)/UI.scaleFactor), (int)((shadow.localPosition.x+textPadding)/UI.scaleFactor));
				addChild(@lock);
				string t = "Pro!";
				
				UITextInstance text = futura14.addTextInstance(t);
				// The label follows the lock, separated by the same 2-unit gap.
				text.pixelsFromTopLeft((int) ((-shadow.localPosition.y+(shadow.height-text.height)*0.5f)/UI.scaleFactor), (int)((@lock.localPosition.x+@lock.width+textPadding)/UI.scaleFactor));
				
				addChild(text);
			}
			
			y+= buttonHeight+padding;
			addChild(diffButton);
		}
		
		// The back arrow sits one padding in from the left and bottom edges, given here in
		// unscaled screen pixels.
		UIButton back = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", (int)padding, (int)(UnityEngine.Screen.height-padding-backArrow.sourceSize.y));
		back.onTouchUpInside += (a) => {
			onBack();
		};
		
		addChild(back);
		
		endUpdates();
	}
}
