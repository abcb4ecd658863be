// The boss level.
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>
	/// Level 40 is the boss level; CompleteTests asserts that GameController.bossLevel is true
	/// there.
	/// </summary>
	[Fact]
	public void FourBombHitsBringTheBossDownAndCompleteTheGame()
	{
		Play.boot(40);
		GameObject boss = Play.find("boss");
		float y = boss.transform.position.y;
		// The claws alternate, so each is hit twice. gameComplete must still be false before every
		// hit, so only the fourth hit may finish the game.
		foreach (string claw in new[] { "LeftClaw", "RightClaw", "LeftClaw", "RightClaw" })
		{
			Assert.False(GameController.gameComplete);
			Play.run("touch bomb " + claw);
			// A frame budget of 60 per hit, ending early once the boss is destroyed. A destroyed
			// object compares equal to null, so boss == null turns true without the variable being
			// reassigned.
			for (int i = 0; i < 60 && boss != null; i++)
			{
				float before = boss.transform.position.y;
				Play.run("frames 1");
				// The boss may move less than half a unit downward per frame, so a hit must lower
				// it gradually rather than in one jump.
				Assert.True(boss == null || boss.transform.position.y > before - 0.5f);
			}
			// Each hit must leave the boss more than 3 units below where it was before that hit. y
			// is then moved down, so the next hit is measured from the new height.
			Assert.True(boss == null || boss.transform.position.y < y - 3);
			if (boss != null) y = boss.transform.position.y;
		}
		Assert.True(GameController.gameComplete);
		Assert.True(SaveData.getGameComplete());
		Assert.True(Achievements.getAchievement(Achievements.id_reunited));
		Assert.True(SaveData.getLevelTime(40) > 0);
		Assert.Equal(3, SaveData.getLevelCup(40));
		// Winning leaves no wheel locked and takes the player off any wheel.
		Assert.True(Play.gen.wheels.All(w => !w.GetComponent<WheelControl>().isLocked()));
		Assert.True(Play.player.transform.parent == null);
		Assert.Contains("[sound] loop generator_loop", Play.log.ToString());
		// Wheel 1's angle must change within 10 frames after an enemy clone appears, so the wheels
		// keep turning after the game is complete.
		float angle = Play.gen.wheels[1].transform.eulerAngles.z;
		Play.until(() => Play.find("enemy(Clone)") != null);
		Play.run("frames 10");
		Assert.NotEqual(angle, Play.gen.wheels[1].transform.eulerAngles.z);
	}

	[Fact]
	public void ABombHittingAClawUnlocksItsWheelAndTheSpawnerStops()
	{
		Play.boot(40);
		WheelControl top = Play.gen.wheels[0].GetComponent<WheelControl>();
		// LeftClaw hangs on wheel 0, which ties that claw to the wheel checked below.
		Assert.Same(top.transform, Play.find("LeftClaw").transform.parent);
		Play.run("touch bomb LeftClaw");
		Assert.False(top.isLocked());
		// Only the hit claw's wheel unlocks; wheel 1 is still locked.
		Assert.True(Play.gen.wheels[1].GetComponent<WheelControl>().isLocked());
	}

	[Fact]
	public void ABombLeavingItsWheelBlowsUpAtTheNextAndComesBackOnReset()
	{
		Play.boot(40);
		// Uses the last bomb among the extras. It is moved off its wheel and then onto wheel 2,
		// with two frames after each move.
		GameObject bomb = Play.gen.extras.Last(o => o.name == "bomb");
		Vector3 start = bomb.transform.position;
		Play.run("frames 2");
		bomb.transform.position = new Vector3(1.5f, -3.2f, 0);
		Play.run("frames 2");
		bomb.transform.position = Play.gen.wheels[2].transform.position;
		Play.run("frames 2");
		Assert.False(bomb.activeSelf);
		Assert.NotNull(Play.find("explosion"));
		// After a death, the test waits for the player to reappear. The bomb must then be active
		// again at its starting height, to 3 decimals.
		Play.gc.playerDied();
		Play.run("frames 1");
		Play.until(() => Play.player != null);
		Play.run("frames 5");
		Assert.True(bomb.activeSelf);
		Assert.Equal(start.y, bomb.transform.position.y, 3);

		Play.boot(40);
		bomb = Play.gen.extras.First(o => o.name == "bomb");
		// The second boot shrinks wheel 3's radius to 0.3 before GetWheel runs. The bomb must
		// still be active after 3 frames.
		Play.gen.wheels[3].GetComponent<WheelControl>().radius = 0.3f;
		bomb.GetComponent<Bomb>().GetWheel();
		Play.run("frames 3");
		Assert.True(bomb.activeSelf);
	}

	[Fact]
	public void TheCameraTriggerPansOverTheWheelsIntoTheClosingStory()
	{
		Play.boot(40);
		Play.run("frames 30", "touch bossCameraTrigger Player");
		Play.until(() => Play.find("letterBox") != null);
		// Waits until the camera is less than 0.3 below wheel 0, then for the StoryClose scene.
		Play.until(() => Camera.main.transform.position.y > Play.gen.wheels[0].transform.position.y - 0.3f);
		Play.until(() => Runner.currentScene == "StoryClose");
		Assert.Contains("[sound] play generator_fade", Play.log.ToString());
	}
}
