using UnityEngine;

/// <summary>
/// The level's clock, at the top-right of the screen: it counts while in game and not paused, and
/// restarts whenever GameController.resetClock is set.
/// </summary>
public class TimerInGame : BasicUI {

	GameController _gc;
	Generator _gen;
	float _time;

	void Start() {
		GameObject m = GameObject.FindWithTag("GameController");
		_gc = m.GetComponent<GameController>();
		_gen = m.GetComponent<Generator>();
		transform.localPosition = new Vector3(_gc.screenWidth * 0.5f - 0.25f, _gc.screenHeight * 0.5f - 0.15f, 10);
	}

	void Update() {
		if (_gc.resetClock) {
			_time = 0;
			_gc.resetClock = false;
		}
		if (_gc.state == _gc.IN_GAME && !GameController.isPaused) {
			_time += Time.deltaTime;
		}
	}

	public float getTime() {
		return _time;
	}

	/// <summary>
	/// The clock stops when the level is complete, so this is the time the level took.
	/// </summary>
	public float getTimeTaken() {
		return _time;
	}

	public GameController.Award GetAward() {
		float t = Mathf.Round(_time);
		if (t <= _gen.goldTime) {
			return GameController.Award.GOLD;
		} else if (t <= _gen.silverTime) {
			return GameController.Award.SILVER;
		} else if (t <= _gen.bronzeTime) {
			return GameController.Award.BRONZE;
		}
		return GameController.Award.NONE;
	}
}
