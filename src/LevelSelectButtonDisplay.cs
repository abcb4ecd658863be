using UnityEngine;

/// <summary>
/// A level select button's face: the level's number, its award cup and best time, or a lock when the
/// level is not yet unlocked.
/// </summary>
public class LevelSelectButtonDisplay : MonoBehaviour {

	public GameObject DigitPF;
	public GameObject ClockPF;
	// Cups for GOLD, SILVER and BRONZE, in the order of GameController.Award.
	public Sprite[] cupSprites;
	public Sprite lockedSprite;

	public void setUp(int lvl) {
		addChild(DigitPF, new Vector3(-0.05f, 0.05f, 0)).GetComponent<NumberFrame>().show(lvl / 10);
		addChild(DigitPF, new Vector3(0.05f, 0.05f, 0)).GetComponent<NumberFrame>().show(lvl % 10);

		if (lvl > GameController.levelUnlocked) {
			BasicButton btn = GetComponent<BasicButton>();
			btn.unavailable = true;
			btn.up_sprite = lockedSprite;
			return;
		}

		GameController.Award award = GameController.GetLevelAward(lvl);
		if (award != GameController.Award.NONE) {
			GameObject cup = new GameObject("cup");
			cup.AddComponent<SpriteRenderer>().sprite = cupSprites[(int)award];
			cup.transform.position = transform.position + new Vector3(0.1f, -0.1f, 0);
			cup.transform.parent = transform;
		}

		float time = GameController.GetLevelTime(lvl);
		if (time > 0) {
			addChild(ClockPF, new Vector3(0, -0.1f, 0)).GetComponent<ClockControl>().setUp(time, award);
		}
	}

	GameObject addChild(GameObject prefab, Vector3 offset) {
		GameObject go = Instantiate(prefab);
		go.transform.position = transform.position + offset;
		go.transform.parent = transform;
		return go;
	}
}
