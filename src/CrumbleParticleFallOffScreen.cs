/*
 * Declares a component with a falling flag and a position field; its Start does no work.
 */
using UnityEngine;

public class CrumbleParticleFallOffScreen : MonoBehaviour {

    bool _isFalling;
    Vector3 _curPos;

    void Start() {

    }
}
