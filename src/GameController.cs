/*
 * Runs the game's core flow as a single controller that persists across scene loads. Start reads
 * each level's saved cup and best time into static lists, then either opens the intro scene or
 * calls loadLevel. loadLevel has the Generator build the level from its XML, then adds the player,
 * resets per-run values and builds the timer and heart UI. During play, deaths, heart pickups,
 * level completion and game over go through methods that update hearts, state, awards, saved times
 * and achievements. The int state fields act as an enum that gates scoring, the Update branches
 * and repeated completion or game-over calls, while pauseToggle zeroes Time.timeScale and later
 * restores the previous value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// World height of one tile row; numRows * TILE_SIZE gives the level height used by the camera
	/// clamp and the water drain floor.
	/// </summary>
	public const float TILE_SIZE = 0.08f;
	public const int PIXELS_PER_UNIT = 100; // Should match Unity Setting: Pixels Per Unit

	/// <summary>
	/// Best time per level at index level - 1; 0 means no time recorded yet, which updateLevelTime
	/// relies on.
	/// </summary>
	public static List<float> lvlTimes;

	public bool cheatsEnabled;
	public bool _removeTutorial = false;

	public GameObject tutorialPF;
	public GameObject transitionPF;
	public GameObject levelCompleteMenuPF;
	private GameObject _levelCompleteMenu;
	public GameObject gameOverMenuPF;
	public GameObject gameOverPremiumMenuPF;
	private GameObject _gameOverMenu;
	public GameObject pausePF;
	private GameObject _pauseMenu;
	public enum Award {GOLD,SILVER,BRONZE,NONE};
	/// <summary>
	/// One entry per level at index level - 1, built in Start from the saved cup codes 3 = GOLD, 2
	/// = SILVER, 1 = BRONZE, anything else NONE.
	/// </summary>
	public static List<Award> awards;
	/// <summary>
	/// Time scale captured just before pausing, restored on unpause and by resetTimeScale.
	/// </summary>
	private float _lastTimeScale = 1f;
	public bool resetClock;
	public GameObject popUpAd;
	public bool adDisplayed;
	public bool startGameFlag;
	public static bool isPaused = false;

	/// <summary>
	/// The first controller to wake; any later copy destroys itself in Awake.
	/// </summary>
	private static GameController _instance;

	private Generator _gen;

	/************** enum */
	private int _prevState;
	public int state;
	/// <summary>
	/// Has no initializer, so it is 0, which is also state's default, so a fresh controller counts
	/// as being in the title menu.
	/// </summary>
	public int TITLE_MENU;
	public int IN_GAME = 1;
	public int GAME_OVER = 2;
	public int LEVEL_COMPLETE = 3;
	public int LEVEL_SELECT = 4;
	public int CREDITS = 5;
	public int SCORES = 6;
	/************** enum */

	public static bool gameComplete = false;
	public static bool bossComplete = false;
	public static bool bossLevel = false;

	/// <summary>
	/// 1-based level number; 0 makes Start load the intro scene, and level 40 is treated as the
	/// boss level in loadLevel.
	/// </summary>
	public static int gameLevel;
	public static int score;
	public static int scoreHigh;
	public bool newHighScore;

	private List<GameObject> _hearts;
	public static bool levelShared;

	public int numHearts = 3;
	/// <summary>
	/// Hearts still full; heartLost ends the game when this reaches 0, and heartGain caps it at
	/// numHearts.
	/// </summary>
	public int numFullHearts = 3;

	public static string premiumPrice = string.Empty;
	public static int totalNumLevels = 40;
	public static int levelUnlocked = 1;

	public float edgeRight, edgeLeft, edgeTop, edgeBtm;
	public float screenWidth, screenHeight;
	public int numCols, numRows, gridCount;

	private XmlDocument _levelXML;
	private GameObject _player;
	private GameObject _curWheel = null; //Used on startup to get first active wheel group

	public bool checkpointReached = false;
	private Transform _checkpoint;

	public Vector2 tileMinLimits = Vector2.zero;
	public Vector2 tileMaxLimits = Vector2.zero;

	//Level Specific Items
	public float waterline = 0f; //this is set per level if levle has water enabled
	public bool hasWater = false;
	public bool hasSponge = false;
	public bool isRaining;
	public bool nightime = false;
	public bool evening = false;
	public float genGap; //delay between cloud generation

	/************* SFX */
	private float _sfxWait;
	/************* SFX */

	private GameObject _timerUI;
	public GameObject TimerPF;

	public GameObject HeartPF;

	private void Awake ()
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Screen.SetResolution(640, 1136, false);
		}
		Application.targetFrameRate = 30;

		// Edges and screen size are measured here so screenWidth and screenHeight are ready before
		// loadLevel, setLimits and Update use them.
		getScreenEdges ();

		// Keeps one controller alive across scenes: a duplicate created by reloading a scene is
		// destroyed, and the original survives via DontDestroyOnLoad.
		if (_instance != null) {
			Destroy (gameObject);
		}
		else {
			_instance = this;
			DontDestroyOnLoad (gameObject);			
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// The Generator must sit on the same GameObject; loadLevel and most level methods use it.
		_gen = gameObject.GetComponent<Generator>();
		
		awards = new List<GameController.Award>();
		lvlTimes = new List<float>();
		// Saved data uses 1-based level ids, so level 5's cup and time land at index 4.
		for (int i = 0; i < totalNumLevels; i++) {
			int cup = SaveData.getLevelCup(i+1);
			if(cup == 3){
				awards.Add(GameController.Award.GOLD);
			}else if(cup == 2){
				awards.Add(GameController.Award.SILVER);
			}else if(cup == 1){
				awards.Add(GameController.Award.BRONZE);
			}else{
				awards.Add(GameController.Award.NONE);
			}
			
			float time = SaveData.getLevelTime(i+1);
			lvlTimes.Add(time);
		}
		
		if(gameLevel == 0){
			Application.LoadLevel("RalnozoIntro");
		}else{
			loadLevel();
		}
		
		// Runs after either branch, so the unlocked level is refreshed whether or not a level was
		// just built.
		init();
	}

	/************************************* PUBLIC METHODS */
	private void init()
	{
		Application.targetFrameRate = 30;		
		gameComplete = SaveData.getGameComplete();

		// Marks level 1 unlocked so the scan in updateCurrentLevelUnlocked always finds at least
		// one unlocked level.
		SaveData.setLevelUnlocked(1);
		updateCurrentLevelUnlocked();
	}

	public float getCurrentTime(){
		// _timerUI is created by addInGameUI and destroyed in addLevelCompleteMenu, so this only
		// works while a level is running.
		return _timerUI.GetComponent<TimerInGame>().getTime();
	}

	public TimerInGame getTimer(){
		return _timerUI.GetComponent<TimerInGame>();
	}

	public void loadLevel()
	{
		// Unpauses first so a level loaded from the pause menu does not start with time frozen.
		if(isPaused){
			isPaused = false;
			Time.timeScale = 1;
		}
		
		if(gameLevel > totalNumLevels){
			gameLevel = totalNumLevels;
		}

		state = IN_GAME;
		// The order matters: tile data is built before the level, the boss is added before
		// flattenLayers, and addPlayer runs before resetVars, which reads the player's parent
		// wheel.
		_levelXML = XMLManager.getLevelXML(gameLevel);

		//Level setup
		_gen.createLevelTileDatas(_levelXML);
		_gen.createLevel();
		
		//boss battle check
		if(gameLevel == 40){
			bossLevel = true;
			_gen.addBoss();
		}else{
			bossLevel = false;
		}
		
		_gen.flattenLayers();

		addPlayer();	
		resetVars();
		// Runs after the player exists because level 1's tutorial makes the camera follow _player
		// and places itself from wheels[0].
		addInGameUI();

		SoundManager.fadeMusic(0, 0.01f);
		SoundAmbiance.setAmbianceLoops(this);
		SoundAmbiance.playInGameBg();
		
		if(bossLevel){
			SoundManager.PlaySFX(SoundManager.SFXTypes.bossAtmos, 1f, 1f,true,true);
		}

		/************** Manual Garbage Collection */
		GarbageCollect();

		AdsManager.instance.LoadAd();
	}

	/// <summary>
	/// Unloads unused assets and then forces a full collection; loadLevel calls it once the new
	/// level is built.
	/// </summary>
	public void GarbageCollect(){
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void updateCurrentLevelUnlocked()
	{
		//Loop through each level saved
		//until the first, unmarked, level is
		//found. Write this value to the current
		//level unlocked
		int i = 1;
		bool found = false;

		while(!found) {
            if (SaveData.getLevelUnlocked(i)) {
                i++;
            } else {
                // Example: if levels 1 to 3 are marked unlocked and level 4 is not, the scan stops
                // at i = 4 and levelUnlocked becomes 3.
                levelUnlocked = i - 1;
                found = true;
            }
        }
	}

	//******************************* MONOBEHAVIOUR
	private void Update() {
		// Nothing ambient is spawned or counted down while paused.
		if(isPaused){
			return;
		}

		//Exception. Need update while in main menu and tweening.
		if(state == IN_GAME){
			//Check for levels with water, and assign specific varaible
			if(hasWater){
				//before generating sound check
				if(Utils.randomDistribution(0, 20, 1) > 19){
					// The bubble starts 0.55 screen heights below the camera centre, just under
					// the bottom edge at 0.5, and is shifted sideways by a randomDistribution
					// value times 5% of the screen width; it is only spawned if that point is
					// below the waterline.
					Vector3 pos = Camera.main.transform.position;
					pos.z = 0;
					pos.y -= screenHeight * 0.55f;
					pos.x += Utils.randomDistribution(-10, 10, 1) * screenWidth * 0.05f;
					if(pos.y < waterline){
						_gen.addWaterBubbles(pos, 1);
					}
				}
			}

			if(isRaining){
				//Generate Lightning Flash
				if(SoundAmbiance.lightningFlash){
					_gen.addLightning();
					// The flag is cleared once consumed, so each flash raised by SoundAmbiance
					// produces one lightning effect.
					SoundAmbiance.lightningFlash = false;
				}
			}

			// Birds appear only on clear daytime levels: genGap counts down in seconds, then a
			// bird spawns when randomPosOrNeg is positive, and the wait resets to 8 seconds either
			// way.
			if(!nightime && !isRaining && !evening){
				if(genGap > 0){
					genGap -= Time.deltaTime;
				}else{
					if(Utils.randomPosOrNeg() > 0){
						_gen.addFlyingBird();
					}	
					genGap = 8f;
				}
			}
		}else if(state == TITLE_MENU || state == CREDITS
			 || state == LEVEL_SELECT){

			// In menu states, bird ambience repeats each time the _sfxWait countdown set by
			// addBirdsSFX runs out.
			if(_sfxWait > 0){
				_sfxWait -= Time.deltaTime;
			}else{
				addBirdsSFX();
			}

		}
	}

	public GameObject getCurrentWheel()
	{
		// Falls back to _curWheel, the wheel the player started the level in, when no wheel
		// reports the player.
		GameObject curWheel = _curWheel;

		// The first wheel that reports the player wins; later wheels are not checked.
		for(int i = 0; i < _gen.wheels.Count; i ++)
		{
			GameObject wheel = _gen.wheels[i];
			if(wheel.GetComponent<WheelControl>().withPlayer)
			{ 
				curWheel = wheel;
				break;
			}
		}

		return curWheel;
	}

	/// <summary>
	/// Drains water down to the highest wheel that lies more than one tile below the waterline.
	/// Example: waterline 0, TILE_SIZE 0.08 and wheels at -0.05, -0.3 and -0.5 give a threshold of
	/// -0.08, so -0.05 is excluded and the water drops to -0.3. With no such wheel, it drops to
	/// -numRows * TILE_SIZE.
	/// </summary>
	public void waterSwitchActivated()
	{
		int i = 0;
		//This makes sure it fits within a tile of -1
		float finalPos = -numRows * GameController.TILE_SIZE;

		for(i = 0; i < _gen.wheels.Count; i ++)
		{
			GameObject wheel = _gen.wheels[i];
			float wheelY = wheel.transform.position.y;
			if(wheelY < (waterline - GameController.TILE_SIZE)){
				if(wheelY > finalPos){
					finalPos = wheelY;
				}
			}
		}

		for(i = 0; i < _gen.water.Count; i ++)
		{
			GameObject water = _gen.water[i];
			water.GetComponent<WaterControl>().setNewWaterLevel(finalPos);
		}

		SoundManager.PlaySFX(SoundManager.SFXTypes.water_drain, 1f, 1f,false,false);
	}

	public void SetCheckpoint(Transform checkpoint)
	{
		_checkpoint = checkpoint;
		checkpointReached = true;
	}

	public Transform GetCheckpoint()
	{
		return _checkpoint;
	}

	public void gotoLevelSelect(){
		//Do not head to level select if only one unlocked
		if(levelUnlocked < 2){
			gameLevel = 1;
			addTransition("Game", true);
		}else{
			addTransition("LevelSelect", true);
		}
	}

	public void addTransition(string toScene,bool shouldFadeOut = true,bool setToBack = false)
	{
		// The spawned Transition object is configured with the target scene name and fade options.
		GameObject trans = GameObject.Instantiate(transitionPF);	
		trans.GetComponent<Transition>().setUp(toScene, shouldFadeOut,setToBack);
	}

	private void addInGameUI()
	{
		_timerUI = GameObject.Instantiate(TimerPF);

		// Heart UI is built only when ads are active and the platform is not web; heartLost and
		// heartGain test the same condition before touching _hearts.
		if(!AdsManager.instance.AreAdsRemoved() && GameSettings.getPlatform() != GameSettings.PlatformTypes.web) {
			_hearts = new List<GameObject> (numHearts);
			for (int i = 0; i < numHearts; i++) {
				GameObject heart = GameObject.Instantiate (HeartPF);
				bool full = true;
				if (i > numFullHearts) {
					full = false;
				}
			
				heart.GetComponent<HeartUI> ().setUp (full, i);
				_hearts.Add (heart);
			}
		}
		
		//Show tutorial tip
		if(gameLevel == 1){
			GameObject tut = GameObject.Instantiate(tutorialPF);
			Vector3 tutPos = this.transform.position;
			Transform wheelZero = _gen.wheels[0].transform;
			// The tutorial tip is placed at fixed offsets from the first wheel, not from the
			// player.
			tutPos.x = wheelZero.position.x + 0.11f;
			tutPos.y = wheelZero.position.y - 1.58f;
			tut.transform.position = tutPos;				
			Camera.main.GetComponent<CameraControl>().followPlayer(_player);						
		
			_gen.addLetterBoxAnimOut();
		}
	}

	private void heartLost(){
		if(AdsManager.instance.AreAdsRemoved() || GameSettings.getPlatform() == GameSettings.PlatformTypes.web) {
			SoundManager.PlaySFX(SoundManager.SFXTypes.die, 1f, 1f,false,false);
			return;
		}

		// Example: with three hearts, going from 3 to 2 full turns off the heart at index 2; only
		// hearts that are still full get the lost animation.
		numFullHearts --;
		for (int i = 0; i < numHearts; i++) {
			//turn off show only if on
			if(i >= numFullHearts){
				if(_hearts[i].GetComponent<HeartUI>().isFull){
					_hearts[i].GetComponent<HeartUI>().heartLost();
				}
			}
		}
		
		// On the last heart the die sound is skipped and gameOver runs, which plays its own music;
		// when hearts are disabled, heartLost only plays the die sound and never ends the game.
		if(numFullHearts <= 0){
			numFullHearts = 0;

			gameOver();
		}else{	
			SoundManager.PlaySFX(SoundManager.SFXTypes.die, 1f, 1f,false,false);		
		}
	}
	
	public void heartGain(bool noSFX = false){
		if(AdsManager.instance.AreAdsRemoved() || GameSettings.getPlatform() == GameSettings.PlatformTypes.web) {
			return;
		}

		if(!noSFX){ SoundManager.PlaySFX(SoundManager.SFXTypes.heart_collect, 0.5f, 1f,false,false); }
		
		// The cap keeps repeated pickups from exceeding the heart count; then every heart below
		// the new count that shows empty is refilled.
		numFullHearts++;
		if(numFullHearts > numHearts){
			numFullHearts = numHearts;
		}
		
		for (int i = 0; i < numHearts; i++) {
			if(i < numFullHearts){
				if(!_hearts[i].GetComponent<HeartUI>().isFull){
					_hearts[i].GetComponent<HeartUI>().heartGained();
				}				
			}
		}		
	}

	public void restoreLives(){
		removeGameOverMenu();

		// Three gains refill all three hearts from zero; each call clamps, so extra calls are
		// harmless.
		heartGain(true);
		heartGain(true);
		heartGain(true);

		for(int i = 0; i < _gen.wheels.Count; i ++)
		{
			GameObject wheel = _gen.wheels[i];
			if(wheel != null)
			{				
				WheelControl wCont = wheel.GetComponent<WheelControl>();
				if(wCont != null){
					// Only the wheel holding the player is reset.
					if(wCont.withPlayer){
						wCont.resetRotation();
					}
				}
			}
		}

		startGameFlag = true;
		// Returning to IN_GAME lets addPlayer, scoring and a later gameOver run again.
		state = IN_GAME;
	}
	
	public void addPlayer()
	{
		// addPlayer does nothing while a player exists or after game over; playerDied destroys
		// _player so that the next call recreates it.
		if(_player != null || state == GAME_OVER){ 
			return;
		}
		
		_player = _gen.createPlayer();
		startGameFlag = false;
	}
	
	public GameObject GetPlayer()
	{
		return _player;
	}

	public void setLimits(Vector2 min, Vector2 max)
	{
		//we must adjust the min max x level by half the screen width here
		//because the camera will follow the player beyond the tile level bounds
		//and we need the camera to stop before going out of the level.

		//Ideally left trigger reaches the edge of screen, so adjust by half width.
		min.x += (screenWidth * 0.5f);
		// Example: min.x -1 with screenWidth 2 becomes 0, so the camera centre stops one
		// half-screen inside the level.
		max.x -= (screenWidth * 0.5f);

		tileMinLimits = min;
		tileMaxLimits = max;
		Camera.main.GetComponent<LerpMovement>().setLimits(min, max);
	}
		
	private void resetVars()
	{
		// Three-second delay before the first menu bird sound.
		_sfxWait = 3;

		score = 0;
		newHighScore = false;
		// Needs a player already parented to a wheel; that wheel becomes getCurrentWheel's
		// fallback.
		_curWheel = _player.transform.parent.gameObject;
		numHearts = 3;
		numFullHearts = numHearts;

		GirlDeathControl.exists = false;

		resetClock = true;
	}

	public void cleanUpGameObjects()
	{
		_gen.clearLevel();
		Destroy(_player);
		SoundAmbiance.stopInGameBg();
	}

	//gets the exact screen coords
	//depends on a perfect orthographic camera, and perfect screen
	private void getScreenEdges()
	{
		// Viewport (1,1) is the top-right corner and (0,0) the bottom-left, so these are the
		// world-space screen edges for the main camera at this moment.
		Vector3 upperCorner = Camera.main.ViewportToWorldPoint(new Vector3(1,1, 0));
		edgeRight = upperCorner.x;
		edgeTop = upperCorner.y;

		Vector3 bottomCorner = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
		edgeLeft = bottomCorner.x;
		edgeBtm = bottomCorner.y;

		screenHeight = edgeTop - edgeBtm;
		screenWidth = edgeRight - edgeLeft;
	}

	public void startNewGame()
	{
		resetVars();
		state = IN_GAME;
	}

	private void muteWhileAdDisplayed()
	{
		SoundManager.stopMusic();
	}

	private void unmuteWhileAdDisplayed()
	{
		SoundManager.restartMusic();
	}

	private void OnApplicationPause(bool pauseStatus) {
		//If we are in game, then pause should automatically be toggled
		if(state == IN_GAME && !isPaused){
			if(GameSettings.getPlatform() != GameSettings.PlatformTypes.android) {
				pauseToggle();
			}
		}
	}

	/*********************
	 * Scoring Section 
	 * ***************/
	public void addToScore(int val)
	{
		// Points are ignored outside IN_GAME. newHighScore latches once score passes the stored
		// scoreHigh and is cleared only by resetVars.
		if(state != IN_GAME){ return; }
		
		score += val;
		
		//Starts fx when reaching high score
		if(!newHighScore){
			if(score > 0){
				if(score > scoreHigh){
					newHighScore = true;
				}
			}
		}
	}

	private void updateAwards(Award awd)
	{
		// The award for the current level is at index gameLevel - 1; the saved cup codes 1, 2 and
		// 3 match the mapping read back in Start.
		int lvl = gameLevel-1;
		Award lvlAwd = awards[lvl];

		//already has the best award for this level
		if(lvlAwd == Award.GOLD){
			return;
		}
		
		//add award if previously had none
		if(lvlAwd == Award.NONE){	
			awards[lvl] = awd;		
			
			//If new award is better than one added, then save it
			if(awd == Award.BRONZE){
				SaveData.setLevelCup(gameLevel, 1);
			}else if(awd == Award.SILVER){
				SaveData.setLevelCup(gameLevel, 2);
			}else if(awd == Award.GOLD){
				SaveData.setLevelCup(gameLevel, 3);
			}
		}else if(lvlAwd == Award.SILVER){
			if(awd == Award.GOLD){
				awards[lvl] = awd;
				
				//If new award is better than one added, then save it
				SaveData.setLevelCup(gameLevel, 3);
			}
		}else if(lvlAwd == Award.BRONZE){
			awards[lvl] = awd;
			
			//If new award is better than one added, then save it
			if(awd == Award.SILVER){
				SaveData.setLevelCup(gameLevel, 2);
			}else if(awd == Award.GOLD){
				SaveData.setLevelCup(gameLevel, 3);
			}
		}

			//Check for possible achievements
		//First Trophy
		if(!Achievements.getAchievement(Achievements.id_startofthecollection)){
			Achievements.unlockAchievement(Achievements.id_startofthecollection);
		}
		//Gold Trophy
		if(awd == Award.GOLD &&
			 !Achievements.getAchievement(Achievements.id_goldentouch)){
			Achievements.unlockAchievement(Achievements.id_goldentouch);
		}
		checkPossibleCupAchievements();
	}

	private void checkPossibleCupAchievements()
	{
		//All trophys needs full list search to verify
		bool onlyGold = true;
		// Stops at the first level without any award, so the trophy achievements need every level
		// to hold a cup; onlyGold decides the second one.
		for(int i = 0; i < awards.Count; i++){
			if(awards[i] == Award.NONE){
				return;
			}else if(awards[i] != Award.GOLD){
				onlyGold = false;
			}
		}

		if(!Achievements.getAchievement(Achievements.id_alltrophies)){
			Achievements.unlockAchievement(Achievements.id_alltrophies);
		}
		if(onlyGold &&
		   !Achievements.getAchievement(Achievements.id_midastouch)){
			Achievements.unlockAchievement(Achievements.id_midastouch);
		}
	}

	public static Award GetLevelAward(int lvl){
		// Valid for lvl 1 to totalNumLevels.
		int index = lvl-1; //since lvl is 1 based
		return awards[index];
	}

	public void updateLevelTime(float t)
	{
		int index = gameLevel-1; //since lvl is 1 based
		float oldTime = lvlTimes[index];
		// A lower time is better; 0 means no record. Example: an old time of 45 and t = 38 saves
		// 38, while t = 50 keeps 45.
		if(oldTime == 0 || t < oldTime){
			lvlTimes[index] = t;
			SaveData.setLevelTime(gameLevel, t);
		}
	}

	public static float GetLevelTime(int lvl){
		int index = lvl-1; //since lvl is 1 based
		return lvlTimes[index];
	}

	public void playGUISFX(){
		SoundManager.PlayMusic(SoundManager.SoundMusicTypes.main, 0.8f, 0f,true);
		SoundManager.PlaySFX(SoundManager.SFXTypes.waves_loop, 1f, 1f,true,true);
	}

	private void addBirdsSFX(){
		// The next bird sound waits 3 seconds times a randomDistribution(2, 10, 1) value.
		_sfxWait = 3f * Utils.randomDistribution(2, 10, 1);
		SoundManager.PlaySFX(SoundManager.SFXTypes.ambiance_birds, 1f, Utils.varyPitch(),false,false);
	}
	
/*********************
	 * In Game State Section
	 * ***************/
	public void levelComplete(Transform exitTransform)
	{
		// Repeated exit triggers are ignored once the level is marked complete.
		if(state == LEVEL_COMPLETE){ return; }

		state = LEVEL_COMPLETE;
		if(gameLevel + 1 > levelUnlocked){ // a replayed level never locks later ones
			levelUnlocked = gameLevel + 1;
		}
		SaveData.setLevelUnlocked(levelUnlocked);
		
		//check for achievement added
		if(gameLevel == 20 && !Achievements.getAchievement(Achievements.id_noturningback)){
			Achievements.unlockAchievement(Achievements.id_noturningback);
		}
		//Reset checkpoint
		checkpointReached = false;
		_gen.addExitAnim(exitTransform);
		
		// The player is removed so no death or input can occur during the exit animation.
		Destroy( _player );
		SoundManager.PlayMusic(SoundManager.SoundMusicTypes.level_complete, 0.7f, 0f,false);
	}
	
	public void addLevelCompleteMenu()
	{
		// The time is rounded to whole seconds before it is compared, saved and shown; the timer
		// is destroyed after being read.
		float timeTaken = Mathf.Round(_timerUI.GetComponent<TimerInGame>().getTimeTaken());
		updateLevelTime(timeTaken);

		GameController.Award award = _timerUI.GetComponent<TimerInGame>().GetAward();
		if(award != Award.NONE){ 
			updateAwards(award);
		}

		_levelCompleteMenu = GameObject.Instantiate(levelCompleteMenuPF);
		_levelCompleteMenu.GetComponent<LevelComplete>().setUp(award,timeTaken);
		Destroy(_timerUI);
	}
	
	private void removeLevelCompleteMenu()
	{
		if(_levelCompleteMenu != null){ 
			Destroy(_levelCompleteMenu); 
		}
	}

	public void resetAvail()
	{
		startGameFlag = true;
	}

	public void resetTiles()
	{
		//Reverse all moving tiles
		_gen.createScreenFlash();

		int i =0;

		for (i = 0; i < _gen.activeTiles.Count; i ++) {
			GameObject go = _gen.activeTiles[i];
			// Destroyed entries stay in the list as null and are skipped.
			if(go == null){ // had to add this because 
				continue;	// girl tries to call heart go, when already destroyed
			}
			//crumble tiles
			if(go.name.StartsWith("tileCrumble")){
				go.GetComponent<TileCrumble>().resetTile();	
			}
			
		}
		
		//extra tiles
		for (i = 0; i < _gen.extras.Count; i ++) {
			GameObject go = _gen.extras[i];
			if(go == null){ // had to add this because 
				continue;	// girl tries to call heart go, when already destroyed
			}
			if(go.name.StartsWith("slide")){
				go.GetComponent<Tile>().resetPos();	
			}else if(go.name == "openBox"){
				go.GetComponent<Tile>().resetPos();
			}else if(go.name == "bomb"){
				go.GetComponent<Bomb>().reset();
			}
		}
		
		//Oject Tiles
		for (i = 0; i < _gen.obsticals.Count; i ++) {
			GameObject go = _gen.obsticals[i];
			if(go == null){ // had to add this because 
				continue;	// girl tries to call heart go, when already destroyed
			}
			
			if(go.name == "tileMove"){
				go.GetComponent<Tile>().resetPos();		
			}
		}
	}
	
	public void heartCollected(){
		heartGain ();
	}
	
	public void playerDied()
	{
		// With cheats on, death is ignored completely and the player is kept.
		if(cheatsEnabled){
			return;
		}

		//player is created, and player is not Germ going to heart
		if(_player != null && !GirlDeathControl.exists) 
		{
			_gen.createPlayerDeathAnim(_player.transform,
                                       getCurrentWheel().GetComponent<WheelControl>());
			heartLost ();
		}
		Destroy(_player);
	}
	
	public void gameOver()
	{
		// Only the first call runs; later deaths or triggers cannot start a second game over.
		if(state == GAME_OVER){ return; }
		state = GAME_OVER;
		
		SoundManager.PlayMusic(SoundManager.SoundMusicTypes.gameover, 0.7f, 0f,false);
		
		// Analytics bucket by level: for example, level 15 is reported in the 10 to 20 bucket.
		if(gameLevel <= 10){	
			GameServices.TrackScreenView("Game Over <= Level 10");
		}else if(gameLevel <= 20){	
			GameServices.TrackScreenView("Game Over Level 10 - Level 20");
		}else if(gameLevel <= 30){			
			GameServices.TrackScreenView("Game Over Level 20 - Level 30");
		}else{
			GameServices.TrackScreenView("Game Over >= Level 30");
		}

        AdsManager.instance.EndOfGame();
		
		addGameOverMenu();
	}

	private void addGameOverMenu(){
		// When ads are removed, no game-over menu is created.
		if(!AdsManager.instance.AreAdsRemoved ()) {
			_gameOverMenu = GameObject.Instantiate (gameOverMenuPF);
		}
	}

	private void removeGameOverMenu(){
		if(_gameOverMenu != null){ Destroy(_gameOverMenu); }
	}

	public void quitToLevelSelect(){
		if(state == GAME_OVER){ return; }
		// Setting GAME_OVER both blocks repeat calls and stops addPlayer during the scene change;
		// the checkpoint is cleared so the next level starts from its start point.
		state = GAME_OVER;
		checkpointReached = false;

		Application.LoadLevel("LevelSelect");
	}

	public void quitGame(){
		// pauseToggle flips the pause state, so when this is called from the pause menu it
		// restores the time scale and removes that menu before cleanup.
		pauseToggle ();
		state = TITLE_MENU;
		cleanUpGameObjects ();
		addTransition("Title", true);
	}

	private void addPauseMenu(){
		if(_pauseMenu == null){
			_pauseMenu = GameObject.Instantiate (pausePF); 
			Vector3 camPos = Camera.main.transform.position;
			// The menu is centred on the camera while keeping the prefab's own z depth.
			_pauseMenu.transform.position = new Vector3(camPos.x, camPos.y, _pauseMenu.transform.position.z);
		}
	}

	private void removeMenu(){
		if(_pauseMenu != null){ Destroy(_pauseMenu); }
	}

	public Vector3 clampToScreenV3(Vector3 v3){
		// Clamps to the edges measured in Awake, which reflect the camera position at that time.
		if(v3.x > edgeRight){ v3.x = edgeRight; }
		if(v3.x < edgeLeft){ v3.x = edgeLeft; }
		
		if(v3.y > edgeTop){ v3.y = edgeTop; }
		if(v3.y < edgeBtm){ v3.y = edgeBtm; }
		
		return v3;
	}
	
	public Vector2 clampToScreenV2(Vector2 v2){
		if(v2.x > edgeRight){ v2.x = edgeRight; }
		if(v2.x < edgeLeft){ v2.x = edgeLeft; }
		
		if(v2.y > edgeTop){ v2.y = edgeTop; }
		if(v2.y < edgeBtm){ v2.y = edgeBtm; }
		
		return v2;
	}

	public Vector2 clampCameraToScreen(Vector2 p){
		float screenEdgeTop = p.y + (screenHeight * 0.5f);
		float screenEdgeBottom = p.y - (screenHeight * 0.5f);

		// Treats the level as vertically centred on 0 with height numRows * TILE_SIZE. Example:
		// numRows 20 gives a top of 0.8; with screenHeight 1 and p.y 0.5, the screen top 1.0
		// overshoots by 0.2, so p.y becomes 0.3. The bottom is clamped only on the boss level.
		float levelEdgeTop = numRows * GameController.TILE_SIZE;
		float halfLevelTop = levelEdgeTop * 0.5f;
		float halfLevelBottom = levelEdgeTop * -0.5f;

		if(screenEdgeTop > halfLevelTop){
			float diff = screenEdgeTop - halfLevelTop;
			p.y -= diff;
		}
		//This prevents the camera moving off the screen
		else if(bossLevel){
			if(screenEdgeBottom < halfLevelBottom){
				float diff = screenEdgeBottom - halfLevelBottom;
				p.y -= diff;
			}
		}

		return p;
	}

	public void pauseToggle()
	{
		isPaused = !isPaused;
		if(isPaused){
			SoundManager.stopMusic ();
			SoundManager.stopAllSFX ();
			// The current scale is stored before zeroing so any slowed or sped-up time is restored
			// exactly on unpause.
			_lastTimeScale =  Time.timeScale;
			Time.timeScale = 0f;
			addPauseMenu ();
		}else{
			SoundAmbiance.setAmbianceLoops(this);
			SoundAmbiance.playInGameBg();
			Time.timeScale = _lastTimeScale;
			removeMenu ();
		}
	}

	public void resetTimeScale()
	{
		Time.timeScale = _lastTimeScale;
	}
	
	public void bossLevelComplete()
	{
		//More enemies active coming down from the sky.
		GameObject generator = GameObject.FindGameObjectWithTag("WheelGenerator");
		if(generator != null){
			generator.GetComponent<WheelGenerator>().activateGenerator();
		}
		
		//every wheel auto turns, even when youre dying	
		int dir = 1;
		for(int i = 0; i < _gen.wheels.Count; i ++)
		{
			GameObject wheel = _gen.wheels[i];
			wheel.GetComponent<WheelControl>().autoTurnActivate(dir);
			dir *= -1;
		}	
		
		//release player
		_player.transform.parent = null;

		bossComplete = true;
		gameComplete = true;
		
		GameServices.TrackScreenView("Game Complete");
		SaveData.setGameComplete();

		//Achievements
		if(!Achievements.getAchievement(Achievements.id_reunited)){
			Achievements.unlockAchievement(Achievements.id_reunited);
		}

		// Records time and award the same way addLevelCompleteMenu does, since the boss level
		// finishes through this path.
		float timeTaken = Mathf.Round(_timerUI.GetComponent<TimerInGame>().getTimeTaken());
		updateLevelTime(timeTaken);
		GameController.Award award = _timerUI.GetComponent<TimerInGame>().GetAward();
		if(award != Award.NONE){ 
			updateAwards(award);
		}
		SoundManager.stopSFX(SoundManager.SFXTypes.bossAtmos);
	}

	public void panCameraToTop()
	{
		//pan player and boss into view
		Camera.main.GetComponent<CameraControl>().holdCameraPos(1f);
		// Each call adds another BossCameraMovment component to this object.
		gameObject.AddComponent<BossCameraMovment>();
	}

	public void ExternalQuit()
	{
		Application.Quit ();
	}
}
