/*
 * Plays the GAFMovieClip or GAFBakedMovieClip on this object once, after it has loaded, then moves
 * to nextScene. It loads nextScene directly or through the GameController transition, and a static
 * sceneOverride can redirect that one move. SkipButton calls proceedToNextScene through the static
 * instance to cut the video short.
 */
using UnityEngine;
using GAF.Core;

public class GAFVideo : MonoBehaviour {

	public static GAFVideo instance;
	public static string sceneOverride = string.Empty;
	GAFMovieClip gafMovie;
	GAFBakedMovieClip gafBakedMovie;
	bool _isPlaying;
	bool _hasPlayed;
	public bool useTransition;
	public bool blackOutTransition;
	public string nextScene;

	// Use this for initialization
	void Awake () {
		instance = this;
		gafMovie = GetComponent<GAFMovieClip>();

		// The baked clip is looked up only when there is no plain clip, and Update checks the
		// plain clip first.
		if (!gafMovie)
		{
			gafBakedMovie = GetComponent<GAFBakedMovieClip>();
		}


	}

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		_isPlaying = false;
		_hasPlayed = false;
	}
	
	// Update is called once per frame
	void Update () {

		bool finished = false;

		if (gafMovie)
		{
			// Playback waits for isLoaded, and _hasPlayed stops the clip from starting a second
			// time.
			if(gafMovie.isLoaded && !_isPlaying && !_hasPlayed)
			{
				gafMovie.play();
				_isPlaying = true;
			}
			
			// The clip counts as finished only after this component has started it and it has
			// stopped playing.
			if (_isPlaying && !gafMovie.isPlaying())
			{
				finished = true;
			}
		}
		else if (gafBakedMovie)
		{
			if (gafBakedMovie.isLoaded && !_isPlaying && !_hasPlayed)
			{
				gafBakedMovie.play();
				_isPlaying = true;
			}
			if (_isPlaying && !gafBakedMovie.isPlaying())
			{
				finished = true;
			}
		}

		if (finished){
			
			// Cleared so finishing is not detected again next frame while the scene loads; the clip
			// is not played again.
			_isPlaying = false;
			_hasPlayed = true;

			proceedToNextScene();
		}
	}

	public void proceedToNextScene()
	{

		// With no nextScene the call does nothing, and any pending sceneOverride is kept for a
		// later call.
		if (nextScene == string.Empty) return;

		// The override is cleared as it is used, so it redirects only one scene change.
		if (sceneOverride != string.Empty)
		{
			nextScene = sceneOverride;
			sceneOverride = string.Empty;
		}

		if (useTransition)
		{
			
			// This path needs an object tagged GameController that has a GameController component.
			GameObject obj = GameObject.FindWithTag("GameController");
			GameController gc = obj.GetComponent<GameController>();
			gc.addTransition(nextScene, true,  blackOutTransition);
			
		}
		else
		{
			Application.LoadLevel(nextScene);
		}
	}
}
