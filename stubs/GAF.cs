// Stand-in for the GAF Flash-movie player plug-in (it can't be had here): a clip shows nothing, is
// loaded after its first frame and, once played, plays for its length in seconds of game time.
using UnityEngine;

namespace GAF.Core
{
	public class GAFMovieClip : MonoBehaviour
	{
		public float length = 3;
		public bool isLoaded;
		float _end = -1;

		void Update()
		{
			isLoaded = true;
		}

		public void play()
		{
			_end = Time.time + length;
			Debug.Log("[gaf] play " + gameObject.name);
		}

		public bool isPlaying()
		{
			return Time.time < _end;
		}
	}

	public class GAFBakedMovieClip : GAFMovieClip
	{
	}
}
