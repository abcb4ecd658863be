/*
 * At startup it calls SaveData.unlockAllLevels once, and each frame it maps the keys A and S to J
 * to test score and award submissions through SpilGamesAPI.instance.
 */
using UnityEngine;

public class AdapterManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

		SaveData.unlockAllLevels();

	}

	// Update is called once per frame
	void Update () 
	{
		// Key A submits a fixed score of 101, but only when SpilGamesAPI reports scores and
		// QA_DEBUG is on.
		if (SpilGamesAPI.hasScores && Input.GetKeyUp(KeyCode.A) && SpilGamesAPI.QA_DEBUG)
		{
			SpilGamesAPI.instance.ScoreSubmit(101);
			Debug.Log("A down");
		}

		if (SpilGamesAPI.awards > 0 && Input.GetKeyUp(KeyCode.S) && SpilGamesAPI.QA_DEBUG)
		{
			SpilGamesAPI.instance.AwardSubmit("award1");
			Debug.Log("S down");
		}
		// For the keys D to J, QA_DEBUG gates only the submission, so the log line runs whenever
		// the award count and the key match.
		if (SpilGamesAPI.awards > 1 && Input.GetKeyUp(KeyCode.D))
		{
			if (SpilGamesAPI.QA_DEBUG) SpilGamesAPI.instance.AwardSubmit("award2");
			Debug.Log("D down");
		}
		if (SpilGamesAPI.awards > 2 && Input.GetKeyUp(KeyCode.F))
		{
			if (SpilGamesAPI.QA_DEBUG) SpilGamesAPI.instance.AwardSubmit("award3");
			Debug.Log("F down");
		}
		if (SpilGamesAPI.awards > 3 && Input.GetKeyUp(KeyCode.G))
		{
			if (SpilGamesAPI.QA_DEBUG) SpilGamesAPI.instance.AwardSubmit("award4");
			Debug.Log("G down");
		}
		if (SpilGamesAPI.awards > 4 && Input.GetKeyUp(KeyCode.H))
		{
			if (SpilGamesAPI.QA_DEBUG) SpilGamesAPI.instance.AwardSubmit("award5");
			Debug.Log("H down");
		}
		if (SpilGamesAPI.awards > 5 && Input.GetKeyUp(KeyCode.J))
		{
			if (SpilGamesAPI.QA_DEBUG) SpilGamesAPI.instance.AwardSubmit("award6");
			Debug.Log("J down");
		}
	}

}
