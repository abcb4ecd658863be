/*
 * A boss claw that visits, in list order, the generator's extras whose names equal the given name.
 * At each marker it parents itself to the wheel covering that point and starts in GRAB. GRAB holds
 * frame 0 until a point one unit below the claw is on screen, then plays through, with claw
 * sounds, into IDLE. A bomb hitting the claw unlocks its wheel, detonates the bomb and plays HIT.
 * In FALL the claw leaves its wheel and drops until below the next marker, grabs there, and is
 * destroyed after the last marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossClaw : MonoBehaviour {
	GameController _gc;
	Generator _gen;

	SpriteRenderer _sr;

	int _posIndex;
	Vector3 _nextPos;

	public enum State {
		IDLE,
		HIT,
		FALL,
		GRAB,
	}

	public Sprite[] idleSprites;
	public Sprite[] hitSprites;
	public Sprite[] fallSprites;
	public Sprite[] grabSprites;

	Sprite[] _curSprites;

	int _index;
	int fps = 10;
	float _fGap;
	float _t;

	bool _grabActive;

	public State _state;

	bool _playRattle;

	/// <summary>
	/// Delay before the rattle sound. It is set to 3 s when a claw whose name starts with Right
	/// finishes grabbing.
	/// </summary>
	float _wait = 1;

	List<Transform> _ts = new List<Transform>();

	void Start() {
		_index = 0;
		_fGap = 1f / fps;
		_t = _fGap;
	}

	public void setUp(string n, Generator gen, GameController gc) {
		_gen = gen;
		_gc = gc;
		_sr = gameObject.GetComponent<SpriteRenderer>();

		_posIndex = 0;

		// Null entries are skipped. Markers keep the extras list's order, which sets the visiting
		// order.
		for (int i = 0; i < _gen.extras.Count; i++) {
			GameObject go = _gen.extras[i];
			if (go == null) {
				continue;
			}
			if (go.name == n) {
				_ts.Add(go.transform);
			}
		}

		// Index 0 moves the claw onto the first marker and attaches it to a wheel. A name with no
		// markers destroys the claw here.
		setNewPos();

		_curSprites = grabSprites;
		_state = State.GRAB;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Bomb") {
			transform.parent.gameObject.GetComponent<WheelControl>().unlockWheel();
			coll.gameObject.GetComponent<Bomb>().blowUp();
			setState(State.HIT);
			SoundManager.PlaySFX(SoundManager.SFXTypes.boss_hit, 0.7f, Utils.varyPitch());
		} else if (coll.gameObject.tag == "Player") {
			_gc.playerDied();
		}
	}

	void Update() {
		if (GameController.isPaused) {
			return;
		}

		movementControl();
		frameDisplay();

		if (_playRattle) {
			if (_wait > 0) {
				_wait -= Time.deltaTime;
			} else {
				SoundManager.PlaySFX(SoundManager.SFXTypes.boss_rattle, 0.6f);
				_playRattle = false;
			}
		}
	}

	public void setState(State newState) {
		// Re-entering the current state is ignored, so a second bomb hit during HIT does not
		// restart that animation.
		if (_state == newState) {
			return;
		}
		
		_state = newState;

		if (newState == State.IDLE) {
			_curSprites = idleSprites;
			_index = 0;
			Quaternion rot = transform.rotation;
			rot.z = 0;
			transform.rotation = rot;
		} else if (newState == State.HIT) {
			_curSprites = hitSprites;
			_index = 0;
		} else if (newState == State.FALL) {
			_curSprites = fallSprites;
			_index = 0;
			transform.parent = null;
			// _vy is added to y once per Update unscaled, starting at 0.1 upward, and
			// movementControl lowers it by 0.5 per second.
			_vy = 0.1f;
		} else if (newState == State.GRAB) {
			_curSprites = grabSprites;
			_index = 0;
			Quaternion rot = transform.rotation;
			rot.z = 0;
			transform.rotation = rot;
			_grabActive = false;
		}
	}

	void frameDisplay() {
		bool frameChanged = false;
		
		_t -= Time.deltaTime;
		while (_t < 0) {
			_t += _fGap;
			_index++;
			frameChanged = true;
		}

		// GRAB holds frame 0 until movementControl sets _grabActive.
		if (_state == State.GRAB && !_grabActive) {
			_index = 0;
		}

		// IDLE and FALL loop. HIT and GRAB play once and go to IDLE, and clearing frameChanged
		// leaves the last frame on screen for this Update.
		if (_index >= _curSprites.Length) {
			if (_state == State.IDLE || _state == State.FALL) {
				_index = 0;
			} else {
				if (_state == State.GRAB) {
					if (gameObject.name.StartsWith("Right")) {
						_playRattle = true;
						_wait = 3f;
					}
				}
				setState(State.IDLE);
				frameChanged = false;
			}
		}

		if (frameChanged) {
			_sr.sprite = _curSprites[_index];

			if (_state == State.GRAB) {
				// Each sound plays only for the claw whose name matches, so a Left and Right pair
				// plays one each.
				if (_index == 6) {
					if (gameObject.name.StartsWith("Left")) {
						SoundManager.PlaySFX(SoundManager.SFXTypes.boss_claw_grab_1);
					}
				} else if (_index == 10) {
					if (gameObject.name.StartsWith("Right")) {
						SoundManager.PlaySFX(SoundManager.SFXTypes.boss_claw_grab_2);
					}
				}
			}
		}
	}

	float _vy;
	Vector3 _curPos;
	void movementControl() {
		if (_state == State.FALL) {
			_curPos = transform.position;
			_vy -= Time.deltaTime * 0.5f;
			_curPos.y += _vy;
			transform.position = _curPos;

			// Landing is passing below the next marker's y. setNewPos then snaps the claw onto
			// that marker.
			if (_curPos.y < _nextPos.y) {
				setState(State.GRAB);
				_posIndex++;
				setNewPos();
			}
		} else if (_state == State.GRAB) {
			if (!_grabActive) {
				// when is on screen
				Vector2 pos = new Vector2(transform.position.x, transform.position.y - 1);
				if (Utils.isOnScreen(pos)) {
					_grabActive = true;
				}
			}
		}
	}

	void setNewPos() {
		if (_posIndex >= _ts.Count) {
			Destroy(gameObject);
			return;
		}

		Vector3 nextPos = transform.position;
		nextPos.x = _ts[_posIndex].position.x;
		nextPos.y = _ts[_posIndex].position.y;
		transform.position = nextPos;

		setParent();

		// On the last marker, _nextPos keeps its previous value, that same marker when there is
		// more than one, lowered by 3. The final fall then ends 3 units below it, and the claw is
		// destroyed.
		if (_posIndex + 1 < _ts.Count) {
			_nextPos = _ts[_posIndex + 1].position;
		} else {
			_nextPos.y -= 3;
		}
	}

	void setParent() {
		for (int i = 0; i < _gen.wheels.Count; i++) {
			GameObject go = _gen.wheels[i];
			float dist = Utils.distance(transform.position, go.transform.position);
			// Every wheel whose radius covers the claw's point is taken in turn, so if several do,
			// the last one in the list becomes the parent.
			if (dist <= go.GetComponent<WheelControl>().radius) {
				transform.parent = go.transform;
			}
		}
	}
}
