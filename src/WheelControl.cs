using UnityEngine;

/// <summary>
/// A wheel the player rides: a sideways drag turns it while the player is in it, unless it is
/// locked. Everything parented to it turns with it.
/// </summary>
public class WheelControl : BasicObject {

	// Degrees turned for each world unit dragged.
	const float DRAG_TURN = 120f;
	const float AUTO_TURN_SPEED = 30f;

	public bool locked;
	// The wheel the player last rode: kept while she is between wheels or dead, so the wheel she
	// died in is still known, until another wheel takes her.
	public bool withPlayer;

	GameController _gc;
	float _angle;
	float _startAngle;
	bool _autoTurn;
	int _autoDir;
	bool _dragging;
	float _lastX;

	void Start() {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_startAngle = transform.localEulerAngles.z;
		_angle = _startAngle;
	}

	public bool isLocked() {
		return locked;
	}

	public void unlockWheel() {
		locked = false;
	}

	public void autoTurnActivate(int dir) {
		_autoTurn = true;
		_autoDir = dir;
	}

	public void resetRotation() {
		setAngle(_startAngle);
	}

	void setAngle(float a) {
		_angle = a;
		transform.localRotation = Quaternion.Euler(0, 0, _angle);
	}

	void Update() {
		if (GameController.isPaused) {
			return;
		}

		GameObject player = _gc.GetPlayer();
		bool inside = withPlayer;
		if (player != null) {
			inside = Utils.distance(player.transform.position, transform.position) <= radius;
			// A player that reaches this wheel rides it.
			if (inside && !_autoTurn && player.transform.parent != transform) {
				player.transform.parent = transform;
			}
			Transform parent = player.transform.parent;
			withPlayer = inside || withPlayer && (parent == transform || parent == null);
		}

		if (_autoTurn) {
			setAngle(_angle - _autoDir * AUTO_TURN_SPEED * Time.deltaTime);
			return;
		}

		if (inside && !locked && InputHandler.touchDown) {
			// Measured from the camera, so the camera following the player adds no turn.
			float x = InputHandler.touchPos.x - Camera.main.transform.position.x;
			if (_dragging && x != _lastX) {
				setAngle(_angle - (x - _lastX) * DRAG_TURN);
				_gc._removeTutorial = true;
			}
			_dragging = true;
			_lastX = x;
		} else {
			_dragging = false;
		}
	}
}
