using UnityEngine;

/// <summary>
/// Keeps the sprite's alpha at currentAlpha.
/// </summary>
public class AlphaControl : MonoBehaviour {

	public float currentAlpha = 1;

	void Update () {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		Color c = sr.color;
		c.a = currentAlpha;
		sr.color = c;
	}
}
