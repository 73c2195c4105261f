/*
 * Lays out the level buttons in a six-column grid with slide-in and slide-out timing, or jumps
 * straight into the first level when none is completed. Each level's saved tree count decides
 * whether it gets the completed prefab with a percent and a medal. A level is clickable only if it
 * is the first or the level before it has any completeness.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public GameObject LevelButtonPrefab;
    public GameObject LevelButtonCompletedPrefab;
    public Transform LevelButtonContainer;

    void Start()
    {
        List<LevelData> levelData = Dependencies.Get<LevelConfig>().Levels;
        Persistent pers = Dependencies.Get<Persistent>();
        var levelsCompleted = pers.NumLevelsCompleted;
        // A player with no completed levels skips this menu and starts level 0 at once.
        if (levelsCompleted == 0)
        {
            Dependencies.Get<LevelConfig>().LoadLevel(0);
            return;
        }

        // Columns are 115 apart and centred, so x runs -287.5, -172.5, -57.5, 57.5, 172.5, 287.5.
        // Rows start at y 172.5 and step down by 115.
        var offX = 115f;
        var posX = -offX * 2.5f;
        var offY = 115f;
        var colCount = 6;
        int animDirection = 0;
        Vector2 pos = new Vector2();
        pos.x = posX;
        pos.y = offY * 1.5f;
        // True for the first level. After that it holds whether the previous level had any
        // completeness, which unlocks the current one.
        bool alwaysShowFirst = true;
        for (int i = 0; i < levelData.Count; i++)
        {
            LevelData data = levelData[i];
            float completeness = pers.GetLevelTreeCount(data.SceneName, data.FireArea);
            GameObject btn = null;
            if (completeness > 0)
            {
                btn = Instantiate(LevelButtonCompletedPrefab) as GameObject;
                // Shown as a whole percentage, so 0.87 shows as about 87%.
                btn.transform.FindChild("PercentText").GetComponent<Text>().text = completeness.ToString("P0");
                if (data.GetMedal(completeness) == LevelData.Medal.None)
                {
                    btn.transform.FindChild("MedalText").gameObject.SetActive(false);
                    btn.transform.FindChild("Medal").gameObject.SetActive(false);
                }
                else
                {
                    // Only the first letter of the medal's enum name is shown.
                    btn.transform.FindChild("MedalText").GetComponent<Text>().text = data.GetMedal(completeness).ToString().Substring(0, 1);
                }
            }
            else
            {
                btn = Instantiate(LevelButtonPrefab) as GameObject;
            }
            btn.transform.SetParent(LevelButtonContainer, false);
            btn.transform.FindChild("IndexText").GetComponent<Text>().text = (data.LevelIndex + 1).ToString();
            if (alwaysShowFirst)
            {
                // data is declared inside the loop body, so each listener captures its own level.
                btn.GetComponent<Button>().onClick.AddListener(() => { OnLevelButton(data); });
            }
            else
            {
                btn.transform.FindChild("IndexText").GetComponent<Text>().color = new Color(0.5f, 0.5f, 0.5f);
                btn.GetComponent<Button>().interactable = false;
            }
            alwaysShowFirst = completeness > 0f;
            btn.GetComponent<RectTransform>().anchoredPosition = pos;
            // Buttons in the left half slide in from -800, the others from 800.
            if (pos.x < 0)
            {
                btn.GetComponent<fenladex.gui.SlideInOut>().From = -800;
            }
            else
            {
                btn.GetComponent<fenladex.gui.SlideInOut>().From = 800;
            }
            // The delay grows by 0.2 per row and by 0.001 per unit from the centre. Row 1 at x
            // -287.5 waits 0.4875 and gets DelayOut 0.5 - 0.4875 = 0.0125.
            var wait = animDirection*0.2f + Mathf.Abs(pos.x) * 0.001f;
            btn.GetComponent<fenladex.gui.SlideInOut>().Delay = wait;
            wait = 0.5f - animDirection*0.2f - Mathf.Abs(pos.x) * 0.001f;
            btn.GetComponent<fenladex.gui.SlideInOut>().DelayOut = wait;
            pos.x += offX;
            // After every sixth button, the next one starts a new row at the left and one step
            // later in the animation.
            if ((i+1) % colCount == 0)
            {
                pos.x = posX;
                pos.y -= offY;
                animDirection++;
            }
        }
    }

    void OnLevelButton(LevelData level)
    {
        Debug.Log(level.SceneName);
        Dependencies.Get<LevelConfig>().LoadLevel(level.LevelIndex);
    }

    void Update()
    {

    }
}
