/*
 * Sprite button that checks the pointer against its renderer bounds every frame and runs an action
 * on click. Start works out the button's action type from its GameObject name, using prefix or
 * exact matches or else the name itself. It may also destroy share and video-ad buttons that
 * should not appear, and sets the first sprite. Update tracks hover and a press-then-release
 * sequence, calling clickHandler only when both the press and the release land inside the bounds.
 * clickHandler branches on the type, mostly playing a click sound and calling GameController,
 * SoundManager or GameServices, while _alt switches to the alternate sprite pair for toggles.
 */
using UnityEngine;
using System;

public class BasicButton : MonoBehaviour {

	/// <summary>
	/// Action identifiers compared against _type in clickHandler; because Start falls back to the
	/// object name, an object named exactly like one of these values gets that action.
	/// </summary>
	public static string PLAY    = "play";
	public static string RETRY  = "retry";
	public static string CONTINUE = "cont";
	public static string BACK     = "back";
	public static string HOME        = "home";
	public static string FACEBOOK	= "facebook";
	public static string TWITTER 	= "twitter";
	public static string SHARE       = "share";
	public static string SFX     = "sfx";
	public static string MUSIC   = "music";
	public static string CONTINUE_NO   = "cont_no";
	public static string CONTINUE_YES   = "cont_yes";
	public static string CONTINUE_YES_AD   = "cont_yes_ad";
	public static string SCORES   = "scores";
	public static string ACHIEVE   = "achievements";
	public static string GOOGLE_PLUS   = "google_plus";
	public static string RALNOZO   = "ralnozo";
	public static string STORE_APPLE   = "apple_store";
	public static string STORE_GOOGLE   = "google_store";
	public static string REMOVE_ADS   = "remove_ads";
	public static string RESTORE_PURCHASE   = "restore_purchase";
	public static string SUBMIT_SCORE = "submit_score";
	public static string SCORE_NEXT = "next_score";
	public static string SCORE_PREV = "prev_score";
	public static string NEXT_LEVEL   = "next_level";
	public static string GOTO_LEVEL_SELECT  = "goto_level_select";
	public static string LEVEL_SELECT = "lvl_select";
	public static string SKIP = "skip";
	public static string VIDEO = "BtnVideo";
	public static string WATCH_AD = "watchAd";

	public static string DEBUG_MODE = "debug_mode";
	public static string DUMMY = "dummy";
	
	public static string SPIL_APPLE_STORE = "spil_apple";
	public static string SPIL_GOOGLE_STORE = "spil_google";
	public static string SPIL_MORE_GAMES = "spil_more_games";
	public static string SPIL_LOGO = "spil_logo";
	
	/// <summary>
	/// Found through the object tagged GameController in Start; many branches use it without a null
	/// check, so those buttons need that object in the scene.
	/// </summary>
	protected GameController _gc;
	
	protected GameObject _master;
	/// <summary>
	/// Set once in Start and used by clickHandler to pick the action.
	/// </summary>
	protected string _type;
	
	/// <summary>
	/// Normal and hovered sprites; while _alt is set, the alt_ pair is used instead.
	/// </summary>
	public Sprite up_sprite;
	public Sprite over_sprite;
	public Sprite alt_up_sprite;
	public Sprite alt_over_sprite;
	
	/// <summary>
	/// Recomputed every Update from the mouse position, so a value set from outside lasts at most
	/// one frame unless the button is unavailable.
	/// </summary>
	public bool _isOver;
	protected bool _alt;
	/// <summary>
	/// Set when a press starts inside the button; a release only counts as a click if this is set
	/// and the release is also inside.
	/// </summary>
	protected bool _clickAvail;
	
	protected SpriteRenderer _sr;
	
	/// <summary>
	/// True only on the web platform; elsewhere a release is also detected when
	/// InputHandler.touchDown goes false, not only by the mouse-up event.
	/// </summary>
	private bool _mouseEnabled;

	/// <summary>
	/// With tint on, the non-alternate up state uses tintColour and hovering restores the
	/// renderer's starting colour; isTinting reports which colour is applied.
	/// </summary>
	public bool tint;
	public Color tintColour;
	private Color _orgColor;
	public bool isTinting;
	
	/// <summary>
	/// dormant makes clickHandler ignore clicks, and CONTINUE and WATCH_AD set it so they fire
	/// once; unavailable stops Update entirely, freezing hover and clicks.
	/// </summary>
	public bool dormant;
	public bool unavailable;

