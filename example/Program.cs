// The start: builds the scenes that Unity's scene files would hold and reads typed commands.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main calls Start, which registers a builder for each of the three scenes in Application.scenes,
/// asks for Title and runs one frame so the pending load builds it. Every console line then goes to
/// Run until input ends or Application.quit is set. Run turns a command into the stub's per-frame
/// input state (GUI.clicked, GUI.slid, Input.axes, Input.held) and advances one frame, which
/// consumes and clears that input. The show command also prints the scene, the GUI lines drawn, the
/// cursor flags and every live transform's position.
/// </summary>
public static class Program {
	public static void Main() {
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>
	/// The new GameObject already holds its Transform as its first component before T is attached,
	/// and it starts at the world origin as a root.
	/// </summary>
	static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	static void Music() => new GameObject("music") { tag = "Music" }.AddComponent<UniqueObject>();

	public static void Start() {
		// A builder runs only inside Application.Frame after a LoadLevel, once the previous
		// scene's roots that are not kept have been removed.
		Application.scenes["Title"] = () => {
			var title = Add<TitleManager>("title");
			title.startText = "Start"; title.quitText = "Quit"; title.rankingText = "Ranking"; title.titleTexture = new Texture();
			Music();
		};
		Application.scenes["Game"] = () => {
			var manager = Add<GameManager>("manager");
			manager.maxTime = 30; manager.readyTime = 3; manager.nextLevel = "Result";
			var turn = Add<Spin>("player");
			turn.input = "Mouse X"; turn.axis = Vector3.up;
			var camera = Add<Camera>("camera");
			// Parenting first keeps the camera's world position. Setting position afterwards puts
			// it one unit above the player in world space, which is also the local offset because
			// the player sits at the origin.
			camera.transform.parent = turn.transform;
			camera.transform.position = Vector3.up;
			var aim = camera.gameObject.AddComponent<Spin>();
			aim.input = "Mouse Y"; aim.axis = new Vector3(-1, 0); aim.limit = true; aim.forward = new Vector3(0, 0, 1); aim.maxAngle = 60; aim.minAngle = -60;
			var controller = camera.gameObject.AddComponent<Controller>();
			controller.shoot = new AnimationClip { name = "shoot", length = 0.5f, events = new[] { new AnimationEvent { functionName = "Shoot", time = 0.1f } } };
			controller.animation.AddClip(controller.shoot, controller.shoot.name);
			// Object.Live skips prefab objects and everything parented under them, so these
			// templates get no messages or physics. Copies made by Instantiate are new objects
			// that are not prefabs.
			controller.shuriken = new GameObject("star") { prefab = true };
			controller.popup = new GameObject("popup") { prefab = true };
			controller.popup.AddComponent<GUIText>();
			controller.popup.AddComponent<TimeLimiter>().living = 1;

			var target = new GameObject("target") { prefab = true };
			var rotation = target.AddComponent<RandomRotaion>();
			rotation.axis = Vector3.up; rotation.minAngle = -30; rotation.maxAngle = 30;
			target.AddComponent<TimeLimiter>().living = 4;
			target.AddComponent<Animation>();
			var board = Add<LinearRotation>("board");
			// The board is built as a root and then parented, which keeps it at world zero. Moving
			// the target afterwards carries the board along, so it ends at (0,1,10) inside the
			// prefab.
			board.target = camera.transform; board.axis = Vector3.up; board.transform.parent = target.transform;
			board.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
			board.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			target.transform.position = new Vector3(0, 1, 10);
			var respawn = Add<RespawnManager>("respawn");
			respawn.respawns = new[] { target }; respawn.interval = 2;
			var panel = Add<Panel>("panel");
			panel.transform.position = new Vector3(0, -2, 10);
			panel.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
			Music();
		};
		Application.scenes["Result"] = () => {
			var result = Add<ResultManager>("result");
			result.maxRank = 10; result.backText = "Back"; result.alertStyle = new GUIStyle { name = "alert" };
			Music();
		};
		// LoadLevel only records the name. This Frame first updates an empty world and then builds
		// Title at its end.
		Application.LoadLevel("Title");
		Application.Frame();
	}

	public static void Run(string line) {
		string[] word = line.Split(' ');
		switch (word[0]) {
		// For n = round(seconds / 0.02), the loop runs n-1 frames and the Frame below adds the
		// last one. For example, wait 1 gives 50 frames, and wait 0 still runs one frame.
		case "wait": for (int i = (int)Math.Round(Number(word[1]) / Time.deltaTime); i > 1; i--) Application.Frame(); break;
		case "click": GUI.clicked = word[1]; break;
		case "slide": GUI.slid = Number(word[1]); break;
		case "mouse": Input.axes["Mouse X"] = Number(word[1]); Input.axes["Mouse Y"] = Number(word[2]); break;
		// A boxed 0 equals the boxed button number that GetMouseButton(0) looks up in the set of
		// objects.
		case "fire": Input.held.Add(0); break;
		case "key": Input.held.Add(Enum.Parse<KeyCode>(word[1])); break;
		case "show": break;
		default: Console.WriteLine("unknown command: " + line); return;
		}
		// Each known command advances exactly one frame here, so input from click, slide, mouse
		// and fire is seen during this frame only.
		Application.Frame();
		if (word[0] != "show") return;
		Console.WriteLine("scene " + Application.loadedLevelName);
		GUI.drawn.ForEach(Console.WriteLine);
		Console.WriteLine("cursor locked " + Screen.lockCursor + ", shown " + Screen.showCursor);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform))) Console.WriteLine(t.gameObject.name + " " + t.position);
	}

	/// <summary>
	/// The invariant culture parses a decimal point the same way on every locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
