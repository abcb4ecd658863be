using UnityEngine;

/// <summary>
/// The level select screen: one lvl_N button for each level, five to a row.
/// </summary>
public class LevelSelect : MonoBehaviour {

	public GameObject LevelButtonPF;

	private float _spacer = 0.4f;

	void Start() {
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		gc.state = gc.LEVEL_SELECT;
		gc.playGUISFX();

		for (int i = 1; i <= GameController.totalNumLevels; i++) {
			CreateLevelButton(i);
		}
	}

	private void CreateLevelButton(int i) {
		GameObject b = Instantiate(LevelButtonPF);
		b.name = "lvl_" + i;

		Vector3 pos = transform.position;
		pos.x += ((i - 1) % 5 - 2) * _spacer;
		pos.y -= ((i - 1) / 5 - 3.5f) * _spacer;
		b.transform.position = pos;
		b.transform.parent = gameObject.transform;

		b.GetComponent<LevelSelectButtonDisplay>().setUp(i);
	}
}
