/*
 * A bomb that attaches to any wheel it comes within reach of. It detaches into tunnel mode once it
 * is farther than its radius from that wheel, and explodes if it reaches a wheel while in tunnel
 * mode. A child background sprite is held unrotated. Bombs from a spawner are destroyed on
 * exploding and ask the spawner for the next one. Others are only deactivated, and reset can bring
 * them back.
 */
using UnityEngine;

public class Bomb : BasicObject {
	GameController _gc;

	public Sprite[] sprites;

	Rigidbody2D _rb;

	float _halfWidth;
	float _halfHeight;

	GameObject _bgObj;

	Vector3 _rot = new Vector3(0, 0, 0);

	Vector3 _startPos;

	Transform _pt;
	
	Generator _gen;

	bool _inTunnel;
	bool _fromSpawner;
	GameObject _spawner;

	void Start() {
		GameObject go = GameObject.FindWithTag("GameController");
		_gc = go.GetComponent<GameController>();
		_gen = go.GetComponent<Generator>();
		_rb = gameObject.GetComponent<Rigidbody2D>();
	}

	public void setUp(Vector3 pos, int spriteIndex) {
		_sr.sprite = sprites[0];

		// Kept so that reset and translateStartPosition can place the bomb back at the same point.
		_startPos = pos;
		translateStartPosition();

		_curPos = transform.position;

		createBG();
	}

	public void setSpawner(GameObject spawner) {
		_spawner = spawner;
		_fromSpawner = true;
	}

	void createBG() {
		_bgObj = new GameObject("bomb_bg");
		SpriteRenderer sr = _bgObj.AddComponent<SpriteRenderer>();
		sr.sprite = sprites[1];
		_bgObj.transform.position = gameObject.transform.position;
		_bgObj.transform.parent = gameObject.transform;
		sr.sortingLayerName = _sr.sortingLayerName;
		// Draws one sorting order below the bomb. Update keeps its world z rotation at zero while
		// the bomb turns with the wheel.
		sr.sortingOrder = _sr.sortingOrder - 1;
	}

	public void reset() {
		// Only restores the bomb while its parent wheel has the player, and needs the bomb to be
		// parented to an object with a WheelControl.
		if (!gameObject.transform.parent.gameObject.GetComponent<WheelControl>().withPlayer) {
			return;
		}

		gameObject.SetActive(true);

		// The body is made kinematic while it is moved and its velocity cleared, so it restarts
		// from rest before physics resumes.
		_rb.isKinematic = true;
		_rb.velocity = Vector2.zero;

		translateStartPosition();
		_curPos = transform.position;
		_inTunnel = false;

		_rb.isKinematic = false;
	}

	void translateStartPosition() {
		if (_halfWidth == 0) {
			getSpriteSize();
		}
		
		Vector3 curPos = _startPos;
		curPos.x += _halfWidth;
		curPos.y -= _halfHeight;
		transform.position = curPos;
	}
	
	void getSpriteSize() {
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_halfWidth = width * .5f;
		_halfHeight = height * .5f;
	}

	void parentWheelManager() {
		// With no wheel, it searches every frame. Once attached, moving farther than radius drops
		// the reference and sets tunnel mode.
		if (_pt == null) {
			GetWheel();
			if (_pt != null) {
				transform.parent = _pt;
			}
			return;
		}
		float dist = Utils.distance(transform.position, _pt.position);
		if (dist > radius) {
			_pt = null;
			_inTunnel = true;
		}
	}

	/// <summary>
	/// A wheel is reached within its radius plus 0.2, which becomes the radius once the bomb
	/// attaches to it. An in-tunnel bomb that reaches any wheel explodes.
	/// </summary>
	public void GetWheel() {
		float dist = 0;
		for (int i = 0; i < _gen.wheels.Count; i++) {
			GameObject go = _gen.wheels[i];
			dist = Utils.distance(transform.position,  go.transform.position);
			float wheelRadius = go.GetComponent<WheelControl>().radius + 0.2f;
			if (dist <= wheelRadius) {
				if (_inTunnel) {
					blowUp();
				} else {
					_pt = go.transform;
					transform.parent = _pt;
					radius = wheelRadius;
				}
			}
		}
	}

	public void blowUp() {
		_gen.addExplosion(transform.position);
		Camera.main.GetComponent<CameraControl>().shakeCameraExplosion();
		// Destroy takes effect at the end of the frame, so the spawner call after it still runs.
		if (_fromSpawner) {
			Destroy(gameObject);
			_spawner.GetComponent<BombSpawner>().triggerNextBomb();
		} else {
			gameObject.SetActive(false);
		}
	}
	
	void Update () {
		parentWheelManager();
		_rot = transform.eulerAngles;
		_rot.z = 0;
		_bgObj.transform.eulerAngles = _rot;

		if (_fromSpawner) {
			// A spawner bomb explodes by itself once the player is gone.
			if (_gc.GetPlayer() == null) {
				blowUp();
			}
		}
	}
}
