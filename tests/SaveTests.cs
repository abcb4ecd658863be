// Saved progress, awards, achievements and the level select screen.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static void completeLevel()
	{
		Play.run("touch exit Player");
		// Touching the exit ends the level, and the wait lasts until the level complete screen
		// exists.
		Play.until(() => Play.find("levelComplete(Clone)") != null);
	}

	[Fact]
	public void BootReadsCupsAndTimesAndFindsTheLastUnlockedLevel()
	{
		Play.boot(save: () =>
		{
			// Cup values 1, 2 and 3 read as BRONZE, SILVER and GOLD, while 7 reads as NONE.
			SaveData.setLevelCup(1, 1);
			SaveData.setLevelCup(2, 2);
			SaveData.setLevelCup(3, 3);
			SaveData.setLevelCup(4, 7);
			SaveData.setLevelTime(2, 33);
			SaveData.setLevelUnlocked(2);
			SaveData.setLevelUnlocked(3);
			// Levels 2, 3 and 5 are unlocked, yet levelUnlocked is expected to be 3. The gap at
			// level 4 ends the count, so level 5 is not reached.
			SaveData.setLevelUnlocked(5);
		});
		Assert.Equal(new[] { GameController.Award.BRONZE, GameController.Award.SILVER, GameController.Award.GOLD, GameController.Award.NONE },
			Enumerable.Range(1, 4).Select(GameController.GetLevelAward));
		Assert.Equal(33f, GameController.GetLevelTime(2));
		// A level with no saved time reads as 0.
		Assert.Equal(0f, GameController.GetLevelTime(1));
		Assert.Equal(3, GameController.levelUnlocked);
	}

	[Fact]
	public void CompletingALevelUnlocksTheNextAcrossRuns()
	{
		// A temporary file carries the save from one boot to the next. It is deleted first so that
		// the run starts empty.
		string file = Path.Combine(Path.GetTempPath(), "game-save-test.txt");
		File.Delete(file);
		Play.boot(1, save: () => PlayerPrefs.load(file));
		Play.run("frames 60");
		completeLevel();
		// The second boot clears PlayerPrefs and loads the same file again, so any unlock it sees
		// must have come from the file.
		Play.boot(save: () => PlayerPrefs.load(file));
		Assert.Equal(2, GameController.levelUnlocked);
		Assert.True(GameController.GetLevelTime(1) > 0);
	}

	[Fact]
	public void OnlyAFasterTimeReplacesTheBest()
	{
		Play.boot(1);
		// The times go 30, then 40, then 20. The 30 is kept over the 40, and the 20 replaces it,
		// so both the saved best and the controller's best are 20.
		foreach (float t in new[] { 30f, 40f, 20f }) Play.gc.updateLevelTime(t);
		Assert.Equal(20f, SaveData.getLevelTime(1));
		Assert.Equal(20f, GameController.GetLevelTime(1));
	}

	[Fact]
	public void AnAwardIsNeverDowngraded()
	{
		Play.boot(1, save: () => SaveData.setLevelCup(1, 2));
		// Finishing after 700 frames keeps the saved silver and earns the first collection
		// achievement, but not the golden one.
		Play.run("frames 700");
		completeLevel();
		Assert.Equal(2, SaveData.getLevelCup(1));
		Assert.True(Achievements.getAchievement(Achievements.id_startofthecollection));
		Assert.False(Achievements.getAchievement(Achievements.id_goldentouch));
	}

	[Fact]
	public void TheLastTrophyUnlocksAllTrophiesButMidasNeedsAllGold()
	{
		Play.boot(1, save: () =>
		{
			// Levels 2 to 40 hold gold except level 5, which holds silver. Finishing level 1 in
			// gold completes all the trophies, but Midas stays locked.
			for (int i = 2; i <= 40; i++) SaveData.setLevelCup(i, i == 5 ? 2 : 3);
		});
		completeLevel();
		Assert.Equal(3, SaveData.getLevelCup(1));
		Assert.True(Achievements.getAchievement(Achievements.id_goldentouch));
		Assert.True(Achievements.getAchievement(Achievements.id_alltrophies));
		Assert.False(Achievements.getAchievement(Achievements.id_midastouch));
	}

	[Fact]
	public void ReplayingALevelLocksNoLaterOne()
	{
		// Levels up to 5 are unlocked before the run. Replaying level 1 must leave lvl_5 open and
		// lvl_6 locked.
		Play.boot(1, save: () => { for (int i = 2; i <= 5; i++) SaveData.setLevelUnlocked(i); });
		completeLevel();
		Play.run("click BtnBack");
		Play.until(() => Play.find("lvl_40") != null);
		Assert.False(Play.find("lvl_5").GetComponent<BasicButton>().unavailable);
		Assert.True(Play.find("lvl_6").GetComponent<BasicButton>().unavailable);
	}

	[Fact]
	public void LevelSelectShowsEachLevelWithItsCupTimeAndLock()
	{
		Play.boot(save: () =>
		{
			SaveData.setLevelUnlocked(2);
			SaveData.setLevelCup(1, 3);
			SaveData.setLevelTime(1, 65);
		});
		Play.gc.gotoLevelSelect();
		Play.until(() => Play.find("lvl_40") != null);
		Assert.Equal(Play.gc.LEVEL_SELECT, Play.gc.state);
		// lvl_1 plus lvl_2 through lvl_40 (Range(2, 39)) gives the 40 expected buttons.
		Assert.Equal(40, Play.count("lvl_1") + Enumerable.Range(2, 39).Sum(i => Play.count("lvl_" + i)));
		Assert.False(Play.find("lvl_2").GetComponent<BasicButton>().unavailable);
		Assert.True(Play.find("lvl_3").GetComponent<BasicButton>().unavailable);
		// One more frame is needed before the child sprites of the button are read.
		Play.run("frames 1");
		// For lvl_1, digits 0 and 1 show the level and the gold cup follows. The 65 saved seconds
		// then show as the digits 1, 0 and 5.
		Assert.Equal(new[] { "lvl_up", "digit_0", "digit_1", "cup_gold", "clock", "digit_1", "digit_0", "digit_5" },
			Play.find("lvl_1").GetComponentsInChildren<SpriteRenderer>().Select(s => s.sprite.name));
		Assert.Equal("lvl_locked", Play.find("lvl_3").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void QaStartUnlocksEveryLevelAndItsKeysSubmit()
	{
		// The submitted list is read before boot because boot does not reset it.
		int before = SpilGamesAPI.instance.submitted.Count;
		Play.boot(qa: true);
		Assert.Equal(40, GameController.levelUnlocked);
		// A qa boot unlocks all 40 levels, and its a and j keys send one score and one award.
		Play.run("key a", "key j");
		Assert.Equal(new[] { "score 101", "award award6" }, SpilGamesAPI.instance.submitted.Skip(before));
	}
}
