/*
 * Plays a crab's idle animation in bursts: it waits, runs through the frames once at 15 fps, then
 * waits again for a random time. setUp places and centres the crab and mirrors it when dir is -1.
 */
using UnityEngine;

public class CrabControl : BasicObject {

    public enum State {IDLE, WALK};

    public Sprite[] idleSprites;
    public Sprite[] walkSprites;

    Sprite[] _curSprites;

    float _halfWidth;
    float _halfHeight;

    protected int _index;
    protected float _fGap;
    protected float _t;

    int fps = 15;

    int _dir;

    State _state;

    /// <summary>
    /// The first burst starts after 3 seconds.
    /// </summary>
    float _wait = 3;

    void Start() {

        _index = 0;
        _fGap = 1.0f / fps;
        _t = _fGap;   

        _state = State.IDLE;
        _curSprites = idleSprites;
        _sr.sprite = _curSprites[_index];
    }

    public void setUp(Vector3 pos, int dir) {

        _curPos = pos;
        transform.position = _curPos;

        _dir = dir;

        translateStartPosition();

        if (dir == -1) {
            scaleX(-1);
        }
    }

    protected void translateStartPosition() {
        
        // A half width of 0 means the sprite hasn't been measured yet. pos is treated as the
        // top-left corner and shifted to the centre.
        if (_halfWidth == 0) {
            getSpriteSize();
        }

        Vector3 p = transform.position;
        p.x+=_halfWidth;
        p.y-=_halfHeight;
        transform.position = p;
    }

    protected void getSpriteSize() {

        width = _sr.sprite.bounds.size.x;
        height = _sr.sprite.bounds.size.y;

        _halfWidth = width * 0.5f;
        _halfHeight = height * 0.5f;
    }

    void Update () {

        if (_wait>0) {
            _wait-=Time.deltaTime;
        } else {
            bool spriteChanged = false;

            _t-=Time.deltaTime;
            while (_t<0) {
                _t+=_fGap;
                _index++;
                spriteChanged = true;
            }

            // After the last frame the index wraps, and the new wait is half the value returned by
            // Utils.randomDistribution.
            if (_index >= _curSprites.Length) {
                _index = 0;
                _wait = Utils.randomDistribution(1, 5, 1)*0.5f;
            }

            if (spriteChanged) {
                _sr.sprite = _curSprites[_index];
            }
        }
    }
}
