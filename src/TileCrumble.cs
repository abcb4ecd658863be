using UnityEngine;

/// <summary>
/// Crumbles away shortly after the player touches it; resetTile brings it back.
/// </summary>
public class TileCrumble : BasicObject {

	float _wait = -1;

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player" && _wait < 0) {
			_wait = 0.3f;
			SoundManager.PlaySFX(SoundManager.SFXTypes.crumble, 0.7f, Utils.varyPitch());
		}
	}

	void Update() {
		if (_wait < 0) {
			return;
		}
		_wait -= Time.deltaTime;
		if (_wait < 0) {
			gameObject.SetActive(false);
		}
	}

	public void resetTile() {
		_wait = -1;
		gameObject.SetActive(true);
	}
}
