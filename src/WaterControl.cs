using UnityEngine;

/// <summary>
/// The water; its position is the surface. setNewWaterLevel moves the surface there, and the
/// GameController's waterline follows it.
/// </summary>
public class WaterControl : MonoBehaviour {

	float _speed = 0.5f;
	float _target;
	bool _moving;
	GameController _gc;

	void Start() {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public void setNewWaterLevel(float y) {
		_target = y;
		_moving = true;
	}

	void Update() {
		if (!_moving || GameController.isPaused) {
			return;
		}
		Vector3 p = transform.position;
		p.y = Mathf.MoveTowards(p.y, _target, _speed * Time.deltaTime);
		transform.position = p;
		_gc.waterline = p.y;
		_moving = p.y != _target;
	}
}
