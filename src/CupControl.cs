/*
 * Plays the cup's sprite animation at 15 frames per second with a sound at start; the renderer
 * stays hidden until frame index 10, and animComplete is set once the index passes the last
 * sprite.
 */
using UnityEngine;

public class CupControl : MonoBehaviour {

	private int fps = 15;
	public Sprite[] sprites;
	private int _index;
	
	private float _fGap;
	private float _t;
	
	private SpriteRenderer _sr;
	
	public bool animComplete;
	
    void Awake(){
		_sr = GetComponent<SpriteRenderer>();
		
		_index = 0;
		
		_fGap = 1f/fps;
		_t = _fGap;
		
		animComplete = false;

	}
	
	void Start () {
	
		SoundManager.PlaySFX(SoundManager.SFXTypes.cupTing,1,1,false,false  );
		
		_sr.enabled = false;
	
	}
	
	public void SetFirstFrame(int fn){
		_index = fn;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(animComplete){
			return;
		}
		
		bool frameChanged = false;
		
		_t -= Time.deltaTime;
		// Can advance several frames in one update: 0.15 s against a 1/15 s gap advances two
		// frames.
		while(_t < 0 ){
			_t += _fGap;
			_index++;
			
			frameChanged = true;
			
			if(_index == 10){
				_sr.enabled = true;
			}
			
		}
		
		if(_index >= sprites.Length){
			
			animComplete = true;
			frameChanged = false;
		}
		
		if(frameChanged){
			_sr.sprite = sprites[_index];
		}
	}
}
