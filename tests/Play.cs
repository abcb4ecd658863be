// Test helper: boots the game as the host does and drives it with the host's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All game state here is static and shared, which is why the assembly attribute turns off parallel
/// tests.
/// </summary>
static class Play
{
	/// <summary>
	/// log collects Console output for the current boot. Tests search it for sound, ads and link
	/// lines, and save its length to examine only the text added later.
	/// </summary>
	public static StringWriter log;

	/// <summary>
	/// Order matters here. Runner and PlayerPrefs are cleared first, then the save callback writes
	/// or loads prefs, and only after the static fields are reset does GameHost.boot read them all.
	/// </summary>
	public static void boot(int level = 0, bool qa = false, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, Action save = null)
	{
		Runner.reset();
		PlayerPrefs.DeleteAll();
		// Clearing the file lets a test attach a save file through PlayerPrefs.load in its
		// callback. Otherwise prefs stay in memory.
		PlayerPrefs.file = null;
		save?.Invoke();
		Time.timeScale = 1;
		// A fixed random seed makes the generated level the same on every boot, so positions and
		// wheel indexes in the tests stay stable.
		UnityEngine.Random.InitState(1);
		Application.platform = platform;
		GameController.gameLevel = level;
		GameController.isPaused = false;
		GameController.levelUnlocked = 1;
		GameController.levelShared = false;
		GameController.bossComplete = false;
		GAFVideo.sceneOverride = string.Empty;
		GirlDeathControl.exists = false;
		SoundAmbiance.lightningFlash = false;
		AdsManager.instance.setAdsRemovedForTest(false);
		CrossPromotion.instance.crossPromotionCurrentlyDisplayed = false;
		SpilGamesAPI.hasScores = SpilGamesAPI.QA_DEBUG = false;
		SpilGamesAPI.awards = 0;
		log = new StringWriter();
		Console.SetOut(log);
		GameHost.boot(qa);
		// Two frames after booting a level give the player and the wheels time to exist before the
		// test goes on.
		if (level > 0) GameHost.frames(2);
	}

	public static void run(params string[] commands)
	{
		foreach (string c in commands) GameHost.run(c);
	}

	/// <summary>
	/// The controller is looked up by tag on every access, so it follows the controller that is
	/// live after a scene change.
	/// </summary>
	public static GameController gc { get { return GameObject.FindWithTag("GameController").GetComponent<GameController>(); } }
	public static Generator gen { get { return gc.GetComponent<Generator>(); } }
	public static GameObject find(string name) { return Runner.find(name); }
	public static GameObject player { get { return gc.GetPlayer(); } }
	public static int count(string name) { return Runner.objects.Count(o => o.name == name && o.activeInHierarchy); }

	// Runs frames until the condition holds, failing after the limit.
	public static void until(Func<bool> condition, int limit = 600)
	{
		// The condition is tested before each frame, so zero frames run if it already holds. The
		// assertion then checks it once more.
		for (int i = 0; i < limit && !condition(); i++) GameHost.frames(1);
		Assert.True(condition(), "condition not reached in " + limit + " frames");
	}

	// Runs frames until the scene is loaded and its transition is over, then one more.
	public static void scene(string name)
	{
		until(() => Runner.currentScene == name && Transition.GetInstance() == null, 900);
		run("frames 1");
	}

	public static void die()
	{
		// Waiting for a live player with no death playing keeps deaths from overlapping, so each
		// call costs exactly one heart.
		until(() => player != null && !GirlDeathControl.exists);
		run("touch axe Player", "frames 1");
	}
}
