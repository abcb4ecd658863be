/*
 * Builds a ring-shaped EdgeCollider2D in Start between the angles given to setUp, so setUp must
 * come first. It walks the inner arc from the start angle to the end angle at radius, then walks
 * back at radius plus 0.1. It closes the outline with the first point.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderCircle : BasicObject {

    EdgeCollider2D _col;
    float _startAngle;
    float _endAngle = 360;
    bool _hasBreak;
    
    List<Vector2> _verticies = new List<Vector2>();

    void Start () {
        _col = gameObject.AddComponent<EdgeCollider2D>();

        float a = _startAngle;
        int pointInterval = 32;
        // 32 steps means a full 0 to 360 ring places its points 11.25 degrees apart.
        float p = (_endAngle-_startAngle)/pointInterval;

        while (a <= _endAngle) {
            _verticies.Add(Utils.vectorFromAngle(a, radius));
            a+=p;
        }

        // This grows the radius field itself by 0.1.
        radius+=0.1f;
        // The first loop leaves a one step past the last point, so stepping back starts the outer
        // arc at the same angle where the inner arc ended.
        a-=p;
        while (a >= _startAngle) {
            _verticies.Add(Utils.vectorFromAngle(a, radius));
            a-=p;
        }

        _verticies.Add(_verticies[0]);
        _col.points = _verticies.ToArray();
    }

    public void setUp(float fromAngle, float toAngle, bool hasbreak) {
        _startAngle = fromAngle;
        _endAngle = toAngle;
        
        _hasBreak = hasbreak;
    }

    void Update () {
    }

    public void toggleCollider(bool b) {
        _col.enabled = b;
    }
}
