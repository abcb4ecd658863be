// Level complete, transitions and the level complete menu.
using System.Linq;
using UnityEngine;
using Xunit;

public class CompleteTests
{
	/// <summary>
	/// Touches the exit, waits for the levelComplete clone, then runs two more frames before
	/// callers click menu buttons.
	/// </summary>
	static void completeLevel()
	{
		Play.run("touch exit Player");
		Play.until(() => Play.find("levelComplete(Clone)") != null);
		Play.run("frames 2");
	}

	[Fact]
	public void TheExitShowsTheMenuWithTheTimeAndTheCup()
	{
		Play.boot(1);
		Play.run("frames 75", "touch exit Player");
		Assert.Equal(Play.gc.LEVEL_COMPLETE, Play.gc.state);
		Assert.Contains("[sound] play level_complete volume 0.7", Play.log.ToString());
		Play.until(() => Play.find("levelComplete(Clone)") != null);
		Assert.True(Play.player == null);
		// The three NumberFrame clones, in creation order, must show the sprites digit_0, digit_0
		// and digit_3.
		Assert.Equal(new[] { "digit_0", "digit_0", "digit_3" }, Runner.objects.Where(o => o.name == "NumberFrame(Clone)").Select(o => o.GetComponent<SpriteRenderer>().sprite.name));
		Play.until(() => Play.find("cup_gold(Clone)") != null);
		Assert.Equal(2, GameController.levelUnlocked);
	}

	[Fact]
	public void NextLevelThenReplayStartTheRightLevelAfresh()
	{
		Play.boot(1);
		completeLevel();
		Play.run("click BtnNext");
		// A level load counts as finished once a player exists and no Transition instance is left.
		Play.until(() => Play.player != null && Transition.GetInstance() == null);
		Assert.Equal(2, GameController.gameLevel);
		Assert.Equal(4, Play.gen.wheels.Count);
		// The death here has to be undone by replay: afterwards hearts must be back at 3 and the
		// clock below half a second.
		Play.gc.playerDied();
		Play.run("frames 60");
		completeLevel();
		Play.run("click BtnReplay");
		Play.until(() => Play.player != null && Transition.GetInstance() == null);
		Assert.Equal(2, GameController.gameLevel);
		Assert.Equal(3, Play.gc.numFullHearts);
		Assert.True(Play.gc.getCurrentTime() < 0.5f);
	}

	[Fact]
	public void NextAfterTheLastLevelStaysOnIt()
	{
		Play.boot(1);
		// Level 41 is requested, but the load must settle on level 40 and mark it as the boss
		// level.
		GameController.gameLevel = 41;
		Play.gc.addTransition("Game");
		Play.until(() => Play.player != null && Transition.GetInstance() == null);
		Assert.Equal(40, GameController.gameLevel);
		Assert.True(GameController.bossLevel);
	}

	static void gameOverAfterCheckpoint(bool checkpoint)
	{
		Play.until(() => Play.player != null && Transition.GetInstance() == null);
		// With a checkpoint, the player is moved to (0.04, -0.44) and given two frames before the
		// game over.
		if (checkpoint) Play.run("move Player 0.04 -0.44", "frames 2");
		Play.gc.gameOver();
		Play.run("frames 20");
	}

	[Fact]
	public void ShareButtonsShowAfterACheckpointOncePerLevel()
	{
		Play.boot(1);
		gameOverAfterCheckpoint(false);
		// A game over without the checkpoint shows no share buttons.
		Assert.Null(Play.find("BtnFacebook"));
		Play.run("click BtnReplay");
		gameOverAfterCheckpoint(true);
		Play.run("click BtnFacebook");
		Assert.True(GameController.levelShared);
		Assert.StartsWith("share facebook: I'm playing", GameServices.tracked.Last());
		Play.run("click BtnTwitter");
		Assert.StartsWith("share twitter: Level 1 ", GameServices.tracked.Last());
		Play.run("click BtnReplay");
		gameOverAfterCheckpoint(true);
		// Even after sharing, a later game over past the checkpoint still shows BtnTwitter.
		Assert.NotNull(Play.find("BtnTwitter"));
	}

	[Fact]
	public void TheEndOfLevelTwentyUnlocksItsAchievement()
	{
		Play.boot(20);
		completeLevel();
		Assert.True(Achievements.getAchievement(Achievements.id_noturningback));
	}
}
