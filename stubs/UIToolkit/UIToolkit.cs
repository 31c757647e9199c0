// Stand-in for UIToolkit's UIToolkit: the MonoBehaviour that owns a set of sprites, buttons and texts
// (in the library, one atlas and its mesh). Nothing is drawn: it keeps their geometry, and once a frame
// (in the first toolkit's Update) runs the tweens on Time.deltaTime and feeds touches and mouse
// clicks to the buttons. listVisible and findVisibleButton are for the host and tests. When a toolkit
// is destroyed (its scene unloads) its sprites and texts go with it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIToolkit : MonoBehaviour
{
	static List<UIToolkit> live = new List<UIToolkit>();
	static int lastFrame = -1;
	static UIButton touchButton, mouseButton;
	internal bool alive;
	internal List<UIObject> objects = new List<UIObject>();

	// Placeholder frame sizes in points; others: flags 80x53, "-button" 120x60, the rest 64x64.
	static readonly Dictionary<string, Vector2> sizes = new Dictionary<string, Vector2>();

	static void size(float width, float height, params string[] filenames)
	{
		foreach (string filename in filenames)
			sizes[filename] = new Vector2(width, height);
	}

	static UIToolkit()
	{
		size(960, 640, "menu-background.png");
		size(560, 360, "dialog.png");
		size(300, 80, "dialog-stars.png");
		size(300, 90, "novice-difficulty.png", "intermediate-difficulty.png", "expert-difficulty.png");
		size(160, 160, "token-bronze-cup.png", "token-silver-cup.png", "token-gold-cup.png");
		size(480, 120, "game-start.png", "you-win.png", "you-lose.png", "change-service.png", "let.png");
		size(480, 60, "select-country-label.png", "select-opponent-label.png");
		size(80, 60, "back-arrow.png");
		size(100, 100, "promo-icon.png");
		size(96, 96, "paddle.png");
		size(32, 160, "panel-center.png");
		size(180, 60, "podium.png");
		size(100, 32, "small-panel.png");
		size(100, 66, "flag-panel.png");
		size(400, 24, "progress-back.png");
		size(398, 22, "progress-fill.png");
		size(60, 40, "vs-string.png");
		size(200, 2, "separator-line.png");
		size(16, 2, "hline.png");
		size(2, 16, "vline.png");
		size(8, 8, "line-arrow.png");
		size(16, 16, "small-star.png");
		size(32, 32, "coin.png", "lock.png", "clock-icon.png", "up-arrow.png", "down-arrow.png", "exclamation-badge.png", "new-badge.png", "ball.png");
	}

	void Awake()
	{
		alive = true;
		live.Add(this);
	}

	void OnDestroy()
	{
		alive = false;
		live.Remove(this);
		objects.Clear();
		if (live.Count == 0)
		{
			UIAnimation.clear();
			touchButton = mouseButton = null;
			lastFrame = -1;
		}
	}

	void Update()
	{
		if (Time.frameCount == lastFrame)
			return;
		lastFrame = Time.frameCount;
		UIAnimation.tick(Time.deltaTime);
		Touch[] touches = Input.touches;
		if (touches.Length > 0)
		{
			foreach (Touch touch in touches)
				touchButton = track(touchButton, touch, touch.phase == TouchPhase.Began, touch.phase == TouchPhase.Ended, touch.position);
		}
		else
		{
			Vector3 mouse = Input.mousePosition;
			mouseButton = track(mouseButton, default(Touch), Input.GetMouseButtonDown(0), !Input.GetMouseButton(0), new Vector2(mouse.x, mouse.y));
		}
	}

	/// <summary>
	/// One pointer: a press picks the topmost visible button under it, the release ends its touch
	/// there. unityPosition counts from the bottom left.
	/// </summary>
	static UIButton track(UIButton button, Touch touch, bool began, bool ended, Vector2 unityPosition)
	{
		Vector2 point = new Vector2(unityPosition.x, Screen.height - unityPosition.y);
		if (began)
		{
			button = topButton(b => b.hitTest(point));
			if (button != null)
				button.onTouchBegan(touch, point);
		}
		else if (button != null && ended)
		{
			button.onTouchEnded(touch, point, button.visible() && button.hitTest(point));
			button = null;
		}
		else if (button != null)
			button.onTouchMoved(touch, point);
		return button;
	}

	/// <summary>
	/// The topmost visible button that matches: the lowest depth, and of equal depths the last added.
	/// </summary>
	static UIButton topButton(Func<UIButton, bool> match)
	{
		UIButton top = null;
		foreach (UIToolkit toolkit in live)
			foreach (UIObject o in toolkit.objects)
			{
				UIButton b = o as UIButton;
				if (b != null && b.visible() && match(b) && (top == null || b.depth < top.depth || (b.depth == top.depth && b.order > top.order)))
					top = b;
			}
		return top;
	}

	internal static UIToolkit firstLive
	{
		get { return live[0]; }
	}

	public UISprite addSprite(string filename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new UISprite(this, filename, xPos, yPos, depth);
	}

	/// <summary>
	/// The frame of a placeholder image, in screen pixels.
	/// </summary>
	public UITextureInfo textureInfoForFilename(string filename)
	{
		Vector2 size;
		if (!sizes.TryGetValue(filename, out size))
			size = filename.EndsWith("-flag.png") ? new Vector2(80, 53) : filename.EndsWith("-button.png") ? new Vector2(120, 60) : new Vector2(64, 64);
		size = new Vector2(size.x * UI.scaleFactor, size.y * UI.scaleFactor);
		UITextureInfo info = new UITextureInfo();
		info.frame = new Rect(0, 0, size.x, size.y);
		info.spriteSourceSize = info.frame;
		info.sourceSize = size;
		return info;
	}

	/// <summary>
	/// Every visible sprite, button and text of the live toolkits, rects from the top left with y going down.
	/// </summary>
	public static List<UIVisible> listVisible()
	{
		List<UIVisible> list = new List<UIVisible>();
		foreach (UIToolkit toolkit in live)
			foreach (UIObject o in toolkit.objects)
				if (o.visible())
				{
					UIVisible v;
					v.kind = o is UIButton ? "button" : o is UISprite ? "sprite" : "text";
					v.name = o is UISprite ? ((UISprite)o).filename : ((UITextInstance)o).text;
					v.rect = o.screenRect();
					list.Add(v);
				}
		return list;
	}

	public static UIButton findVisibleButton(string filename)
	{
		return topButton(b => b.filename == filename);
	}
}
