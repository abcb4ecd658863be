/*
 * Moves a boss down a column of wheel transforms taken from the generator, dropping one wheel each
 * time a claw is hit. Unless the game is paused, Update runs three steps in order. stateManager
 * turns IDLE into HIT when either claw is in HIT, movementControl applies the falling motion, and
 * frameDisplay steps the frames and turns a finished HIT animation into FALL. Entering FALL sets
 * both claws to FALL and, from the last wheel, reports that the boss level is complete. Landing
 * returns the boss to IDLE at the next wheel, and passing the last wheel destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossControl : MonoBehaviour {

    public enum State {IDLE, HIT, FALL};

    GameController _gc;
    Generator _gen;

    SpriteRenderer _sr;
    int _posIndex;
    Vector3 _nextPos;
    BossClaw _leftClaw, _rightClaw;

    public Sprite[] idleSprites;
    public Sprite[] hitSprites;
    public Sprite[] fallSprites;

    Sprite[] _curSprites;
    int _index;
    float _fGap;
    float _t;
    State _state;

    int fps = 10;

    List<Transform> _ts = new List<Transform>();

    Vector3 _curPos;
    float _vy;

    void Start() {

        _index = 0;
        // At 10 fps each frame lasts 0.1 s, and starting _t at one gap delays the first frame
        // advance by that long.
        _fGap = 1.0f / fps;
        _t = _fGap;
    }

    /// <summary>
    /// setUp must run before Update, because it fills the wheel list and fetches the renderer.
    /// </summary>
    public void setUp(Generator gen, GameController gc, BossClaw leftClaw, BossClaw rightClaw) {

        _gen = gen;
        _gc = gc;
        _leftClaw = leftClaw;
        _rightClaw = rightClaw;
    
        _posIndex = 0;

        _sr = gameObject.GetComponent<SpriteRenderer>();
        
        // Null wheel entries are skipped, so _posIndex counts only the wheels that exist.
        for(int i=0; i<_gen.wheels.Count; i++) {
            
            GameObject g = _gen.wheels[i];
            if (g!=null) {
                _ts.Add(g.transform);
            }
        }

        setNewPos();

        _curSprites = idleSprites;
        _state = State.IDLE;
    }

    void Update() {

        if (GameController.isPaused) {
            return;
        }

        stateManager();
        movementControl();
        frameDisplay();
    }

    void setState(State newState) {

        // Returning early on the same state keeps the frame index from resetting on every update
        // while a claw stays in HIT.
        if (_state==newState) {
            return;
        }
        _state = newState;

        if (_state==State.IDLE) {

            _curSprites = idleSprites;
            _index = 0;
        } else if (newState == State.HIT) {

            _curSprites = hitSprites;
            _index = 0;
        } else if (newState == State.FALL) {

            _curSprites = fallSprites;
            if (_leftClaw != null) {
                _leftClaw.setState(BossClaw.State.FALL);
            }
            if (_rightClaw != null) {
                _rightClaw.setState(BossClaw.State.FALL);
            }
            _index = 0;
            // _vy is added once per update, not per second. It starts at 0.1 and loses
            // deltaTime*0.5 each update, so at 60 updates a second the boss rises for about 12
            // updates before it drops.
            _vy = 0.1f;

            // Completion is reported when the fall from the last wheel starts, not when it lands.
            if (_posIndex == _ts.Count-1) {
                _gc.bossLevelComplete();
            }
        }
    }

    void stateManager() {

        if (_state == State.IDLE) {
            if (_leftClaw._state==BossClaw.State.HIT || _rightClaw._state==BossClaw.State.HIT) {
                setState(State.HIT);
            }
        }
    }

    void frameDisplay() {

        bool spriteChanged = false;

        _t-=Time.deltaTime;
        while (_t<0) {
            _t+=_fGap;
            _index++;
            spriteChanged = true;
        }

        // HIT plays once and then switches to FALL, and the FALL setState resets the index to 0;
        // all other states loop.
        if (_index >= _curSprites.Length) {
            if (_state == State.HIT) {
                setState(State.FALL);
            } else {
                _index = 0;
            }
        }

        if (spriteChanged) {
            _sr.sprite = _curSprites[_index];
        }
    }

    void movementControl() {

        if (_state == State.FALL) {
            _curPos = this.transform.position;
            _vy-=Time.deltaTime*0.5f;
            _curPos.y+=_vy;
            this.transform.position = _curPos;

            // Landing is detected only once the boss drops below its place at the next wheel; x is
            // never changed during the fall.
            if (_curPos.y<_nextPos.y) {
                setState(State.IDLE);
                _posIndex++;
                setNewPos();
            }
        }
    }

    void setNewPos() {

        if (_posIndex >= _ts.Count) {
            Destroy(gameObject);
            return;
        }

        Vector3 v3 = this.transform.position;
        v3.x = _ts[_posIndex].position.x;
        v3.y = _ts[_posIndex].position.y;
        // The boss rests 2.45 units below each wheel, and _nextPos uses the same offset so the
        // landing lines up.
        v3.y-=2.45f;
        this.transform.position = v3;

        if (_posIndex + 1 < _ts.Count) {
            _nextPos = _ts[_posIndex+1].position;
            _nextPos.y-=2.45f;
        } else {
            // After the last wheel the target is below the level: for 100 rows, 100 * TILE_SIZE *
            // -0.5 - 2.5 = -6.5.
            _nextPos.y = _gc.numRows * GameController.TILE_SIZE * -0.5f;
            _nextPos.y-=2.5f;
        }
    }
}
