using UnityEngine;

/// <summary>
/// A tile that the physics moves (slide, openBox, tileMove); resetPos puts it back where it started.
/// </summary>
public class Tile : BasicObject {

	Vector3 _startPos;
	Quaternion _startRot;

	void Start() {
		_startPos = transform.localPosition;
		_startRot = transform.localRotation;
	}

	public void resetPos() {
		transform.localPosition = _startPos;
		transform.localRotation = _startRot;
	}
}
