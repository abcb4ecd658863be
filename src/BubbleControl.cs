/*
 * Floats a bubble upward until it passes the controller's waterline, then spawns a pop animation
 * at the waterline height and destroys itself.
 */
using UnityEngine;

public class BubbleControl : BasicObject {

    Vector2 _vels;

    GameController _gc;
    Generator _gen;

    float _floatForce = 0.6f;
    float _friction = 0.99f;

    void Start() {

        GameObject m = GameObject.FindWithTag("GameController");
        _gc = m.GetComponent<GameController>();
        _gen = m.GetComponent<Generator>();
    }

    void Update() {

        // Friction is applied once per update rather than per second, so horizontal drift decays
        // faster at higher frame rates.
        _vels.x*=_friction;

        // The float force only adds speed while the vertical velocity is below 0.8.
        if (_vels.y<0.8f) {
            _vels.y+=_floatForce*Time.deltaTime;
        }

        _curPos.x+=_vels.x*Time.deltaTime;
        _curPos.y+=_vels.y*Time.deltaTime;

        if (_curPos.y > _gc.waterline) {

            Vector3 p = transform.position;
            p.y = _gc.waterline;
            _gen.createBubblePopAnim(p);
            Destroy(gameObject);
        } else {
            transform.position = _curPos;
        }
    }

    public void setUp(Vector3 pos, Vector2 vels) {

        _curPos = pos;
        transform.position = _curPos;
        // Lowering the given vertical speed by 0.3 makes the bubble start slower, or sink briefly,
        // before it floats up.
        vels.y-=0.3f;
        _vels = vels;
    }
}
