/*
 * Keeps each achievement as a PlayerPrefs int under "achievement_" plus its id. unlockAchievement
 * writes 1 and saves at once; getAchievement reads it back and treats a missing key, or any value
 * but 1, as locked.
 */
using UnityEngine;

/// <summary>
/// Achievement ids and whether each is unlocked, kept in PlayerPrefs.
/// </summary>
public static class Achievements {

	public static string id_startofthecollection = "startofthecollection";
	public static string id_goldentouch = "goldentouch";
	public static string id_alltrophies = "alltrophies";
	public static string id_midastouch = "midastouch";
	public static string id_noturningback = "noturningback";
	public static string id_reunited = "reunited";

	public static bool getAchievement(string id) {
		return PlayerPrefs.GetInt("achievement_" + id, 0) == 1;
	}

	public static void unlockAchievement(string id) {
		PlayerPrefs.SetInt("achievement_" + id, 1);
		PlayerPrefs.Save();
		Debug.Log("Achievement unlocked: " + id);
	}
}
