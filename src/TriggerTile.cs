using UnityEngine;

/// <summary>
/// The level's exit and its water switch: the player touching one ends the level or drains the
/// water, once.
/// </summary>
public class TriggerTile : BasicObject {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && canTrigger) {
			trigger();
		}
	}

	public override void trigger() {
		canTrigger = false;
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		if (gameObject.name == "exit") {
			gc.levelComplete(transform);
		} else {
			gc.waterSwitchActivated();
		}
	}
}
