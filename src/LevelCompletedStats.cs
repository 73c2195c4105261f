/*
 * Fills the level-complete texts from the LevelResult on the nearest parent Link and from the
 * current LevelData. It shows the saved share, the medal earned for that share, whether it is a
 * record, and the gold, silver and bronze thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedStats : MonoBehaviour 
{
	/* outlets */
	public Text PercentageSaved;
	public Text MedalAchieved;
	public Text Record;
	
	public Text GoldReq;
	public Text SilverReq;
	public Text BronzeReq;
	
	void Start () 
	{
		LevelResult result = GetComponentInParent<Link>().Get<LevelResult>();
		LevelData data = Dependencies.Get<LevelConfig>().CurrentLevel;
		
		LevelData.Medal earnedMedal = data.GetMedal(result.AliveTreesPercent);
		
		// "P1" keeps one decimal, so 0.875 shows as about 87.5 %. The thresholds below use "P0"
		// and show whole percentages.
		PercentageSaved.text = Localization.Get("percent_saved", result.AliveTreesPercent.ToString("P1"));
		MedalAchieved.text = Localization.Get("medal_" + earnedMedal);
		Record.text = Localization.Get("record_" + result.IsRecord);
		
		GoldReq.text = data.Gold.ToString("P0");
		SilverReq.text = data.Silver.ToString("P0");
		BronzeReq.text = data.Bronze.ToString("P0");
	}
}
