using UnityEngine;

/// <summary>
/// Fades the screen out, loads the scene, fades back in and goes. Entering the Game scene starts the
/// chosen level.
/// </summary>
public class Transition : MonoBehaviour {

	static Transition _instance;

	// How much of the fade passes each second.
	float _fadeSpeed = 4f;
	string _toScene;
	int _step;
	float _alpha;
	SpriteRenderer _sr;

	public static Transition GetInstance() {
		return _instance;
	}

	public bool IsInTransition() {
		return _step < 3;
	}

	/// <summary>
	/// Without a fade out the scene loads at once; setToBack draws the fade behind the other sprites.
	/// </summary>
	public void setUp(string toScene, bool shouldFadeOut, bool setToBack) {
		_instance = this;
		DontDestroyOnLoad(gameObject);
		_sr = GetComponent<SpriteRenderer>();
		_toScene = toScene;
		_alpha = shouldFadeOut ? 0 : 1;
		_sr.sortingOrder = setToBack ? -1 : 100;
		show();
	}

	void Update() {
		if (_step == 0) {
			_alpha += Time.unscaledDeltaTime * _fadeSpeed;
			if (_alpha >= 1) {
				_alpha = 1;
				_step = 1;
				Application.LoadLevel(_toScene);
			}
		} else if (_step == 1) {
			_step = 2;
			if (_toScene == "Game") {
				GameObject.FindWithTag("GameController").GetComponent<GameController>().loadLevel();
			}
		} else if (_step == 2) {
			_alpha -= Time.unscaledDeltaTime * _fadeSpeed;
			if (_alpha <= 0) {
				_step = 3;
				Destroy(gameObject);
			}
		}
		show();
	}

	void show() {
		Vector3 p = Camera.main.transform.position;
		p.z = 0;
		transform.position = p;
		_sr.color = new Color(0, 0, 0, _alpha);
	}
}
