// Loading a level: level files, Generator, wheels, water, tiles.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void EveryLevelLoadsAndEveryKindOfThingIsPlaced()
	{
		var kinds = new HashSet<string>();
		Play.boot(1);
		// Loads every level from 1 to 40 through addTransition("Game"). Each level must put the
		// player on one of its own wheels.
		for (int n = 1; n <= 40; n++)
		{
			GameController.gameLevel = n;
			Play.gc.addTransition("Game");
			Play.until(() => Transition.GetInstance() == null && Play.player != null);
			Generator g = Play.gen;
			Assert.Contains(g.wheels, w => w.transform == Play.player.transform.parent);
			kinds.UnionWith(g.wheels.Concat(g.activeTiles).Concat(g.extras).Concat(g.obsticals).Select(o => o.name));
		}
		// The names gathered over all 40 levels must include every kind listed here. Extra names
		// are allowed.
		Assert.Subset(kinds, new HashSet<string> { "wheel", "tile", "tileCrumble", "tileMove", "slide", "openBox", "corner", "circle", "box", "axe",
			"axeLarge", "bird", "bomb", "bombSpawner", "cloud", "heart", "crab", "cross", "checkpoint", "bossCameraTrigger", "exit", "waterSwitch",
			"wheelGenerator", "LeftClawPoint", "RightClawPoint" });
	}

	[Fact]
	public void ThingsStandAtTheirCellsAndRideTheirWheels()
	{
		Play.boot(1);
		Generator g = Play.gen;
		// Level 1's wheels must sit at x -1.92, 0 and 1.92 after rounding to 2 places, which is
		// 1.92 apart.
		Assert.Equal(new[] { -1.92f, 0f, 1.92f }, g.wheels.Select(w => (float)System.Math.Round(w.transform.position.x, 2)));
		Assert.Equal(-0.4f, Play.player.transform.position.y, 3);
		Assert.Same(g.wheels[1].transform, Play.find("axe").transform.parent);
		Assert.Null(Play.find("cloud").transform.parent);
		Assert.Contains(Play.find("axe"), g.obsticals);
		Assert.Equal(72, Play.gc.numCols);
		// gridCount must equal 72 columns times 50, which is 3600.
		Assert.Equal(72 * 50, Play.gc.gridCount);
	}

	[Fact]
	public void ALargeAxePlacedTurnedTurnsOnFromThatAngle()
	{
		Play.boot(3);
		GameObject axe = Play.find("axeLarge");
		// The axe is turned to 30 degrees and set up again where it stands. After one frame on the
		// player, its local angle must be between 25 and 30, so it carries on from 30 rather than
		// from 0.
		axe.transform.localRotation = Quaternion.Euler(0, 0, 30);
		axe.GetComponent<AxeLarge>().setUp(axe.transform.position);
		axe.transform.position = Play.player.transform.position;
		Play.run("frames 1");
		Assert.InRange(axe.transform.localEulerAngles.z, 25, 30);
	}

	[Fact]
	public void DraggingTurnsOnlyThePlayersWheelWithItsRiders()
	{
		Play.boot(1);
		Transform wheel = Play.gen.wheels[0].transform, other = Play.gen.wheels[1].transform;
		Vector3 before = Play.player.transform.position;
		Play.run("drag 0.5");
		Vector3 after = Play.player.transform.position;
		Assert.True(Play.gc._removeTutorial);
		// The player's distance to wheel 0's centre is unchanged by the drag, so the player rides
		// the wheel. The wheel reads 300 degrees, 60 short of a full turn, while wheel 1 stays at
		// 0.
		Assert.Equal(Vector3.Distance(before, wheel.position), Vector3.Distance(after, wheel.position), 3);
		Assert.Equal(300, wheel.eulerAngles.z, 1);
		Assert.Equal(0, other.eulerAngles.z, 3);
		Play.gen.wheels[0].GetComponent<WheelControl>().resetRotation();
		// resetRotation must carry the riders back too, returning the player to its starting x.
		Assert.Equal(before.x, Play.player.transform.position.x, 3);
	}

	[Fact]
	public void ALockedWheelDoesNotTurnUntilUnlocked()
	{
		Play.boot(40);
		WheelControl wheel = Play.gen.wheels[3].GetComponent<WheelControl>();
		Play.run("drag 0.5");
		// Wheel 3 of the boss level starts locked, so the drag leaves it at 0. After unlockWheel,
		// the same drag must turn it.
		Assert.Equal(0, wheel.transform.eulerAngles.z, 3);
		wheel.unlockWheel();
		Play.run("drag 0.5");
		Assert.NotEqual(0, wheel.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void TheWaterSwitchDrainsOnceToTheHighestWheelBelowTheWater()
	{
		Play.boot(5);
		// Level 5 starts with its waterline at 0.48.
		Assert.Equal(0.48f, Play.gc.waterline, 3);
		Play.run("touch waterSwitch Player");
		Play.until(() => Play.gc.waterline == 0);
		Assert.Equal(0, Play.gen.water[0].transform.position.y, 3);
		// A second touch must not drain again: after 60 frames the waterline is still 0.
		Play.run("touch waterSwitch Player", "frames 60");
		Assert.Equal(0, Play.gc.waterline);
	}

	[Fact]
	public void ADeathPutsCrumbledAndMovedTilesBack()
	{
		Play.boot(32);
		GameObject crumble = Play.find("tileCrumble"), moved = Play.find("tileMove");
		Vector3 start = moved.transform.position;
		// The crumbling tile is touched and the moving tile is moved to the origin. After the
		// death, both must be back: the crumbled tile active again, the moved one at its start.
		Play.run("touch tileCrumble Player", "move tileMove 0 0", "frames 15");
		Assert.False(crumble.activeSelf);
		Play.gc.playerDied();
		Play.run("frames 1");
		Play.until(() => Play.player != null);
		Assert.True(crumble.activeSelf);
		Assert.Equal(start.x, moved.transform.position.x, 3);
		Assert.Equal(start.y, moved.transform.position.y, 3);
	}
}