    private void Start(){

        _master = GameObject.FindWithTag("GameController");
        if(_master != null){
            _gc = _master.GetComponent<GameController>();
        }
		
		// Needs a SpriteRenderer on this object; the as-cast gives null for any other Renderer
		// type.
		_sr = GetComponent<Renderer>() as SpriteRenderer;
		_sr.sprite = up_sprite;
		_isOver = false;
		
		// Starting colour saved before any tint is applied, so hovering can restore it.
		_orgColor = _sr.color;
		isTinting = false;

		// The checks are order-sensitive: any name starting with "lvl" becomes LEVEL_SELECT before
		// the exact-name tests below are reached.
		if(this.gameObject.name.StartsWith("lvl")){
			_type = LEVEL_SELECT;
		}else if(this.gameObject.name.StartsWith("BtnPlay")){
			_type = PLAY;
		}else if(this.gameObject.name.StartsWith("BtnBack") || this.gameObject.name == "BtnReturn"){
			_type = BACK;
		}else if(this.gameObject.name == "BtnReplay"){
			_type = RETRY;
		}else if(this.gameObject.name == "BtnInApp"){
			_type = REMOVE_ADS;
		}else if(this.gameObject.name == "BtnNext"){
			_type = NEXT_LEVEL;
		}else if(this.gameObject.name == "ButtonScores"){
			_type = SCORES;
		}else if(this.gameObject.name =="ButtonAchievements" || this.gameObject.name =="BtnAchievements"){
			_type = ACHIEVE;
		}else if(this.gameObject.name == "ButtonGooglePlus"){
			_type = GOOGLE_PLUS;
		}else if(this.gameObject.name == "BtnFacebook"){
			//this is a share button
			_type = FACEBOOK;
			// Share buttons remove themselves once the level has been shared or if no checkpoint
			// was reached; the renderer is hidden first because Destroy only takes effect at the
			// end of the frame.
			if(GameController.levelShared || !_gc.checkpointReached){
				_sr.enabled = false;
				Destroy(this.gameObject);
			}
		}else if(this.gameObject.name == "BtnTwitter"){
			//this is a share button
			_type = TWITTER;
			if(GameController.levelShared || !_gc.checkpointReached){
				_sr.enabled = false;
				Destroy(this.gameObject);
			}
		}else if(this.gameObject.name == "BtnShare"){
			//this is a share button
			_type = DUMMY;
			if(GameController.levelShared || !_gc.checkpointReached){
				_sr.enabled = false;
				Destroy(this.gameObject);
			}
		}else if(this.gameObject.name == "buttonRalnozo" || this.gameObject.name == "BtnMoreRalnozo"){
			_type = RALNOZO;
		}else if(this.gameObject.name == SFX){
			_type = SFX;
			if(SoundManager.getSFXMute()){
				_alt = true;
			}
			updateGraphic();
		}else if(this.gameObject.name == MUSIC){
			_type = MUSIC;
			if(SoundManager.getMusicMute()){
				_alt = true;
			}
			updateGraphic();
		}else if(this.gameObject.name.StartsWith("BtnVideo")){
			_type = VIDEO;
		}else if(this.gameObject.name == "BtnWatchVideo"){
			_type = WATCH_AD;
			// The watch-video button is kept only when a video ad is ready and a checkpoint was
			// reached.
			if(!GameServices.IsVideoAdAvailable() || !_gc.checkpointReached ){
				Destroy(this.gameObject);
			}
		}else if(this.gameObject.name == "DebugButton"){
			_type = DEBUG_MODE;
		}else if(this.gameObject.name == "spil_logo"){
			// Passes the logo's world position and sprite size to an external API instance; this
			// branch leaves _type unset, so clicks match no branch in clickHandler.
			SpilGamesAPI.instance.logoPosition = new Rect(new Vector2(transform.position.x, transform.position.y), new Vector2(_sr.sprite.bounds.size.x, _sr.sprite.bounds.size.y));
		}else{
			_type = this.gameObject.name;
		}
		
		// Applies the first sprite, using the alt pair when _alt was set above.
		updateGraphic();
		
		if(GameSettings.getPlatform() == GameSettings.PlatformTypes.web){
			_mouseEnabled = true;
		}
		
    }

    private void Update()
    {
		if(unavailable){
			return;
		}

		// The play button also responds to the space key, without any pointer check.
		if(_type == PLAY){
			if(Input.GetKeyDown("space")){
				clickHandler();
			}
		}
		
		bool wasOver = _isOver;
		// Hover uses the mouse position in world space, while the press and release tests use
		// InputHandler.touchPos.
		Vector3 screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		if(vectorIntersect(screenPos)){
			_isOver = true;
		}else{
			_isOver = false;
		}
		
		if(Input.GetMouseButtonDown(0)){
			if(vectorIntersect(InputHandler.touchPos)){
				_clickAvail = true;
			}else{
				_clickAvail = false;
			}
		}else if(Input.GetMouseButtonUp(0) || (!_mouseEnabled && !InputHandler.touchDown)){
			if(_clickAvail){
				if(vectorIntersect(InputHandler.touchPos)){
					clickHandler();
				}
				_clickAvail = false;
			}
			_isOver = false;
            updateGraphic();
		}
		// Refreshes only while a press is in progress or when hover changed, so idle frames skip
		// sprite writes.
		if(_clickAvail || wasOver != _isOver){
			updateGraphic();
		}
    }
	
