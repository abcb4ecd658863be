/*
 * Keeps its sprite hidden for 7 seconds, then cycles through the sprites at fps frames per second.
 * At the end of each loop it destroys itself once GameController._removeTutorial is true, a flag
 * that Start clears.
 */
using UnityEngine;

public class TutorialControl : BasicUI {

	private GameController _gc;
	public Sprite[] sprites;
	protected int _index;
	protected float _fGap;
	protected float _t;
	public int fps = 15;

	protected float _wait = 7;

	// Use this for initialization
	void Awake () {

		_sr = GetComponent<SpriteRenderer>();
		_sr.enabled = false;

		_index = 0;
		// With fps 15, each frame lasts about 0.0667 seconds.
		_fGap = 1f/fps;
		_t = _fGap;


	}

	void Start(){

		GameObject obj = GameObject.FindWithTag("GameController");
		_gc = obj.GetComponent<GameController>();
		_gc._removeTutorial = false;

	}
	
	// Update is called once per frame
	void Update () {

		if (_wait > 0){

			_wait -= Time.deltaTime;
			if (_wait <=0){
				_sr.enabled = true;
			}
			return;
		}

		bool change = false;
		_t -= Time.deltaTime;
		// A long frame can step forward several sprites at once: a deltaTime of 0.2 seconds
		// advances three.
		while (_t < 0)
		{
			_t += _fGap;
			_index++;
			change = true;
		}
		
		// The index wraps to 0, so destruction is checked only at the end of a loop.
		if (_index >= sprites.Length)
		{
			_index = 0;
			if (_gc._removeTutorial){
				Destroy(this.gameObject);
			}
		}
		
		if (change)
		{
			_sr.sprite = sprites[_index];
		}
		
	}
}
