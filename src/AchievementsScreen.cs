/*
 * Builds the achievements page when it starts. A fixed list of achievement ids is matched against
 * the configured achievement data, and each match gets an instantiated entry with a localized
 * title, a localized description and a progress label. Entries are stacked top to bottom in
 * columns of four, each new column one entry width to the right. Each entry slides in from the
 * left or the right, after a delay that grows with its list index.
 */
using UnityEngine;
using Achievements;
using UnityEngine.UI;

public class AchievementsScreen : MonoBehaviour 
{
	public GameObject EntryPrefab;
	public RectTransform EntriesContainer;
	public GameObject ArrowLeft;
	public GameObject ArrowRight;
	float pageWidth;
	Vector2 touchBeganAt;
	int page;

	void Start()
	{
		AchievementData.ID[] achievements = new AchievementData.ID[]
		{
			AchievementData.ID.FirstSteps
			, AchievementData.ID.LevelsBronze
			, AchievementData.ID.LevelsSilver
			, AchievementData.ID.LevelsGold
			, AchievementData.ID.AllLevels
			, AchievementData.ID.AllLevelsGold
			, AchievementData.ID.CrashAircraft
			, AchievementData.ID.CompleteLevelAfterCrashing
		};

		AchievementsManager am = Dependencies.Get<AchievementsManager>();

		float entryHeight = 72;
		float entryWidth = 385;
		// Every column starts at y 108 (72 * 1.5) and each entry moves down 72, so a full column
		// sits at 108, 36, -36 and -108.
		float pos = entryHeight * 1.5f;
		int entriesInColumn = 4;
		// The first column is at x -380 (-385 + 5) and the second at 5.
		float xPos = -entryWidth * 1 + 5;
		float yPos = pos;
		int column = 0;
		int entriesPlaced = 0;
		pageWidth = entryWidth * 2.25f;

		for(int i=0; i<achievements.Length; i++)
		{
			AchievementData.ID id = achievements[i];
			AchievementData data = null;
			// Linear search of the configured list for the first entry whose Id matches.
			for(int j=0; j<am.AchievementConf.Count; j++)
			{
				if(am.AchievementConf[j].Id == id)
				{
					data = am.AchievementConf[j];
					break;
				}
			}
			// An id with no configured data is skipped and takes no slot in the layout.
			if(data == null)
			{
				continue;
			}

			GameObject go = Instantiate<GameObject>(EntryPrefab);
			RectTransform goRect = go.GetComponent<RectTransform>();
			goRect.SetParent(EntriesContainer, false);
			goRect.anchoredPosition = new Vector3(xPos, yPos);
			goRect.FindChild("Title").GetComponent<Text>().text = Localization.Get(data.TextKey+"_title");
			goRect.FindChild("Description").GetComponent<Text>().text = Localization.Get(data.TextKey+"_descr");
			GameObject progress = go.transform.FindChild("Progress").gameObject;
			// A finished one-time achievement shows "DONE" and a repeatable one shows its count,
			// such as "3x". Unearned ones show a percentage and get grey title and description
			// text.
			if(data.TimesAchieved > 0 && data.Repeatable == false)
			{
				progress.GetComponent<Text>().text = "DONE";
				progress.GetComponent<Text>().color = Color.green;
			}
			else if(data.TimesAchieved > 0 && data.Repeatable == true)
			{
				progress.GetComponent<Text>().text = data.TimesAchieved+"x";
				progress.GetComponent<Text>().color = Color.green;
			}
			else
			{
				// The "P0" format turns 0.5 into a whole percentage, which some cultures write
				// with a space before the sign; the Replace drops that space.
				progress.GetComponent<Text>().text = data.ProgressPercent.ToString("P0").Replace(" ", string.Empty);

				// Turn off text
				Color col = new Color(0.7f, 0.7f, 0.65f, 1.0f);
				go.transform.FindChild("Title").GetComponent<Text>().color = col;
				go.transform.FindChild("Description").GetComponent<Text>().color = col;
			}

			// Slide in
			fenladex.gui.SlideInOut slide = go.GetComponent<fenladex.gui.SlideInOut>();
			// Uses the list index i, so skipped ids still add to the delay: index 3 waits 0.6 s to
			// slide in and 0.15 s to slide out.
			slide.Delay = 0.3f + i * 0.1f;
			slide.DelayOut = 0.0f + i * 0.05f;
			// Entries in even columns slide from 1155 units left and entries in odd columns from
			// 1155 units right.
			if(column % 2 == 0)
			{
				slide.From = -entryWidth*3;
			}
			else
			{
				slide.From = entryWidth*3;
			}
			slide.StartAnim(fenladex.gui.Anim.InOut.In);

			yPos -= entryHeight;
			// The count leaves out skipped ids, so every column but the last is full.
			entriesPlaced++;
			if(entriesPlaced % entriesInColumn == 0)
			{
				column++;
				xPos += entryWidth;
				yPos = pos;
			}
		}

		page = 0;
	}

	void Update()
	{

	}
}
