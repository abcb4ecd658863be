using UnityEngine;

/// <summary>
/// One digit: sprites holds the digits 0 to 9.
/// </summary>
public class NumberFrame : MonoBehaviour {

	public Sprite[] sprites;

	public void show(int n) {
		GetComponent<SpriteRenderer>().sprite = sprites[n];
	}
}
