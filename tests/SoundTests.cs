// SoundManager and SoundAmbiance.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void ALevelPlaysTheAmbienceOfItsWaterAndWeather()
	{
		// Each level is paired with the loops it starts at volume 0.6, in log order. Level 5
		// starts two loops.
		foreach (var (level, loops) in new[] { (1, "waves_loop"), (5, "underwater_loop waves_loop"), (8, "rain_loop"), (12, "night_loop"), (16, "evening_loop") })
		{
			Play.boot(level);
			// The regex picks the loop names at volume 0.6 out of this boot's log, which boot
			// creates fresh.
			Assert.Equal(loops, string.Join(" ", Regex.Matches(Play.log.ToString(), @"\[sound\] loop (\w+) volume 0.6").Select(m => m.Groups[1].Value)));
		}
	}

	[Fact]
	public void TheTitleHasNoLevelLoopsAndALevelHasNoMenuLoop()
	{
		Play.boot(8, save: SaveData.unlockAllLevels);
		// Suspend comes only after the level transition has ended.
		Play.until(() => Transition.GetInstance() == null);
		Play.run("suspend", "click home");
		string log = Play.log.ToString();
		// After going home, the last rain_loop stop comes after its last start, so the level loop
		// does not carry over to the title.
		Assert.True(log.LastIndexOf("stop rain_loop") > log.LastIndexOf("loop rain_loop"));
		Play.scene("Title");
		Play.run("click BtnPlay");
		Play.scene("LevelSelect");
		Play.run("click lvl_8");
		Play.until(() => Play.player != null);
		log = Play.log.ToString();
		// Starting level 8 from level select stops waves_loop and starts rain_loop again.
		Assert.True(log.LastIndexOf("stop waves_loop") > log.LastIndexOf("loop waves_loop"));
		Assert.True(log.LastIndexOf("loop rain_loop") > log.LastIndexOf("stop rain_loop"));
	}

	[Fact]
	public void TheSfxAndMusicButtonsMuteAndAreKeptInTheSave()
	{
		Play.boot();
		Play.scene("Title");
		Play.run("click sfx", "click music");
		// Each mute is saved as 1 in PlayerPrefs, and the sfx button switches to its alt sprite.
		Assert.Equal(1, PlayerPrefs.GetInt("sfx_mute"));
		Assert.Equal(1, PlayerPrefs.GetInt("music_mute"));
		Assert.Equal("sfx_alt_up", Play.find("sfx").GetComponent<SpriteRenderer>().sprite.name);
		// With both muted, playing an effect and music adds nothing to the log.
		int length = Play.log.ToString().Length;
		SoundManager.PlaySFX(SoundManager.SFXTypes.caw);
		SoundManager.PlayMusic(SoundManager.SoundMusicTypes.main, 1, 0, true);
		Assert.Equal(length, Play.log.ToString().Length);
		// Unmuting music alone restarts the main loop at volume 1, while sfx stays muted.
		Play.run("click music");
		Assert.EndsWith("[sound] loop main volume 1 pitch 1", Play.log.ToString().Trim());
		Assert.False(SoundManager.getMusicMute());
		Assert.True(SoundManager.getSFXMute());
	}

	[Fact]
	public void ALoopAskedForAgainDoesNotStack()
	{
		Play.boot();
		// Asking twice for the same looping effect logs one loop, while a one-shot effect logs
		// every play.
		SoundManager.PlaySFX(SoundManager.SFXTypes.rain_loop, 1, 1, true, true);
		SoundManager.PlaySFX(SoundManager.SFXTypes.rain_loop, 1, 1, true, true);
		SoundManager.PlaySFX(SoundManager.SFXTypes.caw);
		SoundManager.PlaySFX(SoundManager.SFXTypes.caw);
		string log = Play.log.ToString();
		Assert.Single(Regex.Matches(log, "loop rain_loop"));
		Assert.Equal(2, Regex.Matches(log, "play caw").Count);
		SoundManager.stopAllSFX();
		Assert.Contains("[sound] stop rain_loop", Play.log.ToString());
	}

	[Fact]
	public void MusicFadesOutAndStops()
	{
		Play.boot();
		SoundManager.PlayMusic(SoundManager.SoundMusicTypes.main, 0.8f, 0, true);
		// A fade to 0 over 0.1 has not stopped the music after 7 frames but has stopped it after
		// 9.
		SoundManager.fadeMusic(0, 0.1f);
		Play.run("frames 7");
		Assert.DoesNotContain("stop main", Play.log.ToString());
		Play.run("frames 2");
		Assert.Contains("[sound] stop main", Play.log.ToString());
	}
}
