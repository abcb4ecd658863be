using UnityEngine;

/// <summary>
/// The mouse or touch, read the same way on every platform.
/// </summary>
public static class InputHandler {

	public static Vector3 touchPos {
		get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
	}

	public static bool touchDown {
		get { return Input.GetMouseButton(0); }
	}
}
