/*
 * Swings an axe as a pendulum about its parent wheel, and calls the controller's playerDied when
 * the player touches it by trigger or collision. The swing sound plays only while that wheel has
 * the player.
 */
using UnityEngine;

public class AxeControl : MonoBehaviour {
	GameController _gc;

	WheelControl _wc;

	float _angle;

	/// <summary>
	/// Sign of the angular acceleration. swing flips it on the side of zero the angle is on, so the
	/// axe is pulled back toward angle zero.
	/// </summary>
	int _dir = 1;
	float _accel = 3.0f;
	float _rotVel = 3.5f;
	float _lastVel;

	void Start() {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_wc = transform.parent.gameObject.GetComponent<WheelControl>();
	}

	public void setUp(Vector3 pos) {
		transform.position = pos;
	}

	void Update() {
		if (GameController.isPaused) {
			return;
		}

		swing();
	}

	void swing() {
		_rotVel += Time.deltaTime * (_dir * _accel);
		_angle += _rotVel;
		transform.localRotation = Quaternion.Euler(0, 0, _angle);

		if (_angle > 0) {
			// Plays the sound once per swing: on the first frame the velocity drops below -1 while
			// the angle is positive, as checked against the previous frame's velocity in _lastVel.
			if (_rotVel < -1.0f && _lastVel > -1.0f && _wc.withPlayer) {
				SoundManager.PlaySFX(SoundManager.SFXTypes.axe_swing, 1.0f, 1.0f, false, true);
			}
			_dir = -1;
		} else {
			if (_rotVel > 1.0f && _lastVel < 1.0f && _wc.withPlayer) {
				SoundManager.PlaySFX(SoundManager.SFXTypes.axe_swing, 1.0f, 0.95f, false, true);
			}
			_dir = 1;
		}

		_lastVel = _rotVel;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			_gc.playerDied();
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player") {
			_gc.playerDied();
		}
	}
}
