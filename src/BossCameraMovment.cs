/*
 * Moves the camera target through the generator's wheels, from index 2 down to 0, and then ends
 * the sequence. Each target comes from _gen.wheels and is also passed to CameraControl. Update
 * waits until the camera is within 0.3 units of the target before choosing the next one. After the
 * last wheel, panCameraToTop swaps the generator sounds and starts the letterbox. Update then
 * starts the closing story transition once and clears the sponge, rain and night flags.
 */
using UnityEngine;

public class BossCameraMovment : MonoBehaviour {

	private GameController _gc;
	private Generator _gen;

	private int _index;


	private Vector3 _target;
	private Vector3 _camPos;

	private bool _finished;


	void Start () {
		
		GameObject gameController = GameObject.FindWithTag("GameController");		
        _gc = gameController.GetComponent<GameController>();
		_gen = gameController.GetComponent<Generator>();
		_finished = false;
		// Starts at wheel 2, so _gen.wheels needs at least three entries; the index drops after
		// each target and reaches -1 after wheel 0.
		_index = 2;

		panCameraToTop();

		_camPos = Camera.main.transform.position;
	}
	void OnDestroy(){
		SoundManager.stopAllSFX();
	}
	// Update is called once per frame
	void Update () {
		if(GameController.isPaused){
			return;
		}
		_camPos = Camera.main.transform.position;

		float dist = Utils.distance(_camPos,_target);
		if(dist < 0.3f){
			if(_index < 0){
				if(!_finished){
					_gc.addTransition("StoryClose",true,true);
					_finished = true;
					_gc.hasSponge = false;
					_gc.isRaining = false;
					_gc.nightime = false;

					SoundAmbiance.stopInGameBg();

				}
			}else{
				panCameraToTop();
			}
		}
	}

	
	private void panCameraToTop(){
		
		Vector3 pos = _gen.wheels[_index].transform.position;

		// Keeps the camera's current z and replaces only x and y.
		_target = Camera.main.transform.position;

		_target.x = pos.x;
		_target.y = pos.y;

		Camera.main.GetComponent<CameraControl>().setBossTopWheelPos(new Vector2(_target.x,_target.y));

		_index--;

		if(_index < 0){
			SoundManager.stopSFX(SoundManager.SFXTypes.generator_loop);
			SoundManager.PlaySFX(SoundManager.SFXTypes.generator_fade,0.5f,1,false,false  );
			
			_gen.addLetterBoxAnimIn();
		}

	}
}
