// The host's part: the prefabs and scenes that the Unity editor would hold, built in code with blank
// art, the boot objects, and the commands that stand for the player's input and the physics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GAF.Core;
using UnityEngine;

public static class GameHost
{
	/// <summary>
	/// Each frame the host runs advances the game by this fixed step, thirty frames to a second,
	/// whatever the real clock does.
	/// </summary>
	public const float FRAME = 1f / 30f;
	/// <summary>
	/// Keyed by name, so a second prefab of the same name replaces the first; fillController later
	/// hands every value to Generator, which looks them up by name.
	/// </summary>
	static Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// show indexes this array with gc.state, so the order must follow GameController's state
	/// numbers; a state outside 0 to 6 throws IndexOutOfRangeException, which Program reports as a
	/// bad command.
	/// </summary>
	static readonly string[] STATES = { "TITLE_MENU", "IN_GAME", "GAME_OVER", "LEVEL_COMPLETE", "LEVEL_SELECT", "CREDITS", "SCORES" };

	static Sprite sprite(string name, float w = 0.16f, float h = 0.16f) { return new Sprite(name, w, h); }
	static Sprite[] frames(string name, int count, float w = 0.16f, float h = 0.16f)
	{
		// Frame sprites take an index suffix: frames("bird_fly", 4) gives bird_fly_0 to
		// bird_fly_3, all the same size.
		return Enumerable.Range(0, count).Select(i => sprite(name + "_" + i, w, h)).ToArray();
	}

