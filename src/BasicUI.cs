/*
 * UI base that parents itself to the main camera in Awake and caches its SpriteRenderer.
 */
using UnityEngine;

public class BasicUI : MonoBehaviour {
	
	protected SpriteRenderer _sr;
	
	void Awake()
    {
		transform.parent = Camera.main.transform;
		_sr = gameObject.GetComponent<SpriteRenderer>();
	}
    public virtual void cleanUp(){
	}
}
