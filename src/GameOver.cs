/*
 * Game-over panel that moves to the camera's centre, 0.1 lower, and hides its own and every child
 * sprite in Start, then shows them all again after 0.5 seconds.
 */
using UnityEngine;

public class GameOver : BasicUI {

	private float _wait = 0.5f;

	// Use this for initialization
	void Start () {
		
		Vector3 newPos = transform.position;
		newPos.x = Camera.main.transform.position.x;
		newPos.y = Camera.main.transform.position.y;
		newPos.y -= 0.1f;
		transform.position = newPos;
		
		_sr.enabled = false;
		// GetComponentsInChildren also returns this object's own renderer.
		SpriteRenderer[] sprs = gameObject.GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer s in sprs){
			s.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!_sr.enabled){
			_wait -= Time.deltaTime;
			if(_wait <= 0){
				_sr.enabled = true;
				
				SpriteRenderer[] sprs = gameObject.GetComponentsInChildren<SpriteRenderer>();
		
				foreach(SpriteRenderer s in sprs){
					s.enabled = true;
				}
				
			}
		}
	}
}
