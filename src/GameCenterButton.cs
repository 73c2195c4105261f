/*
 * Hidden except on iPhone players; a press opens the achievements view through Social.
 */
using UnityEngine;

public class GameCenterButton : MonoBehaviour {

	void Start()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
			this.gameObject.SetActive(false);
	}

	public void OnButton()
	{
		Social.ShowAchievementsUI();
	}
}
