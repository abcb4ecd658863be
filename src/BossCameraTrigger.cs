/*
 * Asks the game controller to pan the camera to the top when the player enters this trigger.
 */
using UnityEngine;

public class BossCameraTrigger : MonoBehaviour {
	GameController _gc;

	void Start() {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}
	
	void Update() {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			_gc.panCameraToTop();
		}
	}
}
