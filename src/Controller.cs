/*
 * Runs the game loop. It saves and restores the reached level in PlayerPrefs, loads each level
 * scene additively over this one, tracks the ball count the cup reports against the level's
 * target, and decides win or loss. Cup calls Win when it reaches a Win trigger and Fall on a
 * Finish trigger, Level sets targetBalls when it loads, and LevelLose calls Fail. The hasWon and
 * restarted flags are shared with these callers so a running countdown can stop early.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Controller : MonoBehaviour
{
	public bool started;

	public GameObject startUI;

	public GameObject gameplayUI;

	public UnityEngine.UI.Text ballTotalUI;

	public UnityEngine.UI.Text ballTargetUI;

	public int playerLevel;

	public GameObject winUI;

	public bool tapToContinue;

	public string activeLevel;

	public int totalBalls;

	public int targetBalls;

	public bool hasWon;

	public UnityEngine.UI.Text countdown;

	public GameObject levelLose;

	public bool iLost;

	public GameObject levelFade;

	public Color badColour;

	public Color[] backColour;

	public SpriteRenderer background;

	public UnityEngine.UI.Text homeLevelUI;

	public UnityEngine.UI.Text gameplayLevelUI;

	public bool restarted;

	public Controller()
	{
		playerLevel = 1;
	}

	public virtual void Awake()
	{
		// On first run this writes level 1 and a marker key, so later runs read the saved level.
		if (!PlayerPrefs.HasKey("previoussave"))
		{
			print("No save found - creating defaults");
			PlayerPrefs.SetInt("playerLevel", 1);
			PlayerPrefs.SetString("previoussave", "Save Exists");
			PlayerPrefs.Save();
		}
		playerLevel = PlayerPrefs.GetInt("playerLevel");
		homeLevelUI.text = RuntimeServices.op_Addition("Level ", playerLevel.ToString());
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// A tap after a win loads the next level. Otherwise, the first tap while not started loads
		// the saved level.
		if (Input.GetMouseButtonDown(0) && tapToContinue)
		{
			tapToContinue = false;
			iLost = false;
			StartCoroutine(LoadLevel());
		}
		else if (Input.GetMouseButtonDown(0) && !started)
		{
			iLost = false;
			started = true;
			StartCoroutine(LoadLevel());
		}
		// LoadLevel sets totalBalls to 100, so this colouring is skipped until the cup reports a
		// real count. Below target the count turns badColour unless the win screen is up, and it
		// turns back to white once the target is met.
		if (totalBalls < 99)
		{
			if (ballTotalUI.color != badColour && totalBalls < targetBalls && !winUI.active)
				ballTotalUI.color = badColour;
			else if (ballTotalUI.color == badColour && totalBalls >= targetBalls)
				ballTotalUI.color = Color.white;
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
	}

	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
	}

	public virtual void Restart()
	{
		// Setting restarted makes any running Win countdown exit; LoadLevel clears it 0.1 s after
		// loading.
		restarted = true;
		countdown.text = string.Empty;
		Vector3 position = Camera.main.transform.position;
		// 1.5 is the same floor Cam uses while tracking.
		position.y = 1.5f;
		Camera.main.transform.position = position;
		StartCoroutine(LoadLevel());
	}

	public virtual System.Collections.IEnumerator LoadLevel()
	{
		countdown.text = string.Empty;
		print(countdown.text);
		// Levels past 33 fold back by tens, so 35 becomes 25 and 47 becomes 27; levels 1 to 33 are
		// used as they are.
		int controlledLevel = playerLevel;
		if (controlledLevel > 33)
			while (controlledLevel > 33)
				controlledLevel -= 10;
		// Indexed by the folded level, so backColour needs an entry for each level scene.
		background.color = backColour[controlledLevel];
		totalBalls = 100;
		ballTotalUI.color = Color.white;
		// On a reload the old scene is unloaded and the cup and balls, found by tag, are
		// destroyed. Camera tracking is switched off before the cup goes.
		if (activeLevel != string.Empty)
		{
			ballTotalUI.text = string.Empty;
			ballTargetUI.text = string.Empty;
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(activeLevel);
			GameObject cup = GameObject.FindGameObjectWithTag("Cup");
			GameObject balls = GameObject.FindGameObjectWithTag("Balls");
			((Cam)Camera.main.gameObject.GetComponent(typeof(Cam))).cup = cup;
			((Cam)Camera.main.gameObject.GetComponent(typeof(Cam))).tracking = false;
			Destroy(balls.gameObject);
			Destroy(cup.gameObject);
			winUI.active = false;
			countdown.text = string.Empty;
		}
		hasWon = false;
		// activeLevel keeps the folded scene name so the next call can unload it.
		activeLevel = RuntimeServices.op_Addition("Level", controlledLevel);
		UnityEngine.SceneManagement.SceneManager.LoadScene(RuntimeServices.op_Addition("Level", controlledLevel), UnityEngine.SceneManagement.LoadSceneMode.Additive);
		startUI.active = false;
		gameplayUI.active = true;
		gameplayLevelUI.text = RuntimeServices.op_Addition("Level ", playerLevel.ToString());
		// restarted stays set for 0.1 s, so a Win coroutine that is still looping sees it and
		// exits.
		yield return new WaitForSeconds(0.100f);
		restarted = false;
	}

	public virtual System.Collections.IEnumerator Win()
	{
		// If the target is already met on reaching the win zone, the level advances at once. The
		// win screen then shows for 2 s before a tap is accepted.
		if (totalBalls >= targetBalls)
		{
			yield return new WaitForSeconds(0.100f);
			playerLevel++;
			PlayerPrefs.SetInt("playerLevel", playerLevel);
			PlayerPrefs.Save();
			hasWon = true;
			winUI.active = true;
			yield return new WaitForSeconds(2f);
			tapToContinue = true;
			yield break;
		}
		hasWon = false;
		// Otherwise a 3 s countdown runs: blank for the first 0.2 s, then 3, 2 and 1 for about a
		// second each. Every loop stops early once hasWon or restarted is set.
		float countDown = 3f;
		while (!(countDown <= 2.800f) && (!hasWon && !restarted))
		{
			countDown -= Time.deltaTime;
			yield return null;
		}
		countdown.text = string.Empty;
		while (!(countDown <= 2) && (!hasWon && !restarted))
		{
			countdown.text = "3";
			countDown -= Time.deltaTime;
			yield return null;
		}
		countdown.text = string.Empty;
		while (!(countDown <= 1) && (!hasWon && !restarted))
		{
			countdown.text = "2";
			countDown -= Time.deltaTime;
			yield return null;
		}
		countdown.text = string.Empty;
		while (!(countDown <= 0) && (!hasWon && !restarted))
		{
			countdown.text = "1";
			countDown -= Time.deltaTime;
			yield return null;
		}
		countdown.text = string.Empty;
		// Time ran out without a win. Toggling levelLose off and then on makes it enable again
		// even if it was already active.
		if (!hasWon && !restarted)
		{
			countdown.text = string.Empty;
			levelLose.active = false;
			levelLose.active = true;
		}
		else if (!restarted)
		{
			playerLevel++;
			PlayerPrefs.SetInt("playerLevel", playerLevel);
			PlayerPrefs.Save();
			countdown.text = string.Empty;
			winUI.active = true;
			yield return new WaitForSeconds(2f);
			tapToContinue = true;
		}
	}

	public virtual void Fail()
	{
		// iLost tells Level.PrepareLevel to skip the block raise-and-drop intro on the reload.
		iLost = true;
		StartCoroutine(LoadLevel());
	}

	public virtual void Fall()
	{
		// The same off-then-on toggle makes levelFade enable again on each call.
		levelFade.active = false;
		levelFade.active = true;
	}

	public virtual void Main()
	{
	}
}
