using UnityEngine;

/// <summary>
/// One life in the HUD, along the top-left of the screen.
/// </summary>
public class HeartUI : BasicUI {

	public Sprite fullSprite;
	public Sprite emptySprite;
	public bool isFull;

	public void setUp(bool full, int index) {
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		transform.localPosition = new Vector3(gc.screenWidth * -0.5f + 0.15f + index * 0.2f, gc.screenHeight * 0.5f - 0.15f, 10);
		show(full);
	}

	public void heartLost() {
		show(false);
	}

	public void heartGained() {
		show(true);
	}

	void show(bool full) {
		isFull = full;
		_sr.sprite = full ? fullSprite : emptySprite;
	}
}
