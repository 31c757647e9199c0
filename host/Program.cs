// The start: loads MenuScene, then reads commands, one a line, from standard input and runs frames.
// Screen positions in commands count from the top left, as `show` prints them.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Tap(float x, float y)
	{
		// Long enough for a screen's slide (0.25 s) to end, so that the next tap is not dropped.
		Input.Tap(new Vector2(x, Screen.height - y));
		Engine.Run(0.5f);
	}

	public static void Main(string[] args)
	{
		Scenes.Start(args.Length > 0 ? args[0] : "./save");
		Engine.Run(0.1f);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null && Execute(line))
		{
		}
	}

	/// <summary>
	/// Applies one typed command and runs its frames; false for quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
		case "tap":
			UIButton button = words.Length == 2 ? UIToolkit.findVisibleButton(words[1]) : null;
			if (words.Length == 3)
			{
				Tap(Number(words[1]), Number(words[2]));
			}
			else if (button != null)
			{
				Rect rect = button.touchFrame;
				Tap(rect.x + rect.width / 2, rect.y + rect.height / 2);
			}
			else
			{
				Console.WriteLine("no button " + words[words.Length - 1]);
			}
			break;
		case "mouse":
			Input.SetMouse(new Vector3(Number(words[1]), Screen.height - Number(words[2]), 0), true);
			Engine.Frame(1 / 60f);
			break;
		case "release":
			Input.SetMouse(Input.mousePosition, false);
			Engine.Frame(1 / 60f);
			break;
		case "key":
			if (words.Length > 1 && words[1] == "escape")
			{
				Input.PressKey(KeyCode.Escape);
				Engine.Run(0.5f);
			}
			break;
		case "pause":
			Engine.SendApplicationPause(true);
			break;
		case "resume":
			Engine.SendApplicationPause(false);
			Engine.Run(0.1f);
			break;
		case "wait":
			Engine.Run(Number(words[1]));
			break;
		case "show":
			Console.WriteLine("scene: " + Application.loadedLevelName);
			foreach (UIVisible v in UIToolkit.listVisible())
			{
				Console.WriteLine(v.kind + " " + v.name.Replace('\n', ' ') + " " + (int)v.rect.x + " " + (int)v.rect.y + " " + (int)v.rect.width + " " + (int)v.rect.height);
			}
			// What Unity would draw: each enabled renderer through the main camera, then the camera
			// (the tournament scene has none).
			Camera camera = Camera.main;
			if (camera == null)
			{
				break;
			}
			foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>())
			{
				if (r.enabled)
				{
					Vector3 p = camera.WorldToScreenPoint(r.transform.position);
					Console.WriteLine("object " + r.gameObject.name + " " + (int)p.x + " " + (int)(Screen.height - p.y));
				}
			}
			Vector3 c = camera.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera {0:0.##} {1:0.##} {2:0.##}", c.x, c.y, c.z));
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
		return true;
	}
}
