/*
 * Turns a level XML document into scene objects in two steps: createLevelTileDatas reads the
 * root's attributes into the GameController and the award times, and createLevel, which needs that
 * call first, places each child element and sorts it into the wheels, activeTiles, obsticals or
 * extras list. Every placed object is tracked in _levelObjects for clearLevel; the effect methods
 * use make without place, so their objects are not tracked. Update brings up the level complete
 * menu after the exit animation and brings the player back after a death.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Builds the level from its file, each placed thing from the prefab of its type and named after it,
/// and makes the player and the level's effects. Cell (0,0) is the level's top-left; the level is
/// centred on 0,0.
/// </summary>
public class Generator : MonoBehaviour {

	/// <summary>
	/// make searches this by name; a type with no matching prefab still gets an empty GameObject of
	/// that name.
	/// </summary>
	public GameObject[] prefabs;

	public List<GameObject> wheels = new List<GameObject>();
	public List<GameObject> water = new List<GameObject>();
	public List<GameObject> activeTiles = new List<GameObject>();
	public List<GameObject> extras = new List<GameObject>();
	public List<GameObject> obsticals = new List<GameObject>();

	// Award times in seconds: at or under each earns that award.
	public float goldTime, silverTime, bronzeTime;

	GameController _gc;
	XmlElement _level;
	List<GameObject> _levelObjects = new List<GameObject>();
	Vector3 _startPos;
	BasicAnim _exitAnim;

	void Awake() {
		_gc = GetComponent<GameController>();
	}

	void Update() {
		// Clearing _exitAnim after destroying it makes the menu come up only once per exit.
		if (_exitAnim != null && _exitAnim.animComplete) {
			Destroy(_exitAnim.gameObject);
			_exitAnim = null;
			_gc.addLevelCompleteMenu();
		}

		// After the death animation, or a continue, the tiles are put back and the player returns.
		if (_gc.startGameFlag && _gc.state == _gc.IN_GAME && _gc.GetPlayer() == null && !GirlDeathControl.exists) {
			_gc.resetTiles();
			_gc.addPlayer();
		}
	}

	public void createLevelTileDatas(XmlDocument xml) {
		_level = xml.DocumentElement;
		// A missing attribute reads as 0, so a file without cols or rows gives an empty grid and
		// gridCount 0.
		_gc.numCols = (int)attr(_level, "cols");
		_gc.numRows = (int)attr(_level, "rows");
		_gc.gridCount = _gc.numCols * _gc.numRows;

		goldTime = attr(_level, "gold");
		silverTime = attr(_level, "silver");
		bronzeTime = attr(_level, "bronze");

		_gc.isRaining = attr(_level, "rain") == 1;
		_gc.nightime = attr(_level, "night") == 1;
		_gc.evening = attr(_level, "evening") == 1;
		_gc.hasSponge = attr(_level, "sponge") == 1;
		// water holds the row of the water's surface.
		_gc.hasWater = _level.HasAttribute("water");
		if (_gc.hasWater) {
			// With 10 rows and water 7, y = (5 - 7) * TILE_SIZE, two tiles below the centre; only
			// y is kept.
			_gc.waterline = cellPos(0, attr(_level, "water")).y;
		}
	}

	public void createLevel() {
		// Clearing first lets a replay call createLevel again without doubling objects.
		clearLevel();
		_gc.checkpointReached = false;
		GameController.levelShared = false;

		foreach (XmlNode node in _level.ChildNodes) {
			XmlElement e = node as XmlElement;
			if (e == null) {
				continue;
			}
			Vector3 pos = cellPos(attr(e, "col"), attr(e, "row"));
			// start places nothing; it only records where createPlayer puts the player before a
			// checkpoint is reached.
			if (e.Name == "start") {
				_startPos = pos;
			} else {
				setUp(place(e.Name, pos), e, pos);
			}
		}

		if (_gc.hasWater) {
			water.Add(place("water", new Vector3(0, _gc.waterline, 0)));
		}

		// Things lying in a wheel turn with it.
		foreach (GameObject go in _levelObjects) {
			// This runs after all elements are placed, so wheels holds every wheel whatever their
			// order in the file; wheels and water are skipped, so no wheel is parented to a wheel.
			if (!go.GetComponent<WheelControl>() && !go.GetComponent<WaterControl>()) {
				parentToWheel(go.transform);
			}
		}

		// For 20 columns w is 10 tiles, so the limits run from -w,-h to w,h, matching cellPos's
		// centring.
		float w = _gc.numCols * GameController.TILE_SIZE * 0.5f;
		float h = _gc.numRows * GameController.TILE_SIZE * 0.5f;
		_gc.setLimits(new Vector2(-w, -h), new Vector2(w, h));
	}

	void setUp(GameObject go, XmlElement e, Vector3 pos) {
		// dir defaults to 1 and sprite to 0 when absent.
		int dir = (int)attr(e, "dir", 1);
		int sprite = (int)attr(e, "sprite");
		string type = e.Name;

		// The first matching branch wins, so each object goes into exactly one list; the "axe"
		// prefix covers both axe and axeLarge.
		if (go.GetComponent<WheelControl>()) {
			WheelControl wc = go.GetComponent<WheelControl>();
			wc.radius = attr(e, "radius", wc.radius);
			wc.locked = attr(e, "locked") == 1;
			wheels.Add(go);
		} else if (go.GetComponent<TileCrumble>()) {
			activeTiles.Add(go);
		} else if (type == "tileMove" || type.StartsWith("axe") || type == "cross" || type == "bombSpawner") {
			obsticals.Add(go);
		} else {
			extras.Add(go);
		}

		// These checks are independent, so an object carrying several of these components gets
		// each setUp, as the axe does.
		if (go.GetComponent<AxeControl>()) go.GetComponent<AxeControl>().setUp(pos);
		if (go.GetComponent<AxeLarge>()) go.GetComponent<AxeLarge>().setUp(pos);
		if (go.GetComponent<BirdControl>()) go.GetComponent<BirdControl>().setUp(pos, dir);
		if (go.GetComponent<Bomb>()) go.GetComponent<Bomb>().setUp(pos, sprite);
		if (go.GetComponent<BombSpawner>()) go.GetComponent<BombSpawner>().setUp(pos, attr(e, "scaleX", 1), attr(e, "scaleY", 1));
		if (go.GetComponent<CloudControl>()) go.GetComponent<CloudControl>().setUp(pos, sprite);
		if (go.GetComponent<Collectable>()) go.GetComponent<Collectable>().setUp(pos);
		if (go.GetComponent<CrabControl>()) go.GetComponent<CrabControl>().setUp(pos, dir);
		if (go.GetComponent<CrossTurner>()) go.GetComponent<CrossTurner>().setUp(pos, dir, sprite);
		if (go.GetComponent<DynamicColliderCorner>()) go.GetComponent<DynamicColliderCorner>().setUpCollider(sprite);
		if (go.GetComponent<DynamicColliderCircle>()) go.GetComponent<DynamicColliderCircle>().setUp(0, 360, false);
	}

	static float attr(XmlElement e, string attrName, float defaultValue = 0) {
		if (!e.HasAttribute(attrName)) {
			return defaultValue;
		}
		// The invariant culture reads "1.5" the same on every locale; a present but malformed
		// value throws FormatException.
		return float.Parse(e.GetAttribute(attrName), CultureInfo.InvariantCulture);
	}

	Vector3 cellPos(float col, float row) {
		// With 10 columns and 8 rows, cell (0,0) maps to (-5, 4) tiles and cell (10,8) to (5, -4),
		// each times TILE_SIZE.
		return new Vector3((col - _gc.numCols * 0.5f) * GameController.TILE_SIZE, (_gc.numRows * 0.5f - row) * GameController.TILE_SIZE, 0);
	}

	GameObject make(string type) {
		GameObject prefab = System.Array.Find(prefabs, p => p.name == type);
		GameObject go = prefab != null ? Instantiate(prefab) : new GameObject(type);
		go.name = type;
		return go;
	}

	GameObject place(string type, Vector3 pos) {
		GameObject go = make(type);
		go.transform.position = pos;
		_levelObjects.Add(go);
		return go;
	}

	void parentToWheel(Transform t) {
		foreach (GameObject wheel in wheels) {
			// The first wheel in list order whose centre lies within its radius takes the object;
			// an object in no wheel keeps its parent.
			if (Utils.distance(t.position, wheel.transform.position) <= wheel.GetComponent<WheelControl>().radius) {
				t.parent = wheel.transform;
				return;
			}
		}
	}

	public void clearLevel() {
		foreach (GameObject go in _levelObjects) {
			Destroy(go);
		}
		// The lists are cleared along with the destroyed objects, so none of them keeps references
		// to destroyed objects.
		_levelObjects.Clear();
		wheels.Clear();
		water.Clear();
		activeTiles.Clear();
		extras.Clear();
		obsticals.Clear();
	}

	/// <summary>
	/// Puts every level object on the z = 0 plane that the 2D physics and the camera use.
	/// </summary>
	public void flattenLayers() {
		foreach (GameObject go in _levelObjects) {
			Vector3 p = go.transform.position;
			p.z = 0;
			go.transform.position = p;
		}
	}

	public void addBoss() {
		BossClaw left = place("claw", Vector3.zero).GetComponent<BossClaw>();
		BossClaw right = place("claw", Vector3.zero).GetComponent<BossClaw>();
		left.name = "LeftClaw";
		right.name = "RightClaw";
		left.setUp("LeftClawPoint", this, _gc);
		right.setUp("RightClawPoint", this, _gc);
		// The claws are placed before the boss so both can be handed to its setUp; all three start
		// at the origin and are tracked for clearLevel.
		place("boss", Vector3.zero).GetComponent<BossControl>().setUp(this, _gc, left, right);
	}

	/// <summary>
	/// The player starts at the checkpoint once one is reached, else at the level's start, in the
	/// wheel it lies in.
	/// </summary>
	public GameObject createPlayer() {
		GameObject player = make("player");
		// The player is made with make, not place, so clearLevel does not destroy it.
		player.transform.position = _gc.checkpointReached ? _gc.GetCheckpoint().position : _startPos;
		parentToWheel(player.transform);
		Camera.main.GetComponent<CameraControl>().followPlayer(player);
		return player;
	}

	public void createPlayerDeathAnim(Transform player, WheelControl wheel) {
		for (int i = 0; i < 8; i++) {
			// Eight triangles at 45 degree steps, from 0 to 315.
			float angle = i * 45f;
			make("deathTriangle").GetComponent<DeathTriangle>().setUp(player.position, Utils.vectorFromAngle(angle, 0.5f), angle);
		}
		GameObject girl = make("girlDeath");
		girl.transform.position = player.position;
		// The animation is parented to the wheel the player died in, so it turns with that wheel.
		girl.transform.parent = wheel.transform;
	}

	public void addExitAnim(Transform exit) {
		GameObject anim = make("exitAnim");
		anim.transform.position = exit.position;
		// Update watches this animation's animComplete to bring up the level complete menu.
		_exitAnim = anim.GetComponent<BasicAnim>();
	}

	public void addWaterBubbles(Vector3 pos, int count) {
		for (int i = 0; i < count; i++) {
			make("bubble").GetComponent<BubbleControl>().setUp(pos, new Vector2(Random.Range(-0.2f, 0.2f), 0));
		}
	}

	public void createBubblePopAnim(Vector3 pos) {
		make("bubblePop").transform.position = pos;
	}

	public void addExplosion(Vector3 pos) {
		make("explosion").transform.position = pos;
		SoundManager.PlaySFX(SoundManager.SFXTypes.explosion);
	}

	/// <summary>
	/// A bird flies in from a screen edge, across the upper half of the screen.
	/// </summary>
	public void addFlyingBird() {
		int dir = Utils.randomPosOrNeg();
		Vector3 pos = Camera.main.transform.position;
		// The bird starts half a screen width to the left or right of the camera, between the
		// camera's height and 0.4 screen heights above it.
		pos.x += dir * _gc.screenWidth * 0.5f;
		pos.y += Random.Range(0f, _gc.screenHeight * 0.4f);
		pos.z = 0;
		make("bird").GetComponent<BirdControl>().setUp(pos, dir, true);
	}

	public void addLightning() {
		atCamera(make("lightning"));
	}

	public void createScreenFlash() {
		atCamera(make("screenFlash"));
	}

	public void addLetterBoxAnimIn() {
		atCamera(make("letterBox")).parent = Camera.main.transform;
	}

	public void addLetterBoxAnimOut() {
		atCamera(make("letterBoxOut")).parent = Camera.main.transform;
	}

	/// <summary>
	/// Puts the object at the camera's x and y on z = 0; the letterbox callers then parent it to
	/// the camera so it keeps following the camera.
	/// </summary>
	Transform atCamera(GameObject go) {
		Vector3 p = Camera.main.transform.position;
		p.z = 0;
		go.transform.position = p;
		return go.transform;
	}
}
