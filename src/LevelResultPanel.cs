/*
 * Sets up the result panel from the LevelResult on its Link. The title and the complete or failed
 * section follow Success. A failure shows a text keyed by the fail cause, with the level's
 * required completion filled in, and Retry is shown only on failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelResultPanel : MonoBehaviour 
{
	/* outlets */
	public Transform NextButton;
	public Transform RetryButton;
	public Text TitleText;
	public GameObject LevelComplete;
	public GameObject LevelFailed;
	public Text FailCauseText;
	
	void Start ()
	{
		LevelResult result = GetComponent<Link>().Get<LevelResult>();
		LevelData currentLevelData = Dependencies.Get<LevelConfig>().CurrentLevel;
		
		TitleText.text = Localization.Get(result.Success ? "level_complete" : "level_failed");
		LevelComplete.SetActive(result.Success);
		LevelFailed.SetActive(!result.Success);

		
		if (!result.Success)
		{
			FailCauseText.text = Localization.Get("fail_" + result.Fail.ToString(), currentLevelData.Completion.ToString("P0"));
		}
		
		// Next shows only on success when another level exists. Example: index 4 with 5 levels
		// gives 5 < 5, which is false, so Next stays hidden.
		bool nextButtonVisible = currentLevelData.LevelIndex + 1 < Dependencies.Get<LevelConfig>().NumLevels && result.Success;
		NextButton.gameObject.SetActive(nextButtonVisible);
		RetryButton.gameObject.SetActive(!result.Success);
	}
}
