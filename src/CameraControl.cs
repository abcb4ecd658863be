/*
 * Moves the camera through a LerpMovement component that it adds in Start, and layers brief random
 * shakes on top. Each target setter starts a new move only when x or y differs from the last
 * target, and each uses its own speed. followPlayer instead makes Update retarget the player every
 * frame, with x clamped on boss levels. The shake modes share one timer, and Update runs at most
 * one per frame, checking shake, then shakeX, then bigShake, and writes pos plus the offset
 * straight to the transform.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    Vector3 _target = new Vector3(0,0,-10);
    Vector3 _shakePos = new Vector3(0,0,0);
    
    public Vector3 pos;
    Vector3 _startPos;

    GameObject _targetObject;
    bool _shakeX;
    bool _shakeY;
    bool _shake;
    bool _bigShake;
    float _time;

    LerpMovement _m;

    void Start () {
        _shake = false;
        _bigShake = false;
        _time = 0;
        _shakeX = false;
        _shakeY = false;

        _target = new Vector3(0,0,-10);
        _shakePos = new Vector3(0,0,0);

        pos = transform.position;
        pos.z = -10;
        transform.position = pos;
        _startPos = pos;

        transform.position = pos;
        addMovementComponent();
    }

    void addMovementComponent() {

        if (_m!=null) {
            return;
        }
        _m = gameObject.AddComponent<LerpMovement>();
    }

    /// <summary>
    /// Every setter except setTargetButtonPos uses _m, so Start must have run first.
    /// </summary>
    public void holdCameraPos(float howLongFor) {
        _m.pauseMovement(howLongFor);
    }

    public void setTarget(Vector3 v3, float speed = 6f) {
        // Only x and y are compared, so a target that differs only in z is ignored.
        if (v3.x!=_target.x || v3.y!=_target.y) {
            _target = v3;
            _m.move(transform.position, _target, true, speed, 0.01f);
        }
    }

    public void setTargetV2(Vector2 v2) {
        if (v2.x!=_target.x || v2.y!=_target.y) {
            // Clearing the followed object stops Update from overriding this fixed target.
            if (_targetObject!=null) {
                _targetObject = null;
            }
            _target = new Vector3(v2.x, v2.y, -10);
            _m.move(transform.position, _target, true, 6, 0.01f);
        }
    }

    public void setTargetButtonPos(Vector2 v2, float speed) {

        // This setter can run before Start, so it creates the movement component itself.
        if (_m==null) {
            addMovementComponent();
        }

        if (v2.x!=_target.x || v2.y!=_target.y) {
            if (_targetObject!=null) {
                _targetObject = null;
            }
            _target = new Vector3(v2.x, v2.y, -10);
            _m.move(transform.position, _target, true, speed, 0.001f);
        }
    }

    public void abortMovement() {
        _m.isMoving = false;
    }

    public void setBossTopWheelPos(Vector2 v2) {
        if (v2.x!=_target.x || v2.y!=_target.y) {
            if (_targetObject!=null) {
                _targetObject = null;
            }
            _target = new Vector3(v2.x, v2.y, -10);
            _m.move(transform.position, _target, true, 1.5f, 0.01f);
        }
    }

    public void followPlayer(GameObject player) {
        _targetObject = player;
    }

    public void shakeCamera() {
        _time = 0.2f;
        _shake = true;
    }

    public void shakeCameraBig() {
        _time = 0.4f;
        _bigShake = true;
    }

    public void shakeCameraExplosion() {
        _time = 0.6f;
        _bigShake = true;
    }

    public void shakeX() {
        _time = 0.2f;
        _shakeX = true;
    }

    void Update () {

        if (_targetObject!=null) {
            _target = new Vector3(_targetObject.transform.position.x,_targetObject.transform.position.y,-10);

            // On boss levels x is capped at -0.2 until the boss is complete and is always floored
            // at -1.6. After completion, y stays at the camera's current height. A player at x 0.5
            // gives a target x of -0.2.
            if (GameController.bossLevel) {
                if (!GameController.bossComplete) {
                    if (_target.x > -0.2f) {
                        _target.x = -0.2f;
                    }
                } else {
                    _target.y = transform.position.y;
                }

                if (_target.x < -1.6f) {
                    _target.x = -1.6f;
                }
            }

            _m.move(transform.position, _target, true, 12f, 0.01f);
        }

        bool shaking = false;

        // Pausing zeroes the timer and the offset, so any running shake ends this frame. It also
        // sets shaking, so the camera stays pinned to pos instead of refreshing it.
        if (GameController.isPaused) {
            _shakePos = new Vector3(0,0,0);
            _time = 0;
            shaking = true;
        }

        int r;
        if (_shake) {

            r = Random.Range(-1, 2);
            // The offset is the remaining time times 0.1, applied on one axis in steps of -1, 0 or
            // 1. shakeCamera starts at 0.02 and fades, the big shake starts at 0.04 and the
            // explosion at 0.06. When the y step is 0, an x step is tried instead.
            float s = _time*0.1f;
            _shakePos.y = r*s;

            if (_shakePos.y==0) {
                int m = Random.Range(-1, 2);
                _shakePos.x = m*s;
            } else {
                _shakePos.x=0;
            }

            shaking = true;
            _time-=Time.deltaTime;
            if (_time<=0) {
                _time = 0;
                _shake = false;
                _shakePos = new Vector3(0,0,0);
            }
        } else if (_shakeX) {

            r = Random.Range(-1, 2);
            // The sideways shake uses a constant 0.01 offset on x only.
            float s = 0.01f;
            _shakePos.x = r*s;

            shaking = true;
            _time-=Time.deltaTime;
            if (_time<=0) {
                _time = 0;
                _shakeX = false;
            }
        } else if (_bigShake) {
    
            r = Random.Range(-1, 2);
            float s = _time*0.1f;
            _shakePos.y = r*s;

            if (_shakePos.y==0) {
                int m = Random.Range(-1, 2);
                _shakePos.x = m*s;
            } else {
                _shakePos.x=0;
            }

            shaking = true;
            _time-=Time.deltaTime;

            if (_time<=0) {
                _time = 0;
                _bigShake = false;
                _shakePos = new Vector3(0,0,0);
            }
        } else {
            // With no shake running, pos follows the transform, so the next shake starts from
            // wherever the movement left the camera.
            _shakePos = new Vector3(0,0,-10);

            if (!shaking) {
                pos = transform.position;
            }
        }

        if (shaking) {
            // Only x and y get the offset; z comes from pos.
            Vector3 newPos = pos;
            newPos.x+=_shakePos.x;
            newPos.y+=_shakePos.y;
            transform.position = newPos;
        }
    }

    void zoomOut(float levelWidth) {
    }
}
