using UnityEngine;

/// <summary>
/// Eases its object toward a target; with clamping on, the target is held inside the level's limits
/// and GameController.clampCameraToScreen.
/// </summary>
public class LerpMovement : MonoBehaviour {

	public bool isMoving;

	Vector3 _target;
	bool _clamp;
	float _speed;
	float _threshold;
	float _pause;
	bool _hasLimits;
	Vector2 _min, _max;
	GameController _gc;

	void Start() {
		GameObject g = GameObject.FindWithTag("GameController");
		if (g != null) {
			_gc = g.GetComponent<GameController>();
		}
	}

	public void move(Vector3 from, Vector3 to, bool clamp, float speed, float threshold) {
		transform.position = from;
		_target = to;
		_clamp = clamp;
		_speed = speed;
		_threshold = threshold;
		isMoving = true;
	}

	public void pauseMovement(float seconds) {
		_pause = seconds;
	}

	public void setLimits(Vector2 min, Vector2 max) {
		_min = min;
		_max = max;
		_hasLimits = true;
	}

	void Update () {
		if (_pause > 0) {
			_pause -= Time.deltaTime;
			return;
		}
		if (!isMoving) {
			return;
		}

		Vector3 target = _target;
		if (_clamp) {
			target = clamp(target);
		}

		Vector3 pos = Vector3.Lerp(transform.position, target, _speed * Time.deltaTime);
		if (Vector3.Distance(pos, target) <= _threshold) {
			pos = target;
			isMoving = false;
		}
		transform.position = pos;
	}

	Vector3 clamp(Vector3 p) {
		if (_hasLimits) {
			// A level narrower than the screen keeps the camera on its centre.
			p.x = _min.x > _max.x ? (_min.x + _max.x) * 0.5f : Mathf.Clamp(p.x, _min.x, _max.x);
		}
		if (_gc != null) {
			Vector2 c = _gc.clampCameraToScreen(new Vector2(p.x, p.y));
			p.x = c.x;
			p.y = c.y;
		}
		return p;
	}
}
