/*
 * Sets a part's sprite by index and resizes its existing BoxCollider2D to match that sprite's
 * bounds.
 */
using UnityEngine;

public class CrossPart : BasicObject {

    public Sprite[] sprites;

    public void setUp(int spriteIndex) {

        _sr.sprite = sprites[spriteIndex];

        getSpriteSize();
        setCollder();
    }

    void getSpriteSize() {
        // The size comes from the sprite's own bounds, so the object's scale isn't included.
        width = _sr.sprite.bounds.size.x;
        height = _sr.sprite.bounds.size.y;
    }

    void setCollder() {
        
        BoxCollider2D col = gameObject.GetComponent<BoxCollider2D>();
        Vector2 size = col.size;
        size.x = width;
        size.y = height;
        col.size = size;
    }
}
