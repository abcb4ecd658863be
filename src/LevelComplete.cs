using UnityEngine;

/// <summary>
/// The level complete menu, centred on the camera: the time on its clock and the award's cup.
/// </summary>
public class LevelComplete : BasicUI {

	// Cups for GOLD, SILVER and BRONZE, in the order of GameController.Award.
	public GameObject[] cupPFs;

	public void setUp(GameController.Award award, float time) {
		Vector3 pos = Camera.main.transform.position;
		pos.z = 0;
		transform.position = pos;

		GetComponentInChildren<ClockControl>().setUp(time, award);

		if (award != GameController.Award.NONE) {
			GameObject cup = Instantiate(cupPFs[(int)award]);
			cup.transform.position = pos + new Vector3(0, 0.4f, 0);
			cup.transform.parent = transform;
		}
	}
}
