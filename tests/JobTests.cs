// One test for each job in shared/jobs.md, played through the example's scenes and typed lines.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : IDisposable
{
	/// <summary>
	/// A new temporary save per test, deleted in Dispose, so no test sees a level saved by another.
	/// </summary>
	readonly string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

	public JobTests()
	{
		// Every test starts at the home screen with a fresh scene, because Game.Start clears the
		// static engine lists.
		Game.Start(save);
	}

	public void Dispose() => File.Delete(save);

	/// <summary>
	/// ToList makes every line run in order; Last applied straight to a Select over an array may
	/// run only the final line. Only the last line's status is returned.
	/// </summary>
	static string Play(params string[] lines) => lines.Select(Game.Do).ToList().Last();

	// Starts the level and waits out its intro.
	static string Intro() => Play("tap", "wait 4");

	/// <summary>
	/// Find sees only live objects, so a destroyed block gives null.
	/// </summary>
	static GameObject Block(int n) => GameObject.Find("Block" + n);

	static Rigidbody Body(GameObject obj) => (Rigidbody)obj.GetComponent(typeof(Rigidbody));

	/// <summary>
	/// Writes the level to the save file and restarts, so the new start reads it back from disk.
	/// </summary>
	void SaveLevel(int level)
	{
		PlayerPrefs.SetInt("playerLevel", level);
		PlayerPrefs.Save();
		Game.Start(save);
	}

	[Fact]
	public void FirstStartSavesLevelOneAndLaterStartsKeepTheSave()
	{
		// A first start shows only the home screen, no level in play yet, and level 1 already
		// saved.
		Assert.Contains("home Level 1, playing  | balls / | countdown  | camera 1.50 | blocks 0, effects 0 | restart hidden | saved 1", Game.Status());
		SaveLevel(7);
		Assert.Contains("home Level 7", Game.Status());
	}

	[Fact]
	public void TapLoadsTheLevelSceneWithItsColour()
	{
		var status = Play("tap");
		Assert.StartsWith("gameplay | home Level 1, playing Level 1", status);
		Assert.NotNull(GameObject.Find("Level1"));
		Assert.Equal(Game.controller.backColour[1], Game.controller.background.color);
	}

	[Fact]
	public void LevelsPast33FoldBackByTens()
	{
		// Expected scenes: 34 maps to 24 and 45 to 25, each fold taking ten off (45, 35, 25); the
		// background colour follows the scene number, not the level.
		foreach (var (level, scene) in new[] { (33, 33), (34, 24), (45, 25) })
		{
			SaveLevel(level);
			Assert.Contains("playing Level " + level, Play("tap"));
			Assert.NotNull(GameObject.Find("Level" + scene));
			Assert.Equal(Game.controller.backColour[scene], Game.controller.background.color);
		}
	}

	[Fact]
	public void IntroDropsBlocksThenSpawnsTheCupAndTracksIt()
	{
		// Two waited frames after the tap, block 3 is expected 20 units above its built height of
		// 3, and no cup exists yet.
		var status = Play("tap", "wait 0.04");
		Assert.Contains("balls /2", status);
		Assert.Contains("restart hidden", status);
		Assert.Equal(23, Block(3).transform.position.y);
		Assert.Null(GameObject.FindGameObjectWithTag("Cup"));
		Assert.Contains("restart hidden", Play("wait 1.5"));
		Assert.InRange(Camera.main.transform.position.y, 1.6f, 6.4f);
		status = Intro();
		// By the end of the intro the blocks are back at height 3, the restart button shows, and
		// only Block1, the stationary one, is kinematic.
		Assert.Contains("camera 6.50 tracking | blocks 3, effects 0 | restart shown", status);
		Assert.Equal(3, Block(3).transform.position.y);
		Assert.Equal(6, GameObject.FindGameObjectWithTag("Cup").transform.position.y);
		Assert.True(Body(Block(1)).isKinematic);
		Assert.False(Body(Block(2)).isKinematic);
	}

	[Fact]
	public void CameraEasesTowardTheCupButNotBelowOnePointFive()
	{
		Intro();
		var cup = GameObject.FindGameObjectWithTag("Cup").transform;
		// With the cup moved up by hand, five frames later the camera is between its start and the
		// cup's new height.
		cup.position = new Vector3(0, 10, 0);
		Play("wait 0.1");
		Assert.InRange(Camera.main.transform.position.y, 6.6f, 10.4f);
		// With the cup far below, 250 frames let the camera settle at its lower bound of 1.5,
		// checked to three decimals.
		cup.position = new Vector3(0, -20, 0);
		Play("wait 5");
		Assert.Equal(1.5f, Camera.main.transform.position.y, 3);
	}

	[Fact]
	public void TappedBlockShrinksThenLeavesAnEffectInItsPlace()
	{
		Intro();
		var block = Block(3);
		// After the tap frame and three more the block is part way through shrinking with its
		// collider off; three frames later it is gone and one effect stands in its place.
		Play("tap 3", "wait 0.06");
		Assert.False(((Collider)block.GetComponent(typeof(Collider))).enabled);
		Assert.InRange(block.transform.localScale.x, 0.01f, 0.99f);
		Assert.Contains("blocks 2, effects 1", Play("wait 0.06"));
		var effect = GameObject.Find("effect").transform.position;
		// Block3 was built at x 1 and height 3, and the effect is expected half a unit above it at
		// z -1.
		Assert.Equal((1f, 3.5f, -1f), (effect.x, effect.y, effect.z));
	}

	[Fact]
	public void SecondTapOnABlockStartsNothing()
	{
		Intro();
		Play("tap 3", "tap 3");
		// The second tap must add no second scale tween, and still only one block is removed.
		Assert.Single(Block(3).components.OfType<iTween>(), tween => tween.scale);
		Assert.Contains("blocks 2, effects 1", Play("wait 0.2"));
	}

	[Fact]
	public void EffectIsDestroyedAfterItsWaitTime()
	{
		Intro();
		// The effect still exists 25 frames after the tap and is gone 10 frames later.
		Assert.Contains("effects 1", Play("tap 3", "wait 0.5"));
		Assert.Contains("effects 0", Play("wait 0.2"));
	}

	[Fact]
	public void BallCountTurnsBadBelowTargetAndBackAtIt()
	{
		Intro();
		Assert.Contains("balls 1/2 bad", Play("ball in"));
		Assert.Contains("balls 2/2 |", Play("ball in"));
		Assert.Contains("balls 1/2 bad", Play("ball out"));
		Assert.Equal(1, Game.controller.totalBalls);
	}

	[Fact]
	public void CountOnScreenStaysOnceWon()
	{
		Intro();
		// After the win the on-screen count stays at 2/2 while the controller's total keeps
		// following balls in and out.
		Assert.Contains("balls 2/2 |", Play("ball in", "ball in", "goal", "wait 0.2", "ball in", "ball out", "ball out"));
		Assert.Equal(1, Game.controller.totalBalls);
	}

	[Fact]
	public void EnoughBallsAtTheGoalWinAndATapGoesOn()
	{
		Intro();
		Assert.Contains("saved 1", Play("ball in", "ball in", "goal"));
		Assert.StartsWith("gameplay win |", Play("wait 0.1"));
		Assert.Contains("saved 2", Play("tap"));
		Assert.StartsWith("gameplay | home Level 1, playing Level 2", Play("wait 2", "tap"));
	}

	[Fact]
	public void CountdownIsWonByALateBallElseLost()
	{
		Intro();
		// One ball, below the target of 2, at the goal starts a countdown; a second ball during it
		// wins.
		Assert.Contains("countdown 3", Play("ball in", "goal", "wait 0.5"));
		Assert.StartsWith("gameplay win | home Level 1, playing Level 1 | balls 2/2 | countdown  |", Play("ball in", "wait 0.1"));
		// A second start gives a fresh scene for this half while keeping the same save file.
		Game.Start(save);
		Intro();
		Assert.Contains("countdown 1", Play("ball in", "goal", "wait 2.5"));
		var status = Play("wait 0.6");
		Assert.StartsWith("gameplay lose |", status);
		Assert.Contains("saved 2", status);
	}

	[Fact]
	public void RetryReloadsTheLevelWithBlocksInPlace()
	{
		Intro();
		// Retry once the countdown has run out: two frames later the level is back with the camera
		// tracking and the blocks at height 3.
		var status = Play("ball in", "goal", "wait 3.2", "retry", "wait 0.04");
		Assert.Contains("playing Level 1", status);
		Assert.Contains("camera 6.50 tracking", status);
		Assert.Equal(3, Block(3).transform.position.y);
	}

	[Fact]
	public void CupAtTheFinishReplaysTheFadeOnlyBeforeTheGoal()
	{
		Intro();
		// After the goal, reaching the finish leaves the screens as they were; before it, the
		// finish shows the fade screen.
		Assert.StartsWith("gameplay |", Play("ball in", "goal", "finish"));
		Game.Start(save);
		Intro();
		Assert.StartsWith("gameplay fade |", Play("finish"));
	}

	[Fact]
	public void RestartStopsTheCountdownAndReloads()
	{
		Intro();
		var status = Play("ball in", "goal", "wait 0.5", "restart");
		// Restart blanks the countdown and puts the camera back at 1.5 at once; four seconds later
		// the level is playing again and the save is unchanged.
		Assert.Contains("countdown  | camera 1.50 |", status);
		status = Play("wait 4");
		Assert.StartsWith("gameplay | home Level 1, playing Level 1 | balls /2 | countdown  | camera 6.50 tracking", status);
		Assert.Contains("saved 1", status);
	}

	[Fact]
	public void SleepingBodiesAreWokenTheNextFrame()
	{
		Intro();
		var bodies = new[] { Body(Block(2)), Body(GameObject.FindGameObjectWithTag("Ball")) };
		foreach (var body in bodies)
			body.Sleep();
		Play("wait 0.02");
		Assert.All(bodies, body => Assert.False(body.IsSleeping()));
	}

	[Fact]
	public void SnapRoundsXAndYOnlyWhileEditing()
	{
		Intro();
		var block = Block(2).transform;
		block.position = new Vector3(2.6f, 3.4f, 0.7f);
		Play("wait 0.02");
		Assert.Equal(2.6f, block.position.x);
		// With isPlaying false a frame sends only Update, and only to ExecuteInEditMode
		// behaviours; the next test's Game.Start sets it back to true. Snapping turns 2.6 and 3.4
		// into 3 and leaves z at 0.7.
		Application.isPlaying = false;
		Play("wait 0.02");
		Assert.Equal((3f, 3f, 0.7f), (block.position.x, block.position.y, block.position.z));
	}
}