	/// <summary>
	/// Tests x and y against the renderer bounds shrunk by 0.01 on each side; for bounds 0 to 1 in
	/// x, only 0.01 to 0.99 counts. Virtual so subclasses can use a different hit shape.
	/// </summary>
	protected virtual bool vectorIntersect(Vector3 v3){
		if(v3.x < _sr.bounds.min.x+0.01f){
			return false;
		}
		if(v3.x > _sr.bounds.max.x-0.01f){
			return false;
		}
		if(v3.y < _sr.bounds.min.y+0.01f){
			return false;
		}
		if(v3.y > _sr.bounds.max.y-0.01f){
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Chooses one of four sprites from _isOver and _alt; tint only affects the non-alt pair, and
	/// alt states leave the colour as it was.
	/// </summary>
	protected void updateGraphic(){

		if(_isOver){
			if(_alt){
				_sr.sprite = alt_over_sprite;
			}else{
				_sr.sprite = over_sprite;
				if(tint){
					_sr.color = _orgColor;
					isTinting = false;
				}
			}
		}else{
			if(_alt){
				_sr.sprite = alt_up_sprite;
			}else{
				_sr.sprite = up_sprite;
				if(tint){
					_sr.color = tintColour;
					isTinting = true;
				}
			}
		}
		
	}

	/// <summary>
	/// A click is dropped while cross-promotion is shown, when the renderer is hidden or dormant is
	/// set, or during a scene transition. Virtual so subclasses can replace actions.
	/// </summary>
	protected virtual void clickHandler()
	{

        if (CrossPromotion.instance.crossPromotionCurrentlyDisplayed)
            return;

		if(!GetComponent<SpriteRenderer>().enabled || dormant){
			return;
		}
		Transition t = Transition.GetInstance();
		if(t != null){
			if(t.IsInTransition()){
				return;
			}
		}
		
		if(_type == LEVEL_SELECT){
		    SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
    		
			// Level buttons are named lvl_<n>, and the part after the first underscore is the
			// level, so lvl_12 loads level 12; a non-numeric part makes int.Parse throw.
			string[] separators = { "_" };
			string[] splitList = this.gameObject.name.Split(separators,StringSplitOptions.None);
			int lvl = int.Parse(splitList[1]);

			GameController.gameLevel = lvl;
			_gc.addTransition("Game",true);
		}else if(_type == VIDEO){
		    SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			// BtnVideo_0 sets GAFVideo.sceneOverride to LevelSelect and opens the opening story;
			// every other video button opens the closing story.
			if(this.gameObject.name == "BtnVideo_0")
			{
				SoundManager.fadeMusic(0,0.01f);
				GAFVideo.sceneOverride = "LevelSelect";
				_gc.addTransition("StoryOpen",true);
			}
			else
			{
				SoundManager.fadeMusic(0,0.01f);
				_gc.addTransition("StoryClose",true);
			}
		}else if(_type == NEXT_LEVEL){
		    SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameController.gameLevel++;
			_gc.addTransition("Game",true);
		}else if(_type == GOTO_LEVEL_SELECT){
			_gc.addTransition("LevelSelect",true);
		}else if(_type == PLAY){
			
			// Ignored on the credits and scores screens. When paused it resumes; otherwise a
			// player with more than one unlocked level goes to level select, and a new player
			// starts level 1 with the opening story.
			if(_gc.state != _gc.CREDITS && _gc.state != _gc.SCORES){
				SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
				
				if(GameController.isPaused){
					_gc.pauseToggle();
				}else{
					if(GameController.levelUnlocked > 1){
						_gc.gotoLevelSelect();
					}else{
						SoundManager.fadeMusic(0,0.01f);
						GameController.gameLevel = 1;
						_gc.addTransition("StoryOpen",true);
					}
				}
			}
			
		}else if(_type == BACK){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_back,1,1,false,false  );
			// From level select, back leads to the title. From in-game, level-complete or
			// game-over it unpauses first and goes to level select. Any other state only plays the
			// sound.
			if(_gc.state == _gc.LEVEL_SELECT){
				_gc.addTransition("Title",true);
			}else if(
			_gc.state == _gc.IN_GAME ||
			_gc.state == _gc.LEVEL_COMPLETE ||
			_gc.state == _gc.GAME_OVER){
				if(GameController.isPaused){
					_gc.pauseToggle();
				}
				_gc.addTransition("LevelSelect",true);
			}
			
		}else if(_type == RETRY){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			_gc.addTransition("Game",true);
		}else if(_type == CONTINUE){
				// Made dormant so this button cannot unpause again.
				dormant = true;
				SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			_gc.pauseToggle();
		}else if(_type == HOME){
			// Leaving from pause stops sounds and restores the time scale before quitting.
			if(GameController.isPaused){
				SoundManager.stopAllSFX();
				_gc.resetTimeScale();
			}
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_back,1,1,false,false  );
			_gc.quitGame();

		}else if(_type == SFX){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			SoundManager.toggleSFX();
			// _alt is read back from SoundManager after toggling, so the icon shows the actual
			// mute state.
			_alt = SoundManager.getSFXMute();
			updateGraphic();
		}else if(_type == MUSIC){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			SoundManager.toggleMusic();
			_alt = SoundManager.getMusicMute();
			updateGraphic();
		}else if(_type == CONTINUE_NO){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_back,1,1,false,false  );
			_gc.gameOver();
		}else if(_type == CONTINUE_YES){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
		}else if(_type == CONTINUE_YES_AD){
			SoundManager.stopAllSFX();
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
		}else if(_type == WATCH_AD){
			// Made dormant so this button requests the ad only once.
			dormant = true;
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameServices.ShowVideoAd();
		}else if(_type == FACEBOOK){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			// While levelShared stays set, share buttons that start later remove themselves in
			// Start.
			GameController.levelShared = true;

			GameServices.SocialShareWithScreenshot("facebook","I'm playing Ralnozo's Beneath The Lighthouse and it is pretty tricky! I'm currently on level " +GameController.gameLevel + " #BeneathTheLighthouse #Ralnozo http://share.example/lighthouse");
			
		}else if(_type == TWITTER){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameController.levelShared = true;
			
			GameServices.SocialShareWithScreenshot("twitter","Level " + GameController.gameLevel + " in Beneath The Lighthouse is tricky! #BeneathTheLighthouse http://share.example/lighthouse");
		}else if(_type == SHARE){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameController.levelShared = true;
		}else if(_type == SCORES){
			if(_gc.state == _gc.SCORES){
				return;
			}
		}else if(_type == GOOGLE_PLUS){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );

		}else if(_type == ACHIEVE){
			Debug.Log("achieve btn");
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameServices.ShowAchievements();
		}else if(_type == RALNOZO){
			if(_gc.state != _gc.SCORES){
				Debug.Log("boom!!!");
				SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
				// Web builds open the link in the browser and other platforms use the in-game
				// cross promotion; both log an analytics event tagged with the platform.
				if(GameSettings.getPlatform() == GameSettings.PlatformTypes.web){
					Application.OpenURL("https://www.studio.example/mobile/?ref=beneaththeLighthouse");
					GameServices.TrackEvent("Cross Promo","more Ralnozo clicked","web");
				}else{
					CrossPromotion.instance.OpenMoreRalnozo();
					GameServices.TrackEvent("Cross Promo","more Ralnozo clicked","mobile");
				}
			}
		}else if(_type == REMOVE_ADS){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameServices.RemoveAdsInApp();
			GameServices.TrackEvent("In App Purchase","Remove Ads","mobile");
		}else if(_type == RESTORE_PURCHASE){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			GameServices.RestoreInApp();
		}else if(_type == SUBMIT_SCORE){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );

		}else if(_type == SCORE_NEXT){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			
		}else if(_type == SCORE_PREV){
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			
		}else if(_type == SKIP){
			Debug.Log("Alex move on to the tilie scene");
		}else if(_type == DEBUG_MODE){
			// Toggles cheats and shows their state through the alt sprite pair.
			_gc.cheatsEnabled = !_gc.cheatsEnabled;
			_alt = _gc.cheatsEnabled;
			updateGraphic();
		}else if(_type == SPIL_APPLE_STORE){
			Debug.Log("store apple");
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			SpilGamesAPI.instance.OpenAppStoreLink();
		}else if(_type == SPIL_GOOGLE_STORE){
			Debug.Log("store google");
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			SpilGamesAPI.instance.OpenGooglePlayLink();
		}else if(_type == SPIL_MORE_GAMES){
			Debug.Log("spil more games");
			SoundManager.PlaySFX(SoundManager.SFXTypes.btn_click,1,1,false,false  );
			SpilGamesAPI.instance.ShowSpilMoreGames();
		}
	}
}
