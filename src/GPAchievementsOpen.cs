/*
 * On click, logs a message and asks GooglePlayManager to show achievements.
 */
using UnityEngine;

public class GPAchievementsOpen : MonoBehaviour {

	private void OnClick() {
		Debug.Log("GP - showAchivmentsUI") ;
		SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
	}
}
