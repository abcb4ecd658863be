using UnityEngine;

/// <summary>
/// The player's death animation. While it runs exists is true; when it ends, unless the game is over,
/// the player may come back.
/// </summary>
public class GirlDeathControl : MonoBehaviour {

	public static bool exists;

	float _wait = 1.5f;

	void Awake() {
		exists = true;
	}

	void Update() {
		_wait -= Time.deltaTime;
		if (_wait > 0) {
			return;
		}

		exists = false;
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		if (gc.state != gc.GAME_OVER) {
			gc.resetAvail();
		}
		Destroy(gameObject);
	}
}
