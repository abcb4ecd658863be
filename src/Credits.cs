/*
 * Credits panel that sets the controller state to CREDITS and scrolls vertically under touch.
 * While touching, each frame's change in touch y becomes the velocity. After release, velocity
 * decays by the friction factor; below _minVelY the panel picks a button as target and eases
 * toward it, capped at _minVelY per frame unless scrolling into start. Position is clamped between
 * _minY and _maxY. When this object's sprite is hidden, the background wraps by one sprite height.
 * Buttons are named lvl_<n>, which BasicButton reads as level selectors.
 */
using UnityEngine;
	using System.Collections.Generic;

	using System;

public class Credits : MonoBehaviour {

	private float _targetY = 100f;
	private float _friction = 0.92f;
	private float _minVelY = 0.03f;
	
	private GameController _gc;
	
	public GameObject LevelButtonPF;
	private List<GameObject> _btns;
	
	private GameObject _bg;
	public Sprite bgSprite;
	
	private SpriteRenderer _sr;
	
	private float _totalBtnDistance;
	private float _startPosY;
	private float _spacerY;
	
	private float _maxY;
	private float _minY;
	
	private float _targetYAdjust;
	
	private bool _moveToTarget;
	
	private float _velY;
	
	private bool _isTouching;
	private float _lastTouchPosY;
	
	private bool _scrollDisabled;
	private bool _scrollingIntoStart;
	
    void Start()
    {
		GameObject gameController = GameObject.FindWithTag("GameController");
        if(gameController != null){
            _gc = gameController.GetComponent<GameController>();
			_gc.state = _gc.CREDITS;
        }
        
		_gc.playGUISFX();
        _sr = gameObject.GetComponent<SpriteRenderer>();
		
		_scrollDisabled = true;
		_isTouching = false;
		_scrollingIntoStart = false;

		_startPosY = 0.52f;
		// World y of the bottom viewport edge plus 1.3: the line that snap targets align a button
		// to.
		_targetYAdjust = Camera.main.ViewportToWorldPoint(new Vector3(1,0,0)).y+1.3f;
		
		_totalBtnDistance = 0;
	}

	private void CreateLevelButton(int i){
		GameObject b = Instantiate(LevelButtonPF);
		
		b.name = "lvl_" + i;
		
		LevelSelectButtonDisplay bd = b.GetComponent<LevelSelectButtonDisplay>();
		bd.setUp(i);
		
		float btnH = b.GetComponent<SpriteRenderer>().sprite.bounds.size.y*0.492f;

		Vector3 startPos = transform.position;
		startPos.y = _startPosY;
		// Each button n sits 3*btnH*(n-1) below _startPosY, so with btnH 0.5, button 3 is 3.0
		// below.
		startPos.y -= btnH * 3 * (i-1);
		
		b.transform.position = startPos;
		b.transform.parent = gameObject.transform;
		
		_btns.Add(b);
		
		// After each call, _targetY lines up the most recently created button with _targetYAdjust.
		_targetY = -b.transform.localPosition.y + _targetYAdjust;
		
		_totalBtnDistance += btnH * 3 * (i-1);
	}

    private void Update()
    {
		
		if(_scrollDisabled){
			return;
		}
		
		if(InputHandler.touchDown){
			if(!_isTouching){
				_isTouching = true;
				_lastTouchPosY = InputHandler.touchPos.y;
			}else{
				_velY = InputHandler.touchPos.y - _lastTouchPosY;
				_lastTouchPosY = InputHandler.touchPos.y;
			}
		}else{
			_isTouching = false;
		}
		
		Vector3 pos = transform.position;
		
		if(_isTouching){
			_moveToTarget = false;
		}else{
		
			if(Mathf.Abs(_velY) < _minVelY && !_moveToTarget){
				SetTargetY();
				_moveToTarget = true;
			}
		
			if(_moveToTarget){
				// Easing speed scales with the remaining distance, frame time and button count: 2
				// units away at 0.02 s with 5 buttons gives 0.2, which is then capped to 0.03.
				_velY = (_targetY - pos.y) * Time.deltaTime * (_btns.Count);
				
				if(!_scrollingIntoStart && Mathf.Abs(_velY) > _minVelY){
					if(_velY > 0){
						_velY = _minVelY;
					}else{
						_velY = -_minVelY;
					}
				}
			}
		}
		
		// Below 0.001 the motion stops, snapping exactly onto the target and ending any
		// scroll-into-start.
		if(Mathf.Abs(_velY) < 0.001f){
			_velY = 0;
			if(_moveToTarget){
				pos.y = _targetY;
			}
			
			if(_scrollingIntoStart){
				_scrollingIntoStart = false;
			}
		}
		
		pos.y += _velY;
		
		
		if(pos.y < _minY){
			pos.y = _minY;
		}
		if(pos.y > _maxY){
			pos.y = _maxY;
		}

		transform.position = pos;
		
		if(!_sr.enabled){
			Vector3 bgPos = _bg.transform.position;
			Vector3 bgPosLocal = _bg.transform.localPosition;
			
			float bgSize = bgSprite.bounds.size.y ;
			
			// Shifts the background by one sprite height whenever its world y passes half a height
			// up or down, so one sprite appears to repeat.
			if(bgPos.y > bgSize*0.5f){
				bgPosLocal.y -= bgSize;
				_bg.transform.localPosition = bgPosLocal;
			}else if(bgPos.y < -bgSize*0.5f){
				bgPosLocal.y += bgSize;
				_bg.transform.localPosition = bgPosLocal;
			}
			
		}
		
		
		_velY *= _friction;
		
    }
	
	
	
	/// <summary>
	/// Keeps a button whenever its signed offset from _targetYAdjust is below the absolute value of
	/// the last kept one, starting at 100; offsets 0.5, -0.2, 0.1 pick the third. The target is the
	/// panel y that puts that button on the line.
	/// </summary>
	private void SetTargetY(){
		float delta = 100f;
		for(int i = 0; i < _btns.Count; i++){         
            GameObject o = _btns[i];
			
			float dist = _targetYAdjust - o.transform.position.y;			
			if(dist < Mathf.Abs(delta)){
				delta = dist;				
				_targetY = -o.transform.localPosition.y + _targetYAdjust;
			}
		}
	}
}
