/*
 * Drifts a cloud back and forth horizontally around its start point. setUp picks the sprite,
 * centres it, flips it at random and chooses the first direction. Update ramps the velocity toward
 * that direction, clamps it, and reverses the direction once the cloud is more than _maxDist past
 * its start. Because only the acceleration flips, the cloud overshoots before it turns back.
 */
using UnityEngine;

public class CloudControl : BasicObject {

    GameObject _m;
    GameController _gc;

    public Sprite[] sprites;
    
    float _vel;
    float _speed = 0.02f;
    float _maxVel = 1f;
    Vector2 _dir;
    Vector3 _startPos;

    float _levelWidth, _levelHeight;
    float _maxDist;
    bool _alternative;

    void Start () {

        _m = GameObject.FindWithTag("GameController");
        _gc = _m.GetComponent<GameController>();

        // Level size in world units.
        _levelWidth = _gc.numCols * GameController.TILE_SIZE;
        _levelHeight = _gc.numRows * GameController.TILE_SIZE;
        _maxDist = Utils.randomDistribution(1, 20, 1) * 0.01f;
        // This fixed 0.02 replaces the random distance from the line above.
        _maxDist = 0.02f;

        // The alpha set here depends on setUp having already marked the cloud as alternative.
        if (_alternative) {
            gameObject.GetComponent<AlphaControl>().currentAlpha = 0.4f;
        }
    }

    public void setUp(Vector3 pos, int spriteIndex) {

        // Indices above 5 mark an alternative cloud and map back into the array, so index 7 uses
        // sprite 1.
        if (spriteIndex > 5) {
            _alternative = true;
            spriteIndex-=6;
        }

        _sr.sprite = sprites[spriteIndex];
        float w = _sr.sprite.bounds.size.x;
        float h = _sr.sprite.bounds.size.y;

        _curPos = pos;
        _curPos.x+=w*0.5f;
        _curPos.y-=h*0.5f;

        transform.position = _curPos;
        _startPos = _curPos;

        scaleX(Utils.randomPosOrNeg());
        scaleY(Utils.randomPosOrNeg());

        // Normal clouds left of x 0 head right, and those at or right of it head left; alternative
        // clouds do the opposite.
        if (_curPos.x < 0) {
            if (!_alternative) {
                _dir.x = 1;
            } else {
                _dir.x = -1;
            }
        } else {
            if (!_alternative) {
                _dir.x = -1;
            } else {
                _dir.x = 1;
            }
        }
    }

    void Update () {

        _curPos = transform.position;

        _vel+=_dir.x*_speed*Time.deltaTime;

        if (Mathf.Abs(_vel) > 0.05f) {
            if (_vel > 0) {
                _vel = 0.05f;
            } else {
                _vel = -0.05f;
            }
        }

        _curPos.x+=_vel*Time.deltaTime;

        transform.position = _curPos;

        if (changeDir())  {
            _dir.x*=-1;
        }
    }

    bool changeDir() {

        if (_dir.x < 0) {
            // For example, a cloud starting at x 1.0 and moving left flips direction once x drops
            // below 0.98.
            if (_curPos.x + _maxDist < _startPos.x) {
                return true;
            }
        }

        if (_dir.x > 0) {
            if (_curPos.x - _maxDist > _startPos.x) {
                return true;
            }
        }

        return false;
    }
}
