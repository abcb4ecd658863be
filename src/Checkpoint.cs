/*
 * Registers the checkpoint with the game controller the first time the player comes within 0.16
 * units. Each update it fetches the player from the controller until one exists. After that, it
 * draws a 0.2-unit cyan debug square around the checkpoint and tests the player's distance.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

    GameObject _player;
    GameController _gc;

    public bool alreadyLocated;

    void Start() {
        _gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        Vector3 p = transform.position;
        // Start nudges the checkpoint 0.04 right and 0.04 down.
        p.x+=0.04f;
        p.y-=0.04f;
        transform.position = p;
    }

    void Update () {

        if (_player == null) {
            _player = _gc.GetPlayer();
        } else {

            Vector3 topLeft = new Vector3((transform.position.x-0.1f), (transform.position.y+0.1f) , 10);
            Vector3 topRight = new Vector3((transform.position.x+0.1f), (transform.position.y+0.1f) , 10);
            Vector3 bottomRight = new Vector3((transform.position.x+0.1f), (transform.position.y-0.1f) , 10);
            Vector3 bottomLeft = new Vector3((transform.position.x-0.1f), (transform.position.y-0.1f) , 10);

            Debug.DrawLine(topLeft, topRight, Color.cyan);
            Debug.DrawLine(topRight, bottomRight, Color.cyan);
            Debug.DrawLine(bottomRight, bottomLeft, Color.cyan);
            Debug.DrawLine(bottomLeft, topLeft, Color.cyan);


            // alreadyLocated makes the trigger fire only once. Because it is public, it can also
            // be set elsewhere to stop the trigger from firing.
            if (playerDetected() && !alreadyLocated) {
                alreadyLocated = true;
                _gc.SetCheckpoint(gameObject.transform);
            }
        }
    }

    bool playerDetected() {
        float d = Utils.distance(_player.transform.position , transform.position);

        if (d < 0.16f) {
            return true;
        }

        return false;
    }
}
