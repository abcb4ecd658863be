using UnityEngine;

/// <summary>
/// A hatch on a wheel that releases bombs. When its parent wheel first gains the player, it waits
/// 0.5 s, then animates from frame 8 at 10 fps. The hatch sound plays at frame 11 and a bomb is
/// created at frame 16. It re-arms after the wheel loses the player. Bomb.blowUp calls
/// triggerNextBomb, which replays the whole animation with no wait if the wheel is locked.
/// </summary>
public class BombSpawner : BasicObject {
	GameController _gc;
	GameObject _player;

	public Sprite[] sprites;
	int _spriteIndex;

	protected int fps = 10;
	protected float _fGap;
	protected float _t;

	protected float _halfWidth;
	protected float _halfHeight;

	bool _animating;

	public GameObject BombPF;

	GameObject _bomb;

	float _wait = 0.5f;

	bool _parentActive;

	void Start() {
		GameObject go = GameObject.FindWithTag("GameController");
		_gc = go.GetComponent<GameController>();

		_fGap = 1f / fps;
		_t = _fGap;
		_animating = false;
	}

	public void setUp(Vector3 pos, float xScale = 1, float yScale = 1) {
		_curPos = pos;
		// Nudged 0.04 left before the half-size offset that places the sprite's corner at pos.
		_curPos.x -= 0.04f;
		transform.position = _curPos;

		_spriteIndex = 0;
		_animating = false;
		_sr.sprite = sprites[_spriteIndex];

		translateStartPosition();

		if (xScale != 1) {
			scaleX(xScale);
		}
		if (yScale != 1) {
			scaleY(yScale);
		}
	}

	protected void translateStartPosition() {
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
	
	void Update() {
		if (GameController.isPaused) {
			return;
		}
		
		if (_animating) {
			if (_wait > 0) {
				_wait -= Time.deltaTime;
			} else {
				frameDisplay();
			}
		} else if (!_parentActive) {
			// Arms once per arrival of the player. _parentActive stays true until the wheel loses
			// the player, so the animation does not restart while the player stays.
			if (transform.parent.gameObject.GetComponent<WheelControl>().withPlayer) {
				_parentActive = true;
				_animating = true;
				// Starting at frame 8 means the first bomb comes about 0.8 s (eight frames at 10
				// fps) after the 0.5 s wait.
				_spriteIndex = 8;

				_wait = 0.5f;
			}
		} else {
			if (!transform.parent.gameObject.GetComponent<WheelControl>().withPlayer) {
				_parentActive = false;
			}
		}
	}

	void frameDisplay() {
		bool frameChanged = false;
		
		_t -= Time.deltaTime;
		while (_t < 0) {
			_t += _fGap;
			_spriteIndex++;
			frameChanged = true;
		}
		
		// Wrapping before the sprite is drawn keeps the index inside the array and ends the
		// animation.
		if (_spriteIndex >= sprites.Length) {
			_spriteIndex = 0;
			_animating = false;
		}
		
		if (frameChanged) {
			// With no player, the index is held at 15, so each next step lands on 16 again and
			// rechecks until a player exists.
			if (_spriteIndex == 16) {
				// generate
				if (_gc.GetPlayer() == null) {
					_spriteIndex = 15;
				} else {
					generateBomb();
				}
			}

			if (_spriteIndex == 11) {
				SoundManager.PlaySFX(SoundManager.SFXTypes.bomb_hatch, 0.7f);
			}

			_sr.sprite = sprites[_spriteIndex];
		}
	}

	public void triggerNextBomb() {
		// On an unlocked wheel, no further bomb is made until the hatch re-arms through Update.
		if (!transform.parent.gameObject.GetComponent<WheelControl>().isLocked()) {
			return;
		}

		_animating = true;
		_spriteIndex = 0;

		_wait = 0.0f;
	}

	void generateBomb() {
		GameObject bmb = Instantiate(BombPF);
		Vector3 pos = transform.position;
		// The bomb starts left by half the width and up by 0.8 of half the height from the hatch's
		// centre. Bomb.setUp then shifts it again by its own half size, and it shares the hatch's
		// wheel parent.
		pos.x -= _halfWidth;
		pos.y += (_halfHeight * 0.8f);
		bmb.GetComponent<Bomb>().setUp(pos, 0);
		bmb.GetComponent<Bomb>().setSpawner(gameObject);
		bmb.transform.parent = transform.parent;
	}
}
