// Stand-in for the game's Unity scenes (MenuScene, MatchScene, TournamentScene): each builder makes
// the objects and components a scene holds, named as the scripts look them up, with the fields the
// scene would set. The engine stand-in runs a builder on Application.LoadLevel.
using UnityEngine;

public static class Scenes
{
	// Sizes of the match: the table is centred at the origin, so its top is at half its height.
	public static readonly Vector3 TableScale = new Vector3(15.25f, 7.6f, 27.4f);
	public const float PaddleY = 4.8f;
	public static readonly Vector3 CameraPosition = new Vector3(0, 14, -32);

	public static void Register()
	{
		Engine.RegisterScene("MenuScene", BuildMenuScene);
		Engine.RegisterScene("MatchScene", BuildMatchScene);
		Engine.RegisterScene("TournamentScene", BuildTournamentScene);
	}

	/// <summary>
	/// What starting the app does: saves go under saveFolder, and the first scene is the menu.
	/// </summary>
	public static void Start(string saveFolder)
	{
		Application.persistentDataPath = saveFolder;
		Register();
		Engine.LoadLevelNow("MenuScene");
	}

	static GameObject Make(string name, Vector3 position, Vector3 scale)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = position;
		obj.transform.localScale = scale;
		return obj;
	}

	static void MakeToolkits()
	{
		new GameObject("UIToolkit-Sprites").AddComponent<UIToolkit>();
		new GameObject("UIToolkit-Sprites2").AddComponent<UIToolkit>();
		new GameObject("UIToolkit-Fonts").AddComponent<UIToolkit>();
	}

	public static void BuildMenuScene()
	{
		MakeToolkits();
		UIToolkit ads = new GameObject("UIToolkit-Ads").AddComponent<UIToolkit>();
		new GameObject("Menu").AddComponent<Menu>().adToolkit = ads;
		GameObject camera = Make("Main Camera", new Vector3(15, 6, 0), Vector3.one);
		camera.AddComponent<Camera>();
		camera.AddComponent<OrbitCamera>().OrbitCenter = Vector3.zero;
		camera.transform.LookAt(Vector3.zero);
	}

	public static void BuildMatchScene()
	{
		MakeToolkits();
		new GameObject("Match").AddComponent<MatchController>();

		GameObject table = Make("Table", Vector3.zero, TableScale);
		table.AddComponent<BoxCollider>();
		table.AddComponent<Renderer>();
		table.AddComponent<TableController>();

		// The player's end is at negative z; the paddle moves on a plane a little above the table top.
		GameObject paddle = Make("Paddle", new Vector3(0, PaddleY, -TableScale.z * 0.5f - 2), new Vector3(2.5f, 2.5f, 0.5f));
		paddle.AddComponent<Rigidbody>().isKinematic = true;
		paddle.AddComponent<BoxCollider>().isTrigger = true;
		paddle.AddComponent<Renderer>();
		paddle.AddComponent<PlayerPaddleController>();

		// Faces the player: its forward points to -z.
		GameObject aiPaddle = Make("AIPaddle", new Vector3(0, 5.67f, TableScale.z * 0.5f), new Vector3(2.5f, 2.5f, 0.5f));
		aiPaddle.transform.eulerAngles = new Vector3(0, 180, 0);
		aiPaddle.AddComponent<BoxCollider>().isTrigger = true;
		aiPaddle.AddComponent<Renderer>();
		aiPaddle.AddComponent<AIPlayerController>();

		GameObject marker = Make("Marker", Vector3.zero, new Vector3(0.6f, 0.05f, 0.6f));
		marker.AddComponent<Renderer>();

		GameObject ball = Make("Ball", new Vector3(0, TableScale.y * 0.5f + 0.2f, -TableScale.z * 0.25f), new Vector3(0.4f, 0.4f, 0.4f));
		ball.AddComponent<Rigidbody>();
		PhysicMaterial bouncy = new PhysicMaterial();
		bouncy.bounciness = 0.85f;
		ball.AddComponent<SphereCollider>().material = bouncy;
		ball.AddComponent<Renderer>();
		ball.AddComponent<AudioSource>();
		ball.AddComponent<BallController>().marker = marker;

		// Behind and above the player's end, looking down the table.
		GameObject camera = Make("Main Camera", CameraPosition, Vector3.one);
		camera.transform.LookAt(new Vector3(0, TableScale.y * 0.5f, 0));
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>().idlePosition = CameraPosition;
	}

	public static void BuildTournamentScene()
	{
		MakeToolkits();
		new GameObject("Tournament").AddComponent<TournamentMain>();
	}
}
