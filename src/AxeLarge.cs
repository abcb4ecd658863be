/*
 * Holds a large axe still until the player comes within 1.6 units, then turns it steadily and
 * kills the player on contact.
 */
using UnityEngine;

public class AxeLarge : MonoBehaviour {
	GameController _gc;

	float _angle;

	GameObject _player;

	bool _active;

	int _dir = -1;
	float _accel = 20.0f;
	float _rotVel = 3.0f;
	float _maxVel = 3.0f;

	void Start() {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public void setUp(Vector3 pos) {
		pos.x += 0.04f;
		pos.y -= 0.04f;
		transform.position = pos;

		// Starts from the rotation the object already has, so turning continues from its placed
		// angle.
		_angle = transform.localEulerAngles.z;
	}

	void Update() {
		// The player is looked up lazily, and the frame it is found skips the distance check.
		if (_player == null) {
			_player = _gc.GetPlayer();
			return;
		}

		float dist = Utils.distance(transform.position, _player.transform.position);
		if (dist < 1.6f) {
			_active = true;
		}

		if (_active) {
			// With _dir -1 and _accel 20, the axe turns 20 degrees per second toward negative z.
			// _active is never cleared here, so it keeps turning.
			_angle += Time.deltaTime * (_dir * _accel);

			transform.localRotation = Quaternion.Euler(0, 0, _angle);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			_gc.playerDied();
			_angle = 0;

			transform.localRotation = Quaternion.Euler(0, 0, _angle);
		}
	}
}
