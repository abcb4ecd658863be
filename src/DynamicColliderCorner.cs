/*
 * setUpCollider builds an EdgeCollider2D outline for a corner tile from the sprite size. It first
 * samples a circle as 33 points, with index i at i times 11.25 degrees. The circle's radius is the
 * width, or 0.43 of the width for objects whose name starts with axe. It then places a slice of
 * those points, offset by a pivot, between straight corner points. Start does nothing, so a
 * collider exists only after setUpCollider is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderCorner : DynamicColliderBasic {

    EdgeCollider2D _col;

    List<Vector2> _circleVertices = new List<Vector2>();

    void Start () {
    }

    void Update () {
    }

    public void setUpCollider (int spriteIndex) {

        width = _sr.sprite.bounds.size.x;
        height = _sr.sprite.bounds.size.y;

        float a = 0;
        int pointInterval = 32;
        float p = 360f/pointInterval;

        // 11.25 is exact in floating point, so the loop gives exactly 33 points, the last at 360.
        while (a <= 360) {

            if (gameObject.name.StartsWith("axe")) {
                _circleVertices.Add(Utils.vectorFromAngle(a, width * 0.43f));
            } else {
                _circleVertices.Add(Utils.vectorFromAngle(a, width));
            }
            
            a+=p;
        }

        _col = gameObject.AddComponent<EdgeCollider2D>();

        if (gameObject.name.StartsWith("axe")) {
            // Axe shapes use points 16 to 32, angles 180 to 360, around the bottom centre between
            // the two bottom corners, then repeat the first point to close.
            _verticies.Add(new Vector2(width*0.43f, height * -0.5f));
            setCurve(16, 32, 1, new Vector2(0, height*-0.5f));
            _verticies.Add(new Vector2(width * -0.43f, height * -0.5f));
            _verticies.Add(new Vector2(width*0.43f, height * -0.5f));

        } else {
            // Other corners use points 0 to 8, angles 0 to 90, around the bottom-left corner. They
            // then add the top-left and bottom-left corners and close back at the bottom-right.
            _verticies.Add(new Vector2(width * 0.5f, height * -0.5f));
            setCurve(0, 8, 1, new Vector2(width*-0.5f, -height*0.5f));
            _verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
            _verticies.Add(new Vector2(width * -0.5f, height * -0.5f));
            _verticies.Add(new Vector2(width * 0.5f, height * -0.5f));
        }
        
        _col.points = _verticies.ToArray();
        
    }

    void setCurve(int from, int to, int dir, Vector2 pivot) {

        // Copies the indices from through to, inclusive.
        for (int i=from; i<=to; i+=dir) {

            Vector2 v = _circleVertices[i];
            v.x+=pivot.x;
            v.y+=pivot.y;
            _verticies.Add(v);
        }
    }
}
