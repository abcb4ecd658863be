/*
 * Fades its sprite in once displayAfter seconds have passed, and skips the video on a space press
 * or a click on this object.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour {

	public float displayAfter;
	private float startTime;
	SpriteRenderer sr;

	float progress;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		sr = GetComponent<SpriteRenderer>();
		progress = 0;

		setSpriteColor();
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time - startTime > displayAfter)
		{
			if (progress < 1)
			{
				// Alpha rises by 0.05 each frame, so it reaches 1 after 20 frames, whatever the
				// frame rate.
				progress += 0.05f;
				if (progress >= 1)
				{
					progress = 1;
				}

				
				
				setSpriteColor();

			}
			
		}


		// Both ways of skipping depend on GAFVideo.instance having been set by an Awake call.
		if (Input.GetKeyDown("space"))
		{
			GAFVideo.instance.proceedToNextScene();
		}


	}

	void OnMouseDown()
	{
		Debug.Log("MB");
		GAFVideo.instance.proceedToNextScene();
	}

	void setSpriteColor()
	{
		if (sr)
		{
			Color temp = sr.color;
			temp.a = progress;
			sr.color = temp;
		}
	}

}
