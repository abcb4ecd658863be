/*
 * Spins a cross around z at 30 degrees a second. While the parent WheelControl reports withPlayer,
 * it plays one of two wood squeaks at random intervals. setUp sets up every child tagged Part with
 * the sprite index, then uses the largest part width and height to shift pos from a top-left
 * corner to the centre. Start needs a parent holding a WheelControl, and pausing stops both the
 * rotation and the squeak timer.
 */
using UnityEngine;

public class CrossTurner : MonoBehaviour {

    int _dir = 1;
    float _angle;
    float _rotVel = 30;
    Vector2 _size;
    WheelControl _wc;

    float _sfxGap;

    void Start () {
        _wc = transform.parent.gameObject.GetComponent<WheelControl>();    
    }

    void playSqueek() {

        // The next squeak waits 3 s plus 0.2 times a value from Utils.randomDistribution.
        _sfxGap = 3.0f + Utils.randomDistribution(0, 10, 1)*0.2f;

        if (Utils.randomPosOrNeg() > 0) {
            SoundManager.PlaySFX(SoundManager.SFXTypes.wood_squeek_1, 0.3f, Utils.varyPitch() - 0.2f, false, true);
        } else {
            SoundManager.PlaySFX(SoundManager.SFXTypes.wood_squeek_2, 0.3f, Utils.varyPitch() - 0.2f, false, true);
        }
    }

    public void setUp(Vector3 pos, int dir, int spriteIndex) {

        _dir = dir;

        _angle = transform.localEulerAngles.z;
        _size = new Vector2(0,0);

        // The result includes this object's own transform, but only Part-tagged transforms are
        // used.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in children) {
            if (t.gameObject.tag == "Part") {
                t.gameObject.GetComponent<CrossPart>().setUp(spriteIndex);

                SpriteRenderer sr = t.gameObject.GetComponent<SpriteRenderer>();

                if (sr.bounds.size.x > _size.x) {
                    _size.x = sr.bounds.size.x;
                }

                if (sr.bounds.size.y > _size.y) {
                    _size.y = sr.bounds.size.y;
                }
            }
        }

        pos.x+=_size.x*0.5f;
        pos.y-=_size.y*0.5f;

        transform.position = pos;
    }
	
	void Update () {

        if (GameController.isPaused) {
            return;
        }

        rotateWithVelocity();

        if (_wc.withPlayer) {
            // _sfxGap starts at 0, so the first squeak plays on the first update with the player.
            if (_sfxGap > 0) {
                _sfxGap-=Time.deltaTime;
            } else {
                playSqueek();
            }
        }
    }

    void rotateWithVelocity() {
        // A dir of 1 decreases the z angle, and a dir of -1 increases it.
        _angle-=_dir*_rotVel*Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0,0,_angle);
    }
}
