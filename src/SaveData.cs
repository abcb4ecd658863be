/*
 * Reads and writes per-level progress (cup, time, unlocked flag) and one game-complete flag in
 * PlayerPrefs, under keys built from the level number. Every setter saves at once, and every
 * getter gives 0 or false for a key never written.
 */
using UnityEngine;

/// <summary>
/// The saved progress, kept in PlayerPrefs.
/// </summary>
public static class SaveData {

	public static int getLevelCup(int lvl) {
		return PlayerPrefs.GetInt("level_" + lvl + "_cup", 0);
	}

	public static void setLevelCup(int lvl, int cup) {
		PlayerPrefs.SetInt("level_" + lvl + "_cup", cup);
		PlayerPrefs.Save();
	}

	public static float getLevelTime(int lvl) {
		return PlayerPrefs.GetFloat("level_" + lvl + "_time", 0);
	}

	public static void setLevelTime(int lvl, float t) {
		PlayerPrefs.SetFloat("level_" + lvl + "_time", t);
		PlayerPrefs.Save();
	}

	public static bool getLevelUnlocked(int lvl) {
		return PlayerPrefs.GetInt("level_" + lvl + "_unlocked", 0) == 1;
	}

	public static void setLevelUnlocked(int lvl) {
		PlayerPrefs.SetInt("level_" + lvl + "_unlocked", 1);
		PlayerPrefs.Save();
	}

	public static bool getGameComplete() {
		return PlayerPrefs.GetInt("game_complete", 0) == 1;
	}

	public static void setGameComplete() {
		PlayerPrefs.SetInt("game_complete", 1);
		PlayerPrefs.Save();
	}

	public static void unlockAllLevels() {
		// Levels count from 1 up to totalNumLevels inclusive, and each call saves, so 20 levels
		// mean 20 saves.
		for (int i = 1; i <= GameController.totalNumLevels; i++) {
			setLevelUnlocked(i);
		}
	}
}
