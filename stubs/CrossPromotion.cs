// Stand-in for the cross-promotion plug-in (it can't be had here): logs what it is asked and shows
// nothing, so nothing stays displayed.
using UnityEngine;

public class CrossPromotion
{
	public static CrossPromotion instance = new CrossPromotion();
	public bool crossPromotionCurrentlyDisplayed;

	public void OpenMoreRalnozo() { Debug.Log("[cross promotion] more games"); }
}
