using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays every sound effect and the music through AudioSources on one object that lives across
/// scenes. The mute choices are kept in the save.
/// </summary>
public class SoundManager : MonoBehaviour {

	public enum SFXTypes {
		ambiance_birds, axe_swing, bomb_hatch, bossAtmos, boss_claw_grab_1, boss_claw_grab_2, boss_hit,
		boss_rattle, btn_back, btn_click, caw, cupTing, die, generator_fade, generator_loop,
		heart_collect, water_drain, waves_loop, wood_squeek_1, wood_squeek_2, explosion, crumble,
		rain_loop, thunder, night_loop, evening_loop, underwater_loop
	};

	public enum SoundMusicTypes {main, level_complete, gameover};

	static SoundManager _instance;

	Dictionary<SFXTypes, AudioSource> _sfx = new Dictionary<SFXTypes, AudioSource>();
	AudioSource _music;
	SoundMusicTypes _musicType;
	bool _hasMusic;
	bool _musicLoop;
	float _musicVolume;
	float _fadeTarget;
	float _fadeSpeed;

	static SoundManager instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("SoundManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundManager>();
				_instance._music = go.AddComponent<AudioSource>();
			}
			return _instance;
		}
	}

	static AudioClip clip(string clipName) {
		return AudioClip.Create(clipName, 44100, 1, 44100, false);
	}

	/// <summary>
	/// With single set, a sound that is still playing is not started again, so loops and repeated
	/// sounds never stack.
	/// </summary>
	public static void PlaySFX(SFXTypes type, float volume = 1, float pitch = 1, bool loop = false, bool single = false) {
		if (getSFXMute()) {
			return;
		}

		AudioSource src;
		if (!instance._sfx.TryGetValue(type, out src)) {
			src = instance.gameObject.AddComponent<AudioSource>();
			src.clip = clip(type.ToString());
			instance._sfx[type] = src;
		}
		if (single && src.isPlaying) {
			return;
		}

		src.volume = volume;
		src.pitch = pitch;
		src.loop = loop;
		if (loop || single) {
			src.Play();
		} else {
			src.PlayOneShot(src.clip, 1);
		}
	}

	public static void stopSFX(SFXTypes type) {
		AudioSource src;
		if (instance._sfx.TryGetValue(type, out src)) {
			src.Stop();
		}
	}

	public static void stopAllSFX() {
		foreach (AudioSource src in instance._sfx.Values) {
			src.Stop();
		}
	}

	/// <summary>
	/// fadeInSpeed 0 starts at full volume; otherwise the music fades in from silence.
	/// </summary>
	public static void PlayMusic(SoundMusicTypes type, float volume, float fadeInSpeed, bool loop) {
		SoundManager sm = instance;
		sm._musicType = type;
		sm._hasMusic = true;
		sm._musicLoop = loop;
		sm._musicVolume = volume;
		sm._fadeSpeed = fadeInSpeed;
		sm._fadeTarget = volume;
		if (getMusicMute()) {
			return;
		}
		if (sm._music.isPlaying && sm._music.clip.name == type.ToString()) {
			sm._music.volume = volume;
			return;
		}

		sm._music.clip = clip(type.ToString());
		sm._music.loop = loop;
		sm._music.volume = fadeInSpeed > 0 ? 0 : volume;
		sm._music.Play();
	}

	/// <summary>
	/// Moves the music volume toward target by speed each frame; faded to 0 it stops.
	/// </summary>
	public static void fadeMusic(float target, float speed) {
		instance._fadeTarget = target;
		instance._fadeSpeed = speed;
	}

	public static void stopMusic() {
		instance._music.Stop();
	}

	public static void restartMusic() {
		if (instance._hasMusic) {
			PlayMusic(instance._musicType, instance._musicVolume, 0, instance._musicLoop);
		}
	}

	public static void toggleSFX() {
		PlayerPrefs.SetInt("sfx_mute", getSFXMute() ? 0 : 1);
		PlayerPrefs.Save();
		if (getSFXMute()) {
			stopAllSFX();
		}
	}

	public static bool getSFXMute() {
		return PlayerPrefs.GetInt("sfx_mute", 0) == 1;
	}

	public static void toggleMusic() {
		PlayerPrefs.SetInt("music_mute", getMusicMute() ? 0 : 1);
		PlayerPrefs.Save();
		if (getMusicMute()) {
			stopMusic();
		} else {
			restartMusic();
		}
	}

	public static bool getMusicMute() {
		return PlayerPrefs.GetInt("music_mute", 0) == 1;
	}

	void Update() {
		if (_fadeSpeed <= 0 || !_music.isPlaying) {
			return;
		}
		_music.volume = Mathf.MoveTowards(_music.volume, _fadeTarget, _fadeSpeed);
		if (_music.volume == _fadeTarget) {
			_fadeSpeed = 0;
			if (_fadeTarget == 0) {
				stopMusic();
			}
		}
	}
}
