/*
 * A heart pickup that loops its normal animation until the player's trigger touches it. It then
 * tells the controller a heart was collected, plays its collected animation once on the Anim
 * sorting layer, and destroys itself after the last frame. setUp places and centres it, and
 * removes it at once when ads are reported as removed. Update also resets the z rotation every
 * frame to keep the heart upright.
 */
using UnityEngine;

public class Collectable : BasicObject {

    GameController _gc;

    public enum State {NORM, COLLECTED};

    float _halfWidth;
    float _halfHeight;

    public Sprite[] normSprites;
    public Sprite[] collectedSprites;

    Sprite[] _curSprites;

    protected int _index;
    protected float _fGap;
    protected float _t;
    State _state;

    int fps = 15;

    void Start() {

        _gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        _index = 0;
        _fGap = 1.0f / fps;
        _t = _fGap;   
    }

    public void setUp(Vector3 pos) {

        _curPos = pos;
        transform.position = _curPos;

        _state = State.NORM;
        _curSprites = normSprites;

        translateStartPosition();

        if (AdsManager.instance.AreAdsRemoved()) {
            Destroy(gameObject);
        }
    }

    protected void translateStartPosition() {
        
        // A half width of 0 means the sprite hasn't been measured yet.
        if (_halfWidth == 0) {
            getSpriteSize();
        }

        Vector3 p = transform.position;
        // pos is treated as the top-left corner, and shifting by half the size centres the sprite.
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

    void setState(State newState) {

        if(_state == newState){
            return;
        }

        _state = newState;

        _index = 0;
        // With _t at 0, the next frameDisplay advances at once, so frame 0 of the new animation
        // shows for only one update.
        _t = 0;
        if (_state == State.NORM) {
            _curSprites = normSprites;
        } else if (newState == State.COLLECTED) {
            _curSprites = collectedSprites;
            _sr.sortingLayerName = "Anim";
        }

        _sr.sprite = _curSprites[_index];
    }

    void frameDisplay() {

        if (_curSprites == null) {
            return;
        }

        bool spriteChanged = false;

        _t-=Time.deltaTime;
        while (_t<0) {
            _t+=_fGap;
            _index++;
            spriteChanged = true;
        }

        if (spriteChanged) {

            // The index wraps before the destroy so the sprite assignment below stays in range;
            // Destroy takes effect after the current update.
            if (_index >= _curSprites.Length) {
                _index = 0;
                if (_state == State.COLLECTED) {
                    Destroy(gameObject);
                }
            } 
        }

        if (spriteChanged) {
            _sr.sprite = _curSprites[_index];
        }
    }

    void OnTriggerEnter2D(Collider2D other) {

        if (other.tag == "Player") {
            // Only a NORM heart counts, so repeated triggers during the collected animation add
            // nothing more.
            if (_state==State.NORM) {
                _gc.heartCollected();
                setState(State.COLLECTED);
            }
        }
    }

    void Update () {
        frameDisplay();

        Vector3 s = transform.eulerAngles;
        s.z = 0;
        transform.eulerAngles = s;
    }
}
