/*
 * Steps through a sprite array at fps frames per second. It loops back to frame zero and sets
 * animComplete, or destroys its object after one pass when oneShot is set.
 */
using UnityEngine;

public class BasicAnim : MonoBehaviour {
	public Sprite[] sprites;
	public bool oneShot;

	public bool animComplete;

	protected int _index;
	protected float _fGap;
	protected float _t;
	protected SpriteRenderer _sr;

	public int fps = 15;

	void Awake () {
		_sr = GetComponent<SpriteRenderer>();
		
		_index = 0;
		// fps is read only here, so changing it after Awake has no effect.
		_fGap = 1f / fps;
		_t = _fGap;
		
		animComplete = false;
	}
	
	public void SetFirstFrame (int fn) {
		_index = fn;
	}

	void Update () {
		bool frameChanged = false;

		_t -= Time.deltaTime;
		// Catches up several frames after a long frame. At 15 fps the gap is about 0.067 s, so a
		// 0.2 s frame advances the index by about three.
		while (_t < 0) {
			_t += _fGap;
			_index++;
			frameChanged = true;
		}

		if (_index >= sprites.Length) {
			_index = 0;
			animComplete = true;
			if (oneShot) {
				Destroy(gameObject);
			}
		}
		
		if (frameChanged) {
			_sr.sprite = sprites[_index];
		}
	}
}
