/*
 * A bird that either perches on a wheel or crosses the screen in flight. A perched bird cycles
 * wait, caw and look animations until its parent wheel has the player, then detaches and flies
 * off. A bird set up as flying picks a climbing, gliding or level path from a random vertical
 * speed. Flying birds start checking for leaving the screen only after they pass the camera's
 * centre, and are destroyed once clear of it.
 */
using UnityEngine;

public class BirdControl : BasicObject {
	public enum State {
		WAIT,
		CAW,
		FLY,
		LOOK,
		GLIDE,
		FLAT_ACROSS
	}

	public Sprite[] waitSprites;
	public Sprite[] cawSprites;
	public Sprite[] flySprites;
	public Sprite[] glideSprites;
	public Sprite[] flyAcrossSprites;
	public Sprite[] lookSprites;

	Sprite[] _curSprites;

	float _halfWidth;
	float _halfHeight;

	int _index;
	int fps = 15;
	float _fGap;
	float _t;

	bool _canDetectOffScreen;

	State _state;
	float _waitTime = 1.0f;

	int _dir;

	Vector2 _vels;

	void Start() {
		_index = 0;
		_fGap = 1f / fps;
		_t = _fGap;
	}

	public void setUp(Vector3 pos, int dir, bool flying = false) {
		_curPos = pos;
		transform.position = _curPos;
		// WAIT is the enum's default value. Presetting CAW keeps setState(WAIT) from being skipped
		// by its same-state check, so the wait sprites and wait time are loaded.
		_state = State.CAW;
		if (!flying) {
			setState(State.WAIT);
			_vels = new Vector2(0, 0.1f);
		} else {
			_waitTime = 0;
			// The vertical speed picks the path: above 0.5 it climbs with FLY, below -0.5 it
			// glides down, and otherwise it flies level.
			float dy = Utils.randomDistribution(-1, 1, 1) * 0.6f;
			if (dy > 0.5f) {
				setState(State.FLY);
			} else if (dy < -0.5f) {
				setState(State.GLIDE);
			} else {
				setState(State.FLAT_ACROSS);
			}
			_vels = new Vector2(_dir * -2.0f, dy);
		}
		_dir = dir;
		translateStartPosition();

		if (_dir == -1) {
			scaleX(-1.0f);
		}
	}

	protected void translateStartPosition() {
		// Sizes are read from the sprite only on the first call. The move shifts right by half the
		// width and down by half the height, so a 0.4 by 0.2 sprite placed at (0,0) ends at
		// (0.2,-0.1).
		if (_halfWidth == 0) {
			getSpriteSize();
		}
		
		Vector3 curPos = transform.position;
		curPos.x += _halfWidth;
		curPos.y -= _halfHeight;
		transform.position = curPos;
	}

	protected void getSpriteSize() {
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_halfWidth = width * .5f;
		_halfHeight = height * .5f;
	}

