// The Unity player's part: builds a plain stand-in scene, runs frames and turns typed lines into taps and trigger contacts.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
	/// <summary>
	/// Fixed step for every frame a typed line runs; "wait 4" runs 200 of them and "wait 0.04" runs
	/// two.
	/// </summary>
	public const float frame = 0.02f;

	/// <summary>
	/// Usage text, returned unchanged and without running a frame for any line Do does not match.
	/// </summary>
	public const string lines = "lines: tap | tap N (block N) | ball in | ball out | goal | finish | restart | retry | wait S";

	public static Controller controller;

	public static GameObject[] screens;

	/// <summary>
	/// Parented to gameplay, so Status shows it as hidden whenever gameplay or Reset itself is
	/// inactive.
	/// </summary>
	public static GameObject reset;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : PlayerPrefs.file);
		Console.WriteLine(Status());
		for (string line; (line = Console.ReadLine()) != null;)
			Console.WriteLine(Do(line));
	}

	// The main scene, then its first frame.
	public static void Start(string save)
	{
		// Both lists are static, so clearing them lets Start run again, as the tests do, without
		// objects or coroutines from an earlier scene still being updated.
		Engine.objects.Clear();
		Engine.coroutines.Clear();
		PlayerPrefs.Open(save);
		Application.isPlaying = true;
		// LoadScene calls this builder, and objects made during the call record that scene name,
		// so UnloadSceneAsync can later destroy them.
		SceneManager.build = BuildLevel;
		var cam = Make<Cam>("Camera", null, "MainCamera");
		cam.gameObject.AddComponent<Camera>();
		cam.lerpInfluence = 5;
		cam.transform.position = new Vector3(0, 1.5f, -10);
		controller = Make<Controller>("Controller", null, "Controller");
		var home = new GameObject("home");
		var gameplay = new GameObject("gameplay") { active = false };
		var lose = new GameObject("lose") { active = false };
		lose.AddComponent<LevelLose>().controller = controller.gameObject;
		screens = new[] { home, gameplay, new GameObject("win") { active = false }, lose, new GameObject("fade") { active = false } };
		controller.startUI = home;
		controller.gameplayUI = gameplay;
		controller.winUI = screens[2];
		controller.levelLose = lose;
		controller.levelFade = screens[4];
		controller.homeLevelUI = Make<Text>("homeLevel", home);
		controller.gameplayLevelUI = Make<Text>("gameplayLevel", gameplay);
		controller.ballTotalUI = Make<Text>("ballTotal", gameplay, "BallUI");
		controller.ballTargetUI = Make<Text>("ballTarget", gameplay, "TargetUI");
		controller.countdown = Make<Text>("countdown", gameplay);
		reset = new GameObject("Reset");
		reset.transform.SetParent(gameplay.transform);
		controller.badColour = new Color(1, 0, 0);
		controller.background = Make<SpriteRenderer>("background");
		// Index 0 is unused: the level scenes are Level1 to Level33.
		controller.backColour = Enumerable.Range(0, 34).Select(i => new Color(i / 33f, 0.5f, 1 - i / 33f)).ToArray();
		// One frame runs Awake and Start on the camera and controller, so the first Status already
		// shows their effect.
		Engine.Frame(frame);
	}

	// One plain layout for every "LevelN": three blocks (the first stationary), cup and balls, goal and finish.
	static void BuildLevel(string scene)
	{
		var level = Make<Level>(scene);
		level.target = 2;
		level.cupPlacement = new GameObject("cupPlacement");
		level.cupPlacement.transform.position = new Vector3(0, 6, 0);
		level.blockParent = new GameObject("blocks");
		var effect = Make<KillMe>("effect");
		effect.waitTime = 0.5f;
		effect.transform.position = new Vector3(0, 0, -1);
		// Taken out of the live list, the effect is only a template: it gets no frames, Find
		// misses it, and only copies made from it count in Status.
		Engine.Prefab(effect.gameObject);
		for (int i = 1; i <= 3; i++)
		{
			var block = Make<Block>("Block" + i, level.blockParent);
			block.vfx = effect.gameObject;
			block.stationary = i == 1;
			block.gameObject.AddComponent<Rigidbody>();
			block.gameObject.AddComponent<Collider>();
			block.gameObject.AddComponent<SnapToGrid>();
			block.transform.position = new Vector3(i - 2, 3, 0);
		}
		level.cup = Make<Cup>("cup", null, "Cup").gameObject;
		level.cup.AddComponent<Collider>();
		// Only the holder leaves the live list here; the balls made under it afterwards stay in
		// Engine.objects and, with an active parent, count as live for frames and tag searches.
		level.balls = Engine.Prefab(new GameObject("balls") { tag = "Balls" });
		for (int i = 0; i < 3; i++)
		{
			var ball = Make<WakeUp>("ball", level.balls, "Ball");
			ball.gameObject.AddComponent<Rigidbody>();
			ball.gameObject.AddComponent<Collider>();
		}
		// Taken out after its Collider is added, so each instantiated cup carries a copy of it;
		// until one is made no live object has the Cup tag.
		Engine.Prefab(level.cup);
		Make<Collider>("goal", null, "Win").transform.position = new Vector3(0, -10, 0);
		Make<Collider>("finish", null, "Finish").transform.position = new Vector3(0, -20, 0);
	}

	static T Make<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component, new()
	{
		var obj = new GameObject(name) { tag = tag };
		obj.transform.SetParent(parent?.transform);
		return obj.AddComponent<T>();
	}

	// One typed line: the event, then a frame.
	public static string Do(string line)
	{
		// The appended space makes Split return at least two words, so words[1] is "" for one-word
		// lines: "goal" gives ("goal", ""), "tap 3" gives ("tap", "3"), and "goal now" matches no
		// case.
		var words = (line.Trim() + " ").Split(' ');
		switch ((words[0], words[1]))
		{
			case ("tap", var block):
				// A bare tap presses with no object under it; an unknown block number also finds
				// null, so that tap hits nothing.
				Engine.Frame(frame, true, block == "" ? null : GameObject.Find("Block" + block));
				return Status();
			case ("ball", "in"):
				Touch("Ball", true);
				break;
			case ("ball", "out"):
				Touch("Ball", false);
				break;
			case ("goal", ""):
				Touch("Win", true);
				break;
			case ("finish", ""):
				Touch("Finish", true);
				break;
			case ("restart", ""):
				controller.Restart();
				break;
			case ("retry", ""):
				((LevelLose)controller.levelLose.GetComponent(typeof(LevelLose))).Reset();
				break;
			// Invariant culture, so "0.5" parses the same under any system locale; a wait without
			// a number falls through to the usage text.
			case ("wait", var text) when float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				// Stops once no more than half a frame remains, rounding to the nearest frame
				// count: "wait 0.06" runs three frames, "wait 0.01" runs none.
				for (; seconds > frame / 2; seconds -= frame)
					Engine.Frame(frame);
				return Status();
			default:
				return lines;
		}
		Engine.Frame(frame);
		return Status();
	}

	// A trigger contact between the cup and the first live object with the tag.
	static void Touch(string tag, bool enter)
	{
		// Touching before the cup is spawned, or with no live object of the tag, does nothing,
		// though Do still runs its frame.
		var cup = (Cup)GameObject.FindGameObjectWithTag("Cup")?.GetComponent(typeof(Cup));
		var other = (Collider)GameObject.FindGameObjectWithTag(tag)?.GetComponent(typeof(Collider));
		if (cup == null || other == null)
			return;
		if (enter)
			cup.OnTriggerEnter(other);
		else
			cup.OnTriggerExit(other);
	}

	// What a player would see.
	public static string Status()
	{
		var c = controller;
		var cam = (Cam)Camera.main.GetComponent(typeof(Cam));
		// Active screens come first, by name; " bad" is added when the ball count's colour equals
		// the controller's bad colour, and the camera height has two decimals, as in "camera
		// 6.50".
		return string.Join(" | ", string.Join(" ", screens.Where(s => s.active).Select(s => s.name)),
			"home " + c.homeLevelUI.text + ", playing " + c.gameplayLevelUI.text,
			"balls " + c.ballTotalUI.text + "/" + c.ballTargetUI.text + (c.ballTotalUI.color == c.badColour ? " bad" : ""),
			"countdown " + c.countdown.text,
			"camera " + cam.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture) + (cam.tracking ? " tracking" : ""),
			"blocks " + Engine.objects.Count(o => o.GetComponent(typeof(Block)) != null) + ", effects " + Engine.objects.Count(o => o.GetComponent(typeof(KillMe)) != null),
			"restart " + (reset.activeInHierarchy ? "shown" : "hidden"),
			"saved " + PlayerPrefs.GetInt("playerLevel"));
	}
}
