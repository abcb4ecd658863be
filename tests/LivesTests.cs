// Lives, death, game over, continue, hearts, checkpoint, pause, tutorial and debug mode.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts with Play.boot, which resets the static game state, so every test runs on a
/// fresh game even though they share one process.
/// </summary>
public class LivesTests
{
	[Fact]
	public void AnAxeKillsAndTheThirdDeathEndsTheGame()
	{
		Play.boot(1);
		// After the axe touch, one frame is enough for the heart count and the
		// GirlDeathControl.exists flag to change, as the next two assertions check.
		Play.run("touch axe Player", "frames 1");
		Assert.Equal(2, Play.gc.numFullHearts);
		Assert.True(GirlDeathControl.exists);
		// Eight death triangles are expected, one for each index i from 0 to 7 at angle i*45, so
		// 0, 45, 90 and on up to 315. Angles are rounded before the compare so that float error
		// does not fail it.
		Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 45f), Runner.objects.Where(o => o.name == "deathTriangle").Select(o => (float)System.Math.Round(o.transform.eulerAngles.z)));
		// The player is null while the death plays, so waiting for a non-null player confirms the
		// respawn and its x position.
		Play.until(() => Play.player != null);
		Assert.Equal(-1.92f, Play.player.transform.position.x, 3);
		// Two more deaths make three in all, which empties all three heart sprites and puts the
		// controller in GAME_OVER.
		Play.die();
		Play.die();
		Assert.Equal(Play.gc.GAME_OVER, Play.gc.state);
		Assert.Equal(new[] { "heartUI_empty", "heartUI_empty", "heartUI_empty" }, Runner.objects.Where(o => o.name == "heartUI(Clone)").Select(o => o.GetComponent<SpriteRenderer>().sprite.name));
		// Level 1 falls in the lowest bucket, the same table that
		// GameOverIsTrackedInTheBucketOfItsLevel checks.
		Assert.Equal("screen Game Over <= Level 10", GameServices.tracked.Last());
		Assert.Contains("[ads] end of game", Play.log.ToString());
		// Sixty frames let the game over screen appear. This run reaches no checkpoint, and
		// neither the video button nor cont_no is present.
		Play.run("frames 60");
		// Assert.True with == is used because Unity's overloaded == reports destroyed objects as
		// null, and Assert.Null would not see that.
		Assert.True(Play.player == null);
		Assert.NotNull(Play.find("gameOver(Clone)"));
		Assert.Null(Play.find("BtnWatchVideo"));
		Assert.Null(Play.find("cont_no"));
		Play.run("click BtnReplay");
		// A replay is complete only once the player is back and the scene transition has ended. At
		// that point the hearts are full again.
		Play.until(() => Play.player != null && Transition.GetInstance() == null);
		Assert.Equal(3, Play.gc.numFullHearts);
		Assert.Equal(Play.gc.IN_GAME, Play.gc.state);
	}

	[Fact]
	public void DyingBetweenWheelsOrAsSheAppearsCountsHerWheel()
	{
		Play.boot(1);
		// Moving the player and letting two frames pass puts her at the spot where her death is
		// parented to the first wheel.
		Play.run("move Player -0.96 -0.56", "frames 2", "touch axe Player", "frames 1");
		Assert.Equal(2, Play.gc.numFullHearts);
		Assert.Same(Play.gen.wheels[0].transform, Play.find("girlDeath").transform.parent);
		Play.until(() => Play.player != null);
		Assert.Equal(-1.92f, Play.player.transform.position.x, 3);
		// Reloading the Game scene and waiting first for the player to vanish and then to return
		// makes the next death happen just as she appears.
		Play.gc.addTransition("Game");
		Play.until(() => Play.player == null);
		Play.until(() => Play.player != null);
		Play.run("touch axe Player", "frames 1");
		Assert.Same(Play.gen.wheels[0].transform, Play.find("girlDeath").transform.parent);
	}

	[Fact]
	public void GameOverIsTrackedInTheBucketOfItsLevel()
	{
		// Each pair is a level and the bucket its game over must land in. Levels 10 and 11 lie on
		// either side of one boundary, and 30 and 31 on either side of another.
		foreach (var (level, bucket) in new[] { (10, "<= Level 10"), (11, "Level 10 - Level 20"), (30, "Level 20 - Level 30"), (31, ">= Level 30") })
		{
			Play.boot(level);
			int before = GameServices.tracked.Count;
			// gameOver is called twice, but only one screen event may follow the count taken
			// before it, so a repeated call tracks nothing more.
			Play.gc.gameOver();
			Play.gc.gameOver();
			Assert.Equal(new[] { "screen Game Over " + bucket }, GameServices.tracked.Skip(before));
		}
	}

	[Fact]
	public void AVideoAdContinuesFromTheCheckpointWithFullHearts()
	{
		Play.boot(1);
		// The first position leaves checkpointReached false and the second sets it, which places
		// the checkpoint between the two moves.
		Play.run("move Player 0.21 -0.44", "frames 2");
		Assert.False(Play.gc.checkpointReached);
		Play.run("move Player 0.18 -0.44", "frames 2");
		Assert.True(Play.gc.checkpointReached);
		Play.die();
		Play.die();
		Play.die();
		// The log length taken here marks where the continue starts. No heart_collect sound may
		// follow it, so the hearts are refilled directly.
		int before = Play.log.ToString().Length;
		// Twenty frames let the game over screen appear before the video button is clicked.
		Play.run("frames 20", "click BtnWatchVideo");
		Play.until(() => Play.player != null);
		Assert.Equal(3, Play.gc.numFullHearts);
		Assert.DoesNotContain("heart_collect", Play.log.ToString().Substring(before));
		Assert.Null(Play.find("gameOver(Clone)"));
		// After the continue she respawns at the checkpoint, not at the level start x seen in the
		// first test.
		Assert.Equal(0.04f, Play.player.transform.position.x, 3);
		Assert.Equal(-0.44f, Play.player.transform.position.y, 3);
		string log = Play.log.ToString();
		// The last play of the game over sound must come after its last stop.
		Assert.True(log.LastIndexOf("[sound] stop gameover") < log.LastIndexOf("[sound] play gameover"));
	}

	[Fact]
	public void ACollectedHeartComesBackButNeverPastThree()
	{
		Play.boot(7);
		// One death leaves two hearts. Touching the heart brings back the third, and heart_collect
		// plays exactly once.
		Play.die();
		Play.until(() => Play.player != null);
		Play.run("touch heart Player");
		Assert.Equal(3, Play.gc.numFullHearts);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Play.log.ToString(), "heart_collect"));
		// Calling heartCollected while already at three hearts leaves the count at three.
		Play.gc.heartCollected();
		Assert.Equal(3, Play.gc.numFullHearts);
		Play.until(() => Play.find("heart") == null);
	}

	[Fact]
	public void OnTheWebThereAreNoHeartsAndNoGameOver()
	{
		// On the WebGL platform no heart UI is created, and three deaths still leave the state at
		// IN_GAME.
		Play.boot(1, platform: RuntimePlatform.WebGLPlayer);
		Assert.Equal(0, Play.count("heartUI(Clone)"));
		Play.die();
		Play.die();
		Play.die();
		Assert.Equal(Play.gc.IN_GAME, Play.gc.state);
	}

	[Fact]
	public void PauseStopsTimeTheClockAndSoundsUntilContinued()
	{
		Play.boot(1);
		Play.run("frames 60");
		TimerInGame timer = Play.gc.getTimer();
		float t = timer.getTime();
		// Sixty frames give a timer reading that rounds to 2 at zero decimals.
		Assert.Equal(2, t, 0);
		// During the 30 suspended frames the time scale is 0 and the timer does not move.
		Play.run("suspend", "frames 30");
		Assert.True(GameController.isPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(t, timer.getTime());
		Assert.Contains("[sound] stop waves_loop", Play.log.ToString());
		Play.run("click cont");
		Assert.False(GameController.isPaused);
		Assert.Equal(1, Time.timeScale);
		// Continuing restarts the ambience loop as the very last log line, and the timer advances
		// again.
		Assert.EndsWith("[sound] loop waves_loop volume 0.6 pitch 1", Play.log.ToString().Trim());
		Play.run("frames 30");
		Assert.True(timer.getTime() > t);
	}

	[Fact]
	public void ThePauseMenuOpensOnTheCamera()
	{
		Play.boot(1);
		Play.run("suspend");
		Vector3 cam = Camera.main.transform.position;
		Assert.Equal(cam.x, Play.find("pause(Clone)").transform.position.x, 3);
		Assert.Equal(cam.y, Play.find("pause(Clone)").transform.position.y, 3);
	}

	[Fact]
	public void SuspendingOnAndroidDoesNotPause()
	{
		Play.boot(1, platform: RuntimePlatform.Android);
		Play.run("suspend");
		Assert.False(GameController.isPaused);
	}

	[Fact]
	public void HomeFromPauseClearsTheLevelAndEndsOnTheTitle()
	{
		Play.boot(1);
		GameObject wheel = Play.gen.wheels[0];
		Play.run("suspend", "click home");
		// The wheel is captured before going home, so this == null check, using Unity's overload,
		// proves the level objects were destroyed.
		Assert.True(wheel == null);
		Assert.True(Play.player == null);
		Play.until(() => Runner.currentScene == "Title");
		Assert.Equal(Play.gc.TITLE_MENU, Play.gc.state);
		Assert.False(GameController.isPaused);
	}

	[Fact]
	public void TheTutorialStaysUntilTheFirstTurn()
	{
		Play.boot(1);
		// The tutorial is still shown after 300 frames without input. A drag removes it within 30
		// frames.
		Play.run("frames 300");
		Assert.NotNull(Play.find("tutorial(Clone)"));
		Play.run("drag 0.2");
		Play.until(() => Play.find("tutorial(Clone)") == null, 30);
	}

	[Fact]
	public void DebugModeKeepsThePlayerAlive()
	{
		Play.boot();
		Play.scene("Title");
		Play.run("click DebugButton");
		Assert.True(Play.gc.cheatsEnabled);
		Assert.Equal("DebugButton_alt_up", Play.find("DebugButton").GetComponent<SpriteRenderer>().sprite.name);
		// The boot gave no level, so the level is set by hand before the Game transition starts.
		GameController.gameLevel = 1;
		Play.gc.addTransition("Game");
		Play.until(() => Play.player != null);
		// With debug mode on, an axe touch and 60 frames cost no heart and leave the player alive.
		Play.run("touch axe Player", "frames 60");
		Assert.Equal(3, Play.gc.numFullHearts);
		Assert.NotNull(Play.player);
	}
}