	void setState(State newState) {
		if (_state == newState) {
			return;
		}
		
		_state = newState;
		_index = 0;
		// With _t at zero, the next frameDisplay call steps at once to index 1, so frame 0 shows
		// for a single Update.
		_t = 0.0f;

		if (newState == State.WAIT) {
			_curSprites = waitSprites;
			_waitTime = Utils.randomDistribution(1, 4, 1) * 0.5f;
		} else if (newState == State.FLY) {
			_curSprites = flySprites;
			if (Utils.isOnScreen(new Vector2(transform.position.x, transform.position.y))) {
				SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1.0f, Utils.varyPitch());
			}
		} else if (newState == State.GLIDE) {
			_curSprites = glideSprites;
		} else if (newState == State.FLAT_ACROSS) {
			_curSprites = flyAcrossSprites;
		} else if (newState == State.LOOK) {
			_curSprites = lookSprites;
		} else if (newState == State.CAW) {
			_curSprites = cawSprites;
			if (Utils.isOnScreen(new Vector2(transform.position.x, transform.position.y))) {
				SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1.0f, Utils.varyPitch());
			}
		}

		_sr.sprite = _curSprites[_index];
	}

	void frameDisplay() {
		bool frameChanged = false;

		_t -= Time.deltaTime;
		while (_t < 0) {
			_t += _fGap;
			_index++;
			frameChanged = true;
		}

		if (frameChanged) {
			// On wrap, WAIT picks CAW or LOOK at random only once its wait time has run out and
			// otherwise loops. CAW and LOOK return to WAIT, and FLY restarts at index 1, so its
			// frame 0 plays only the first time.
			if (_index >= _curSprites.Length) {
				_index = 0;

				if (_state == State.WAIT) {
					if (_waitTime <= 0) {
						if (Utils.randomPosOrNeg() > 0) {
							setState(State.CAW);
						} else {
							setState(State.LOOK);
						}
					}
				} else if (_state == State.CAW || _state == State.LOOK) {
					setState(State.WAIT);
				} else if (_state == State.FLY) {
					_index = 1;
				}
			}

			_sr.sprite = _curSprites[_index];
		}
	}

	void Update() {
		if (GameController.isPaused) {
			return;
		}
		
		if (_state == State.FLY || _state == State.FLAT_ACROSS || _state == State.GLIDE) {
			// A perched bird can take off with up to 0.5 s of wait left. It holds still here until
			// that runs out, then caws once. Birds set up as flying start with zero and skip this.
			if (_waitTime > 0) {
				_waitTime -= Time.deltaTime;
				if (_waitTime <= 0) {
					SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1.0f, Utils.varyPitch());
				}
				return;
			}
			frameDisplay();
			
			if (_state == State.FLAT_ACROSS || _state == State.GLIDE) {
				// Level and gliding paths move at a fixed 1.5 units per second horizontally. Every
				// path moves toward -_dir on x.
				_vels.x = 1.5f;
				_curPos = transform.position;
				_curPos.x -= _vels.x * _dir * Time.deltaTime;
				_curPos.y += _vels.y * Time.deltaTime;
				transform.position = _curPos;
			} else {
				// FLY ramps both speeds at 0.8 per second, capped at 2.0 horizontally and 0.6
				// vertically. A perched bird's vertical speed therefore climbs from 0.1 to 0.6 in
				// about 0.6 s.
				_vels.x += Time.deltaTime * 0.8f;
				if (_vels.x > 2.0f) {
					_vels.x = 2.0f;
				}
				_vels.y += Time.deltaTime * 0.8f;
				if (_vels.y > 0.6f) {
					_vels.y = 0.6f;
				}
				_curPos = transform.position;
				_curPos.x -= _vels.x * _dir * Time.deltaTime;
				_curPos.y += _vels.y * Time.deltaTime;
				transform.position = _curPos;
			}

			// Once enabled, the bird is destroyed when a point one unit behind it, on the side it
			// came from, is off screen.
			if (_canDetectOffScreen) {
				Vector2 pos = new Vector2(transform.position.x + _dir, transform.position.y);
				if (!Utils.isOnScreen(pos)) {
					Destroy(gameObject);
				}
			} else {
				// True once the bird has crossed the camera's x in its direction of travel; a caw
				// plays at that moment.
				if (_dir * (_curPos.x - Camera.main.transform.position.x) < 0) {
					_canDetectOffScreen = true;
					SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1.0f, Utils.varyPitch());
				}
			}
		} else {
			if (_waitTime > 0) {
				_waitTime -= Time.deltaTime;
			}
			
			frameDisplay();
			
			// When the parent wheel has the player, a wait time above 0.5 is first cut to 0.5. On
			// a later frame the bird switches to FLY, leaves the wheel and tilts one degree by
			// direction.
			if (transform.parent != null && transform.parent.gameObject.GetComponent<WheelControl>().withPlayer) {
				if (_waitTime > 0.5f) {
					_waitTime = 0.5f;
					return;
				}
				setState(State.FLY);
				transform.parent = null;

				Vector3 rot = transform.eulerAngles;
				rot.z = (_dir == 1 ? 1.0f : -1.0f);
				transform.eulerAngles = rot;
			}
		}
	}
}
