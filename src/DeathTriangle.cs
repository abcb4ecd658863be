/*
 * A fragment that setUp makes visible, sets to opaque white, places and rotates. Each update it
 * then moves at its fixed velocity per second and fades, destroying itself once alpha reaches 0.
 * Update does nothing while the renderer is disabled.
 */
using UnityEngine;

public class DeathTriangle : MonoBehaviour {

    SpriteRenderer _sr;

    float _vx, _vy;
    Vector3 _curPos;
    protected float _alpha = 1;

    void Start() {

    }

    public void setUp(Vector3 pos, Vector2 vels, float angle) {

        _sr = GetComponent<Renderer>() as SpriteRenderer;
        _sr.enabled = true;
        _alpha = 1;
        _sr.color = new Color(1,1,1,_alpha);

        transform.position = pos;

        _curPos = pos;
        _vx = vels.x;
        _vy = vels.y;

        transform.rotation = Quaternion.Euler(0,0,angle);
    }

    void Update() {

        if (!_sr.enabled) {
            return;
        }

        _curPos = transform.position;
        _curPos.x+=_vx*Time.deltaTime;
        _curPos.y+=_vy*Time.deltaTime;
        transform.position = _curPos;

        // Alpha drops by 2 a second, so a fragment lasts about 0.5 s. The destroy comes on the
        // update after alpha reaches 0.
        if(_alpha>0){
            _alpha-=Time.deltaTime * 2f;
            _sr.color = new Color(1,1,1,_alpha);
        } else{
            Destroy(gameObject);
        }
    }
}
