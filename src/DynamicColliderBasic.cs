/*
 * Base class for dynamic colliders. It gives subclasses a vertex list and a toggleCollider that
 * does nothing unless overridden.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderBasic : BasicObject {

    protected List<Vector2> _verticies = new List<Vector2>();

    public virtual void toggleCollider (bool b) {}
}
