/*
 * Builds a static list of background loops from a GameController's flags, plays or stops them
 * through SoundManager, and rolls thunder while it rains in game. Water adds the underwater loop,
 * then exactly one of rain, night, evening or else waves is added, tested in that order.
 * setAmbianceLoops must run before playInGameBg, which only walks the list. Its first call makes
 * the one lasting object whose Update sounds thunder and sets lightningFlash.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's background loops, chosen from its water and weather, and the thunder that comes at
/// random while it rains in game.
/// </summary>
public class SoundAmbiance : MonoBehaviour {

	public static bool lightningFlash;

	static SoundAmbiance _instance;
	static List<SoundManager.SFXTypes> _loops = new List<SoundManager.SFXTypes>();
	static bool _playing;

	float _thunderWait = 5;
	GameController _gc;

	void Start() {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public static void setAmbianceLoops(GameController gc) {
		// Runs before Clear, or the old loops would keep playing with nothing left to stop them.
		stopInGameBg();
		SoundManager.stopSFX(SoundManager.SFXTypes.waves_loop); // the menus' loop (GameController.playGUISFX)
		_loops.Clear();
		if (gc.hasWater) {
			_loops.Add(SoundManager.SFXTypes.underwater_loop);
		}
		if (gc.isRaining) {
			_loops.Add(SoundManager.SFXTypes.rain_loop);
		} else if (gc.nightime) {
			_loops.Add(SoundManager.SFXTypes.night_loop);
		} else if (gc.evening) {
			_loops.Add(SoundManager.SFXTypes.evening_loop);
		} else {
			_loops.Add(SoundManager.SFXTypes.waves_loop);
		}

		if (_instance == null) {
			GameObject go = new GameObject("SoundAmbiance");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<SoundAmbiance>();
		}
	}

	public static void playInGameBg() {
		_playing = true;
		foreach (SoundManager.SFXTypes loop in _loops) {
			SoundManager.PlaySFX(loop, 0.6f, 1f, true, true);
		}
	}

	public static void stopInGameBg() {
		_playing = false;
		foreach (SoundManager.SFXTypes loop in _loops) {
			SoundManager.stopSFX(loop);
		}
	}

	void Update() {
		if (!_playing || GameController.isPaused) {
			return;
		}
		if (!_gc.isRaining || _gc.state != _gc.IN_GAME) {
			return;
		}

		_thunderWait -= Time.deltaTime;
		if (_thunderWait <= 0) {
			// The next gap is a whole 4 to 12 seconds, while the first is the starting 5.
			_thunderWait = Utils.randomDistribution(4, 12, 1);
			SoundManager.PlaySFX(SoundManager.SFXTypes.thunder, 1f, Utils.varyPitch());
			lightningFlash = true;
		}
	}
}
