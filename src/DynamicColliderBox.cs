/*
 * Adds a BoxCollider2D sized to the sprite in Start. disable and reEnable switch the collider
 * along with a dormant flag. toggleCollider is ignored while dormant, so a disabled collider stays
 * off. All three methods use the collider made in Start, so Start must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderBox : DynamicColliderBasic {

    BoxCollider2D _col;

    bool dormant;

    List<Vector2> _corners = new List<Vector2>();

    void Start () {

        _col = gameObject.AddComponent<BoxCollider2D>();

        width = _sr.sprite.bounds.size.x;
        height = _sr.sprite.bounds.size.y;

        _col.size = new Vector2(width,height);
    }

    public void disable() {
        _col.enabled = false;
        dormant = true;
    }

    public void reEnable() {
        _col.enabled = true;
        dormant = false;
    }

    public override void toggleCollider (bool b) {
        if (dormant) {
            return;
        }

        _col.enabled = b;
    }

    void Update () {
    }
}