	/// <summary>
	/// transform.position is world space, so x and y are world coordinates even when a parent is
	/// given; a null sprite leaves the object without a SpriteRenderer.
	/// </summary>
	static GameObject make(string name, Sprite s = null, float x = 0, float y = 0, GameObject parent = null, string tag = null)
	{
		var g = new GameObject(name);
		if (s != null) g.AddComponent<SpriteRenderer>().sprite = s;
		if (tag != null) g.tag = tag;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// set fills the new component's fields; returning the component lets calls nest, as boot does
	/// when it passes add&lt;GameController&gt; and add&lt;Generator&gt; straight into
	/// fillController.
	/// </summary>
	static T add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	static GameObject button(string name, float x, float y, GameObject parent = null, float w = 0.3f, float h = 0.15f)
	{
		// Every button takes four sprites named from its own name: name_up for the renderer and
		// up_sprite, and name_over, name_alt_up and name_alt_over for BasicButton's other states.
		GameObject g = make(name, sprite(name + "_up", w, h), x, y, parent);
		add<BoxCollider2D>(g);
		add<BasicButton>(g, b =>
		{
			// up_sprite reuses the renderer's sprite object rather than making a second sprite of
			// the same name.
			b.up_sprite = g.GetComponent<SpriteRenderer>().sprite;
			b.over_sprite = sprite(name + "_over", w, h);
			b.alt_up_sprite = sprite(name + "_alt_up", w, h);
			b.alt_over_sprite = sprite(name + "_alt_over", w, h);
		});
		return g;
	}

	// A prefab of a level thing or an effect, found by Generator through its name.
	static GameObject prefab(string name, Sprite s = null, string tag = null, bool collider = true)
	{
		GameObject g = make(name, s, tag: tag);
		// Most things get a BoxCollider2D by default; effects and objects that carry their own
		// dynamic collider pass collider: false.
		if (collider) add<BoxCollider2D>(g);
		_prefabs[name] = g;
		return g;
	}

	static GameObject anim(string name, int count, bool oneShot, float w = 0.3f, float h = 0.3f)
	{
		// The renderer starts on a sprite named after the prefab itself, while BasicAnim cycles
		// name_0 to name_(count-1).
		GameObject g = prefab(name, sprite(name, w, h), collider: false);
		add<BasicAnim>(g, a => { a.sprites = frames(name, count, w, h); a.oneShot = oneShot; });
		return g;
	}

	static void buildPrefabs()
	{
		// The flag is set for the whole build and cleared at the end; fillController sets and
		// clears it in the same way around its own part before calling this.
		Runner.buildingAssets = true;
		add<WheelControl>(prefab("wheel", sprite("wheel", 1.6f, 1.6f)));
		prefab("tile", sprite("tile", 0.08f, 0.08f));
		add<TileCrumble>(prefab("tileCrumble", sprite("tileCrumble", 0.08f, 0.08f)));
		// These three types share one shape: a 0.16 by 0.08 sprite, a collider, Tile and
		// Rigidbody2D.
		foreach (string n in new[] { "tileMove", "slide", "openBox" })
		{
			GameObject t = prefab(n, sprite(n, 0.16f, 0.08f));
			add<Tile>(t);
			add<Rigidbody2D>(t);
		}
		add<DynamicColliderCorner>(prefab("corner", sprite("corner"), collider: false));
		add<DynamicColliderCircle>(prefab("circle", sprite("circle", 0.4f, 0.4f), collider: false));
		add<DynamicColliderBox>(prefab("box", sprite("box"), collider: false));
		// The axe has no BoxCollider2D but a DynamicColliderCorner, so Generator.setUp calls both
		// AxeControl.setUp and setUpCollider on it.
		GameObject axe = prefab("axe", sprite("axe", 0.24f, 0.4f), collider: false);
		add<AxeControl>(axe);
		add<DynamicColliderCorner>(axe);
		add<AxeLarge>(prefab("axeLarge", sprite("axeLarge", 0.4f, 0.8f)));
		add<BirdControl>(prefab("bird", sprite("bird", 0.12f, 0.1f)), b =>
		{
			b.waitSprites = frames("bird_wait", 4, 0.12f, 0.1f);
			b.cawSprites = frames("bird_caw", 4, 0.12f, 0.1f);
			b.flySprites = frames("bird_fly", 4, 0.12f, 0.1f);
			b.glideSprites = frames("bird_glide", 2, 0.12f, 0.1f);
			b.flyAcrossSprites = frames("bird_across", 4, 0.12f, 0.1f);
			b.lookSprites = frames("bird_look", 4, 0.12f, 0.1f);
		});
		// Tagged Bomb; the spawner's BombPF is this same object, so the level's own bombs and the
		// spawned ones come from one prefab.
		GameObject bomb = prefab("bomb", sprite("bomb", 0.12f, 0.12f), "Bomb");
		add<Rigidbody2D>(bomb);
		add<Bomb>(bomb, b => b.sprites = new[] { sprite("bomb", 0.12f, 0.12f), sprite("bomb_bg", 0.12f, 0.12f) });
		add<BombSpawner>(prefab("bombSpawner", sprite("bombSpawner", 0.24f, 0.24f)), s => { s.sprites = frames("bombSpawner", 17, 0.24f, 0.24f); s.BombPF = bomb; });
		GameObject cloud = prefab("cloud", sprite("cloud", 0.6f, 0.3f), collider: false);
		add<AlphaControl>(cloud);
		add<CloudControl>(cloud, c => c.sprites = frames("cloud", 6, 0.6f, 0.3f));
		add<Collectable>(prefab("heart", sprite("heart", 0.12f, 0.12f)), c => { c.normSprites = frames("heart", 4, 0.12f, 0.12f); c.collectedSprites = frames("heart_collected", 5, 0.12f, 0.12f); });
		add<CrabControl>(prefab("crab", sprite("crab", 0.16f, 0.1f)), c => { c.idleSprites = frames("crab_idle", 4, 0.16f, 0.1f); c.walkSprites = frames("crab_walk", 4, 0.16f, 0.1f); });
		// The cross has no sprite or collider of its own; its two Part children at x -0.2 and 0.2
		// carry the colliders and CrossPart.
		GameObject cross = prefab("cross", collider: false);
		add<CrossTurner>(cross);
		foreach (float x in new[] { -0.2f, 0.2f })
		{
			GameObject part = make("Part", sprite("crossPart", 0.4f, 0.08f), x, 0, cross, "Part");
			add<BoxCollider2D>(part);
			add<CrossPart>(part, p => p.sprites = frames("crossPart", 2, 0.4f, 0.08f));
		}
		add<Checkpoint>(prefab("checkpoint", sprite("checkpoint")));
		add<BossCameraTrigger>(prefab("bossCameraTrigger", sprite("bossCameraTrigger", 0.4f, 0.08f)));
		add<TriggerTile>(prefab("exit", sprite("exit")), t => t.canTrigger = true);
		add<TriggerTile>(prefab("waterSwitch", sprite("waterSwitch")), t => t.canTrigger = true);
		add<WaterControl>(prefab("water", sprite("water", 8f, 0.04f), collider: false));
		// Registered under "enemy" and also handed to the wheel generator as enemyPF.
		GameObject enemy = prefab("enemy", sprite("enemy", 0.16f, 0.16f));
		add<WheelGenerator>(prefab("wheelGenerator", sprite("wheelGenerator", 0.4f, 0.2f), "WheelGenerator"), w => w.enemyPF = enemy);
		add<BossControl>(prefab("boss", sprite("boss", 1.2f, 1.2f)), b => { b.idleSprites = frames("boss_idle", 4, 1.2f, 1.2f); b.hitSprites = frames("boss_hit", 6, 1.2f, 1.2f); b.fallSprites = frames("boss_fall", 4, 1.2f, 1.2f); });
		add<BossClaw>(prefab("claw", sprite("claw", 0.3f, 0.3f)), c =>
		{
			c.idleSprites = frames("claw_idle", 4, 0.3f, 0.3f);
			c.hitSprites = frames("claw_hit", 4, 0.3f, 0.3f);
			c.fallSprites = frames("claw_fall", 2, 0.3f, 0.3f);
			c.grabSprites = frames("claw_grab", 12, 0.3f, 0.3f);
		});
		add<Rigidbody2D>(prefab("player", sprite("player", 0.12f, 0.12f), "Player"));
		// The renderer is turned off; the next line reaches the same object through the dictionary
		// that prefab has just filled.
		prefab("deathTriangle", sprite("deathTriangle", 0.04f, 0.04f), collider: false).GetComponent<SpriteRenderer>().enabled = false;
		_prefabs["deathTriangle"].AddComponent<DeathTriangle>();
		add<GirlDeathControl>(anim("girlDeath", 6, false));
		anim("exitAnim", 10, false);
		add<BubbleControl>(prefab("bubble", sprite("bubble", 0.04f, 0.04f), collider: false));
		anim("bubblePop", 3, true);
		anim("explosion", 6, true);
		// The full-screen effects use a 3 by 5 sprite.
		anim("lightning", 4, true, 3f, 5f);
		anim("screenFlash", 4, true, 3f, 5f);
		prefab("letterBox", sprite("letterBox", 3f, 5f), collider: false);
		anim("letterBoxOut", 6, true, 3f, 5f);
		Runner.buildingAssets = false;
	}

	static GameObject digitPrefab()
	{
		// Not put in _prefabs: the digit reaches the clocks and level buttons only through their
		// DigitPF fields.
		GameObject d = make("NumberFrame", sprite("digit_0", 0.06f, 0.08f));
		add<NumberFrame>(d, n => n.sprites = frames("digit", 10, 0.06f, 0.08f));
		return d;
	}

	static GameObject clockPrefab(GameObject digit, GameObject parent = null)
	{
		// With a parent, the clock becomes a child of that menu, where LevelComplete.setUp finds
		// it with GetComponentInChildren.
		GameObject c = make("clock", sprite("clock", 0.1f, 0.1f), parent: parent);
		add<ClockControl>(c, k => k.DigitPF = digit);
		return c;
	}

	static void fillController(GameController gc, Generator gen)
	{
		// The menus and HUD pieces go on the controller's fields rather than into _prefabs, except
		// levelButton, which LevelSelect and Credits read from _prefabs.
		Runner.buildingAssets = true;
		GameObject digit = digitPrefab();
		gc.tutorialPF = make("tutorial", sprite("tutorial", 0.6f, 0.3f));
		add<TutorialControl>(gc.tutorialPF, t => t.sprites = frames("tutorial", 8, 0.6f, 0.3f));
		gc.transitionPF = make("transition", sprite("transition", 3f, 5f));
		add<Transition>(gc.transitionPF);

		GameObject complete = make("levelComplete", sprite("levelComplete", 1.6f, 1.6f));
		clockPrefab(digit, complete);
		// Three buttons along y -0.4 under the menu, which sits at the origin, so their world and
		// local positions agree.
		button("BtnNext", 0.4f, -0.4f, complete);
		button("BtnReplay", 0, -0.4f, complete);
		button("BtnBack", -0.4f, -0.4f, complete);
		// Built in gold, silver, bronze order, because LevelComplete picks a cup by the award's
		// number.
		add<LevelComplete>(complete, l => l.cupPFs = new[] { "gold", "silver", "bronze" }.Select(n =>
		{
			GameObject cup = make("cup_" + n, sprite("cup_" + n, 0.3f, 0.3f));
			add<CupControl>(cup, c => c.sprites = frames("cup_" + n, 12, 0.3f, 0.3f));
			return cup;
		}).ToArray());
		gc.levelCompleteMenuPF = complete;

		GameObject over = make("gameOver", sprite("gameOver", 1.6f, 1.2f));
		button("BtnReplay", -0.4f, -0.3f, over);
		button("BtnBack", 0, -0.3f, over);
		button("BtnWatchVideo", 0, 0.2f, over);
		button("BtnFacebook", -0.2f, -0.6f, over);
		button("BtnTwitter", 0.2f, -0.6f, over);
		add<GameOver>(over);
		gc.gameOverMenuPF = over;

		GameObject pause = make("pause", sprite("pause", 1.2f, 0.8f));
		button("cont", -0.25f, 0, pause);
		button("home", 0.25f, 0, pause);
		add<BasicUI>(pause);
		gc.pausePF = pause;

		gc.TimerPF = make("timer", sprite("timer", 0.3f, 0.1f));
		add<TimerInGame>(gc.TimerPF);
		gc.HeartPF = make("heartUI", sprite("heartUI_full", 0.12f, 0.12f));
		add<HeartUI>(gc.HeartPF, h => { h.fullSprite = sprite("heartUI_full", 0.12f, 0.12f); h.emptySprite = sprite("heartUI_empty", 0.12f, 0.12f); });

		// Made at the origin with no parent, 0.3 square; LevelSelect copies it and renames each
		// copy lvl_N.
		GameObject lvl = button("lvl", 0, 0, null, 0.3f, 0.3f);
		add<LevelSelectButtonDisplay>(lvl, d =>
		{
			d.DigitPF = digit;
			// Each level button prefab gets its own parentless clock prefab, sharing the one digit
			// prefab.
			d.ClockPF = clockPrefab(digit);
			d.cupSprites = new[] { sprite("cup_gold"), sprite("cup_silver"), sprite("cup_bronze") };
			d.lockedSprite = sprite("lvl_locked", 0.3f, 0.3f);
		});
		_prefabs["levelButton"] = lvl;
		Runner.buildingAssets = false;
		buildPrefabs();
		// Taken after buildPrefabs, so the array holds levelButton and every level thing; ToArray
		// copies, so later changes to _prefabs do not reach Generator.
		gen.prefabs = _prefabs.Values.ToArray();
	}

	static void camera()
	{
		GameObject cam = make("Main Camera", null, 0, 0, null, "MainCamera");
		// The camera sits at z -10, behind the z = 0 plane that Generator puts level objects on.
		cam.transform.position = new Vector3(0, 0, -10);
		add<Camera>(cam);
		add<CameraControl>(cam);
	}

	static void video(string clipName, string next)
	{
		camera();
		// Each video scene is a camera and one 2.2 by 4 clip of length 3, which goes on to next
		// through a transition.
		GameObject v = make(clipName, sprite(clipName, 2.2f, 4f));
		add<GAFMovieClip>(v, m => m.length = 3);
		add<GAFVideo>(v, g => { g.nextScene = next; g.useTransition = true; });
	}

	static void registerScenes()
	{
		// Builders are registered before boot's first frame, so the intro that frame loads already
		// has one.
		Runner.registerScene("RalnozoIntro", () => video("intro", "Title"));
		Runner.registerScene("Title", () =>
		{
			camera();
			make("title", sprite("title", 2.2f, 4f)).transform.position = new Vector3(0, 0, 1);
			string[] names = { "BtnPlay", "sfx", "music", "buttonRalnozo", "BtnAchievements", "BtnInApp", "restore_purchase", "spil_apple", "spil_google", "spil_more_games", "spil_logo", "DebugButton" };
			// Buttons stack down from y 1.5 in steps of 0.25: the twelfth, DebugButton, lands at
			// 1.5 - 11 * 0.25 = -1.25.
			for (int i = 0; i < names.Length; i++) button(names[i], 0, 1.5f - i * 0.25f);
		});
		Runner.registerScene("LevelSelect", () =>
		{
			camera();
			add<LevelSelect>(make("levelSelect"), l => l.LevelButtonPF = _prefabs["levelButton"]);
			button("BtnBack", -0.6f, -1.8f);
			button("BtnVideo_0", 0, -1.8f);
			button("BtnVideo_1", 0.6f, -1.8f);
		});
		// The Game scene holds only a camera; the level comes from the persistent GameController
		// object's Generator.
		Runner.registerScene("Game", camera);
		Runner.registerScene("StoryOpen", () => storyWithSkip("storyOpen", "Game"));
		Runner.registerScene("StoryClose", () => storyWithSkip("storyClose", "Credits"));
		Runner.registerScene("Credits", () =>
		{
			camera();
			add<Credits>(make("credits", sprite("credits", 2f, 3f)), c => { c.LevelButtonPF = _prefabs["levelButton"]; c.bgSprite = sprite("credits_bg", 2f, 4f); });
			button("goto_level_select", 0, -1.8f);
		});
	}

	static void storyWithSkip(string clipName, string next)
	{
		video(clipName, next);
		GameObject skip = make("SkipButton", sprite("skip", 0.3f, 0.15f), 0.8f, -1.8f);
		add<BoxCollider2D>(skip);
		// The skip button sits at the bottom right, over the same clip that video has just built.
		add<SkipButton>(skip, s => s.displayAfter = 1);
	}

	/// <summary>
	/// Makes the camera and the persistent GameController object, as the first scene holds them, and
	/// runs the first frame, which loads the intro.
	/// </summary>
	public static void boot(bool qa)
	{
		// The QA flags are set before the scenes and the first frame, so everything built
		// afterwards sees them; only QA runs add AdapterManager.
		if (qa)
		{
			SpilGamesAPI.hasScores = true;
			SpilGamesAPI.awards = 6;
			SpilGamesAPI.QA_DEBUG = true;
		}
		registerScenes();
		Runner.build(() =>
		{
			camera();
			GameObject g = make("GameController", null, 0, 0, null, "GameController");
			if (qa) add<AdapterManager>(g);
			// C# evaluates arguments left to right, so GameController is on the object before
			// Generator, whose Awake fetches it from the same object.
			fillController(add<GameController>(g), add<Generator>(g));
		});
		frames(1);
	}

	public static void frames(int n)
	{
		// A count of zero or less runs no frame.
		for (int i = 0; i < n; i++) Runner.frame(FRAME);
	}

	static GameObject find(string name)
	{
		GameObject g = Runner.find(name);
		// A missing name is reported and null is returned, and each caller then drops its command.
		if (g == null) Console.WriteLine("no active object " + name);
		return g;
	}

	static void press(string key)
	{
		// A key is held for exactly one frame and released for one more, so each press costs two
		// frames.
		Input.setKey(key, true);
		frames(1);
		Input.setKey(key, false);
		frames(1);
	}

	public static void run(string line)
	{
		// Text after # is ignored, and words are split on any whitespace, so a blank or
		// comment-only line does nothing.
		string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// A missing word throws IndexOutOfRangeException and a bad number throws FormatException;
		// Program catches both and prints bad command.
		Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		GameObject a;
		switch (w[0])
		{
			// The cast truncates, so "frames 2.9" runs 2 frames.
			case "frames": frames((int)num(1)); break;
			case "click":
				if ((a = find(w[1])) == null) break;
				// The mouse is put on the object's screen point and OnMouseDown is sent directly,
				// then a mouse0 press runs two frames.
				Input.mousePosition = Camera.main.WorldToScreenPoint(a.transform.position);
				a.SendMessage("OnMouseDown");
				press("mouse0");
				break;
			case "drag":
				// perUnit turns world units into pixels: a 500-pixel-high screen with
				// orthographicSize 2.5 gives 100, so "drag 1.2" moves 20 pixels, 0.2 units, in
				// each of the six steps, eight frames in all.
				float perUnit = Screen.height / (2 * Camera.main.orthographicSize);
				Input.mousePosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
				Input.setKey("mouse0", true);
				frames(1);
				for (int i = 0; i < 6; i++)
				{
					Input.mousePosition = Input.mousePosition + new Vector3(num(1) / 6 * perUnit, 0, 0);
					frames(1);
				}
				Input.setKey("mouse0", false);
				frames(1);
				break;
			case "key": press(w[1]); break;
			case "touch":
				// Both names are looked up before either is checked, so every missing one is
				// reported; the contact is delivered only when both exist.
				GameObject b = find(w[2]);
				if ((a = find(w[1])) != null && b != null) Runner.contact(a, b);
				break;
			case "move":
				// Sets the world position on the z = 0 plane, with no frame run.
				if ((a = find(w[1])) != null) a.transform.position = new Vector3(num(2), num(3), 0);
				break;
			// Only a pause with true is broadcast; no command sends the matching false.
			case "suspend": Runner.broadcast("OnApplicationPause", true); break;
			case "show": show(); break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
	}

	static void show()
	{
		// The GameController object must exist; the timer is the first object with TimerInGame, or
		// "-" when there is none.
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		TimerInGame timer = Runner.objects.Select(o => o.GetComponent<TimerInGame>()).FirstOrDefault(t => t != null);
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0} | state {1}{2} | level {3} | score {4} | hearts {5}/{6} | timer {7}",
			Runner.currentScene, STATES[gc.state], GameController.isPaused ? " paused" : "", GameController.gameLevel, GameController.score,
			gc.numFullHearts, gc.numHearts, timer == null ? "-" : timer.getTime().ToString("0.0", CultureInfo.InvariantCulture)));
		foreach (GameObject o in Runner.objects.Where(o => o.activeInHierarchy))
		{
			SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
			// Only sprites that would be seen are listed: active, an enabled renderer with a
			// sprite, and alpha above zero.
			if (sr == null || !sr.enabled || sr.sprite == null || sr.color.a <= 0) continue;
			Vector3 p = o.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.00}, {2:0.00}) {3}", o.name, p.x, p.y, sr.sprite.name));
		}
	}
}
