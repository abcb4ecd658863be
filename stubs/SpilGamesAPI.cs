// Stand-in for the publisher's API (it can't be had here): records submitted scores and awards and
// logs store links. The QA flags are off unless the host's --qa start switches them on.
using System.Collections.Generic;
using UnityEngine;

public class SpilGamesAPI
{
	public static SpilGamesAPI instance = new SpilGamesAPI();
	public static bool hasScores;
	public static int awards;
	public static bool QA_DEBUG;
	public List<string> submitted = new List<string>();
	public Rect logoPosition;

	public void ScoreSubmit(int score) { record("score " + score); }
	public void AwardSubmit(string award) { record("award " + award); }
	public void OpenAppStoreLink() { Debug.Log("[publisher] app store link"); }
	public void OpenGooglePlayLink() { Debug.Log("[publisher] google play link"); }
	public void ShowSpilMoreGames() { Debug.Log("[publisher] more games"); }

	void record(string what)
	{
		submitted.Add(what);
		Debug.Log("[publisher] submit " + what);
	}
}
