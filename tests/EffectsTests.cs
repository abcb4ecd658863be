// The camera and the level's effects.
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static Transform cam { get { return Camera.main.transform; } }

	[Fact]
	public void TheCameraFollowsThePlayerAndStopsAtTheLevelsEdges()
	{
		Play.boot(1);
		// After 60 frames the camera sits on the player's position, to 2 decimals.
		Play.run("move Player 0.04 -0.44", "frames 60");
		Assert.Equal(0.04f, cam.position.x, 2);
		Assert.Equal(-0.44f, cam.position.y, 2);
		Play.run("move Player 2.8 -0.4", "frames 60");
		// At player x 2.8 the camera stops at 2.88 minus half the screen width. Its right side
		// therefore rests at x 2.88 instead of following the player.
		Assert.Equal(2.88f - Play.gc.screenWidth * 0.5f, cam.position.x, 2);
	}

	[Fact]
	public void AnExplosionShakesTheCamera()
	{
		Play.boot(2);
		Play.run("frames 60");
		Vector3 rest = cam.position;
		Play.find("bomb").GetComponent<Bomb>().blowUp();
		Assert.NotNull(Play.find("explosion"));
		// Records the camera over 10 single frames. At least one position must differ from rest in
		// x or y.
		var seen = Enumerable.Range(0, 10).Select(i => { Play.run("frames 1"); return cam.position; }).ToList();
		Assert.Contains(seen, p => p.x != rest.x || p.y != rest.y);
		Play.run("frames 30");
		// Thirty frames later the shake has settled back to the rest height and the explosion
		// object is gone.
		Assert.Equal(rest.y, cam.position.y, 3);
		Assert.Null(Play.find("explosion"));
	}

	[Fact]
	public void BirdsFlyAcrossOnlyOnAClearDay()
	{
		Play.boot(12);
		Play.run("frames 600");
		// Level 12 must produce no bird in 600 frames. Level 1 must at some point have a bird with
		// no parent.
		Assert.Equal(0, Play.count("bird"));
		Play.boot(1);
		Play.until(() => Runner.objects.Any(o => o.name == "bird" && o.transform.parent == null));
	}

	[Fact]
	public void BubblesRiseAndPopAtTheWaterline()
	{
		Play.boot(5);
		Play.until(() => Play.find("bubble") != null);
		GameObject bubble = Play.find("bubble");
		Assert.True(bubble.transform.position.y < Play.gc.waterline);
		Play.until(() => Play.find("bubblePop") != null);
		// The bubble starts below the waterline, and its pop appears at the waterline height, to 3
		// decimals.
		Assert.Equal(Play.gc.waterline, Play.find("bubblePop").transform.position.y, 3);
	}

	[Fact]
	public void ThunderFlashesLightningInTheRain()
	{
		Play.boot(8);
		Play.until(() => Play.find("lightning") != null);
		Assert.Contains("[sound] play thunder", Play.log.ToString());
		Assert.False(SoundAmbiance.lightningFlash);
	}

	[Fact]
	public void BirdsOnThePlayersWheelTakeOff()
	{
		Play.boot(1);
		GameObject bird = Play.find("bird");
		Play.run("frames 60");
		// The bird rides wheel 1. After the player moves it must detach, then be destroyed, which
		// reads as null.
		Assert.Same(Play.gen.wheels[1].transform, bird.transform.parent);
		Play.run("move Player 0.04 -0.44");
		Play.until(() => bird.transform.parent == null);
		Play.until(() => bird == null);
	}
}
