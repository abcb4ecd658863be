using UnityEngine;

public static class Utils {

	public static float distance(Vector2 a, Vector2 b) {
		return Vector2.Distance(a, b);
	}

	/// <summary>
	/// True when the point lies inside the main camera's view.
	/// </summary>
	public static bool isOnScreen(Vector2 pos) {
		Vector3 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
		Vector3 max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
		return pos.x >= min.x && pos.x <= max.x && pos.y >= min.y && pos.y <= max.y;
	}

	/// <summary>
	/// A random value from min to max, both included, in steps of step.
	/// </summary>
	public static float randomDistribution(float min, float max, float step) {
		int steps = Mathf.FloorToInt((max - min) / step);
		return min + Random.Range(0, steps + 1) * step;
	}

	public static int randomPosOrNeg() {
		return Random.Range(0, 2) == 0 ? -1 : 1;
	}

	public static float varyPitch() {
		return Random.Range(0.9f, 1.1f);
	}

	/// <summary>
	/// The point at angle degrees (counterclockwise from the x axis) on a circle of the given radius.
	/// </summary>
	public static Vector2 vectorFromAngle(float angle, float radius) {
		float r = angle * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(r) * radius, Mathf.Sin(r) * radius);
	}
}
