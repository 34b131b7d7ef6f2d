/*
 * On click, logs a message and asks GooglePlayManager to show leaderboards.
 */
using UnityEngine;

public class GPLeaderboardsOpen : MonoBehaviour {

	private void OnClick() {
		Debug.Log("GP - showLeaderBoardsUI");
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
	}
}
