/*
 * Base for level objects. It caches the SpriteRenderer and derives width, height and a collision
 * radius from the rendered bounds. It also offers mirroring helpers and an overridable trigger
 * hook that does nothing here.
 */
using UnityEngine;

public class BasicObject : MonoBehaviour {
	public int id;
	public bool canTrigger;
	public float radius;
	public float width;
	public float height;
	public float distLeft;
	public float distRight;
	public float distTop;
	public float distBtm;

	protected SpriteRenderer _sr;

	protected Vector3 _curPos;

	public bool active = true;

	void Awake() {
		_sr = GetComponent<SpriteRenderer>();
		width = _sr.bounds.size.x;
		radius = width * 0.5f;
		// Radius is half the rendered width plus a 0.08 margin, so a sprite 1.0 wide gives 0.58.
		radius += 0.08f;
		height = _sr.bounds.size.y;
	}

	void Update () {
	}

	public void scaleX(float val) {
		Vector3 curEulerAng = transform.eulerAngles;
		// An exact 1 or -1 mirrors by setting the y rotation to 0 or -180 and leaves localScale
		// alone. Any other value is written straight into localScale.x.
		if (val == 1) {
			transform.eulerAngles = new Vector3(curEulerAng.x, 0, curEulerAng.z);
		} else if (val == -1) {
			transform.eulerAngles = new Vector3(curEulerAng.x, -180, curEulerAng.z);
		} else {
			Vector3 temp = transform.localScale;
			temp.x = val;
			transform.localScale = temp;
		}
	}
	public void scaleY(float val) {
		Vector3 curEulerAng = transform.eulerAngles;
		// Same scheme on the y axis: 1 or -1 sets the x rotation to 0 or -180, and other values
		// set localScale.y.
		if (val == 1) {
			transform.eulerAngles = new Vector3(0, curEulerAng.y, curEulerAng.z);
		} else if (val == -1) {
			transform.eulerAngles = new Vector3(-180, curEulerAng.y, curEulerAng.z);
		} else {
			Vector3 temp = transform.localScale;
			temp.y = val;
			transform.localScale = temp;
		}
	}

	public virtual void trigger() {
	}
}
