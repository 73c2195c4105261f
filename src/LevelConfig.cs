/*
 * Holds the fixed table of levels and drives switching between them. Awake builds the list, with
 * each level's index equal to its list position, and registers the object with Dependencies.
 * LoadLevel starts a coroutine that blanks the old scene, shows a loading screen and may show an
 * ad. It then sets the current level and loads that level's scene asynchronously. One scene is
 * reused for several levels that differ by FireArea, so a level is found either by index or by
 * scene name plus fire area. LevelData carries each level's medal thresholds, and LevelResult
 * turns tree counts into percentages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class LevelConfig : MonoBehaviour
{
    /// <summary>
    /// Changed only by SetCurrentLevel, partway through LoadLevelDo. It stays null until the first
    /// load reaches that step, and RestartLevel needs it set.
    /// </summary>
    private LevelData currentLevel;
    public Color BronzeColor = Color.white;
    public Color SilverColor = Color.white;
    public Color GoldColor = Color.yellow;

    /// <summary>
    /// Mirrors currentLevel.SceneName, or holds "none" when the current level is cleared.
    /// </summary>
    public string CurrentLevelName;

    public List<LevelData> Levels;

    public GameObject LoadingScreenPrefab;
    /// <summary>
    /// Holds the target level through the frames before SetCurrentLevel runs, while CurrentLevel
    /// still names the old one.
    /// </summary>
    LevelData nextLevel;

    public void LoadMenu()
    {
        // Goes straight to the scene and leaves currentLevel as it was, so CurrentLevel keeps
        // naming the last level played.
        Application.LoadLevel("Menu");
    }

    public void LoadLevel(int index)
    {
        // Runs as a coroutine because loading spans many frames.
        StartCoroutine(LoadLevelDo(index));
    }

    /// <summary>
    /// Starts 120 s in the past, while AdInterval is 125 s, so the time condition first passes
    /// about 5 s after this component is created.
    /// </summary>
    DateTime lastAdShownAt = DateTime.Now.AddMinutes(-2);

    const float AdInterval = 125; // secs
    /// <summary>
    /// Starts at 99 so the first load passes the levels check. After an ad it is reset to 0, and
    /// the pre-increment then gives 1 on the next load, which fails, and 2 on the load after, which
    /// passes. This forces at least one load without an ad between ads.
    /// </summary>
    int levelsPassedSinceAd = 99;

    /// <summary>
    /// An unknown index only logs a warning; nothing in the scene is touched in that case.
    /// </summary>
    IEnumerator LoadLevelDo(int index)
    {
        LevelData level = getLevelByIndex(index);
        if (level != null)
        {
            nextLevel = level; // set to temp so that we can show it in a loading screen background (the actual current one will still map to the old level scene)

            // disable all scene cameras
            Camera[] cameras = Camera.allCameras;
            // The old scene stays loaded until LoadLevelAsync replaces it, so its cameras and
            // canvases are shut off here.
            foreach (var cam in cameras)
            {
                cam.enabled = false;
            }

            // destroy all scene canvases
            var canvases = FindObjectsOfType<Canvas>();
            foreach (var canv in canvases)
            {
                Destroy(canv.gameObject);
            }

            // instantiate loading screen
            var loading = Instantiate(LoadingScreenPrefab);

            if (Dependencies.Get<Persistent>().ShowAds())
            {
                // show ad if scheduled
                bool levelsComplete = Dependencies.Get<Persistent>().NumLevelsCompleted >= 4;
                bool time = (DateTime.Now-lastAdShownAt).TotalSeconds > AdInterval;
                // The counter only advances when ads are enabled at all.
                bool levelsPassed = ++levelsPassedSinceAd > 1;

                Debug.Log("Ads: LevelsCompl:" + levelsComplete + ", time:" + time + ", levelsPassed: " + levelsPassed);
                // All three conditions must hold. The timer and counter reset even when no ad is
                // ready, so a missed ad still restarts both the interval and the level count.
                if (levelsComplete && time && levelsPassed)
                {
                    lastAdShownAt = DateTime.Now;
                    levelsPassedSinceAd = 0;
                    Debug.Log("Advertisement.isReady() " + Advertisement.isReady());
                    if (Advertisement.isReady())
                    {
                        Advertisement.Show();
                    }

                    // Holds the level change back until the ad closes.
                    while (Advertisement.isShowing)
                        yield return null;
                }
            }

            // Two frames pass before the switch, so the canvas Destroy calls, which Unity defers
            // to the end of the frame, have taken effect.
            yield return null;
            yield return null;
            // CurrentLevel is set before the scene loads, so objects in the new scene can read it
            // while they start up.
            SetCurrentLevel(nextLevel);


            // load new level
            var job = Application.LoadLevelAsync(nextLevel.SceneName);

            // The coroutine keeps running across the scene change because this object survives
            // loads.
            while (!job.isDone)
            {
                Debug.Log("loading " + job.progress);
                yield return null;
            }

            yield return null;
            yield return null;
        }
        else
        {
            Debug.LogWarning("Level not found!");
        }
    }

    public void RestartLevel()
    {
        // Reloads the same index through the whole LoadLevelDo path, including the ad check.
        LoadLevel(currentLevel.LevelIndex);
    }

    public int NumLevels
    {
        get
        {
            return Levels.Count;
        }
    }

    public LevelData CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }

    /// <summary>
    /// Because AddLevel assigns indexes in list order, this matches Levels[index] for 0 to Count-1.
    /// Any other value returns null with a warning.
    /// </summary>
    public LevelData getLevelByIndex(int index)
    {
        foreach (var level in Levels)
        {
            if (level.LevelIndex == index)
            {
                return level;
            }
        }
        Debug.LogWarning("Level not found: " + index);
        return null;
    }

    /// <summary>
    /// Only a matching scene name and fire area together identify a level. "Menu" returns null
    /// without a warning.
    /// </summary>
    public LevelData getLevelByName(string name, int fireArea)
    {
        foreach (var level in Levels)
        {
            if (level.SceneName == name && level.FireArea == fireArea)
            {
                return level;
            }
        }
        if (name != "Menu")
            Debug.LogWarning("Level not found: " + name);
        return null;
    }

    void SetCurrentLevel(LevelData level)
    {
        currentLevel = level;
        if (currentLevel != null)
        {
            this.CurrentLevelName = currentLevel.SceneName;
        }
        else
        {
            this.CurrentLevelName = "none";
        }
    }

    private void Awake()
    {
        // The order of these calls sets each LevelIndex and so the play order. Saved results in
        // Persistent are keyed by SceneName and FireArea, not by index. All 22 scene and fire-area
        // pairs are distinct, so getLevelByName finds at most one match for each pair.
        Levels = new List<LevelData>();
        // The arguments are scene, fire area, wind, completion, bronze, silver and gold, followed
        // by the aircraft list. For example, the tutorial awards bronze at 0.5, silver at 0.65 and
        // gold at 0.8 of the trees kept alive.
        AddLevel("Level_Tutorial", 0, new Vector2(0, 0), 0.4f, 0.5f, 0.65f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane });
        AddLevel("Level_Railroad", 0, new Vector2(0, 0), 0.3f, 0.5f, 0.6f, 0.7f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_2lakes", 1, new Vector2(0, 0), 0.4f, 0.5f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_RocksInMiddle", 0, new Vector2(0, -0.5f), 0.4f, 0.5f, 0.6f, 0.7f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_River", 0, new Vector2(0, 0), 0.5f, 0.7f, 0.8f, 0.9f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.FastPlane });
        AddLevel("Level_RocksInMiddle", 1, new Vector2(0, -0.5f), 0.3f, 0.5f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_2Tunnels", 0, new Vector2(0, 0), 0.3f, 0.5f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_Island", 0, new Vector2(0, 0), 0.4f, 0.6f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.FastPlane });
        AddLevel("Level_2lakes", 0, new Vector2(0, 0), 0.3f, 0.5f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_FishLake", 0, new Vector2(0, -0.5f), 0.3f, 0.4f, 0.6f, 0.75f,  new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_2lakes", 2, new Vector2(0, 0), 0.5f, 0.6f, 0.75f, 0.85f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.FastPlane });
        AddLevel("Level_FishLake", 1, new Vector2(0.6f, 0), 0.3f, 0.6f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_2Tunnels", 1, new Vector2(0, 0), 0.2f, 0.3f, 0.4f, 0.5f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_Railroad", 1, new Vector2(0, 0), 0.5f, 0.6f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_RocksInMiddle", 2, new Vector2(0, 0), 0.5f, 0.65f, 0.75f, 0.85f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.FastPlane, AirplaneData.PlaneType.FastPlane });
        AddLevel("Level_Railroad", 2, new Vector2(0.5f, 0), 0.4f, 0.5f, 0.6f, 0.7f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_Island", 2, new Vector2(0, -0.5f), 0.4f, 0.55f, 0.75f, 0.85f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_River", 1, new Vector2(0, 0), 0.3f, 0.6f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.BigPlane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_2Tunnels", 2, new Vector2(-0.5f, 0), 0.4f, 0.5f, 0.6f, 0.75f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });

        AddLevel("Level_River", 2, new Vector2(0, 0), 0.5f, 0.6f, 0.7f, 0.8f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.BigPlane });
        AddLevel("Level_FishLake", 2, new Vector2(0.5f, 0), 0.4f, 0.5f, 0.6f, 0.75f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane, AirplaneData.PlaneType.Plane });
        AddLevel("Level_Island", 1, new Vector2(0.4f, 0), 0.65f, 0.7f, 0.8f, 0.9f, new AirplaneData.PlaneType[] { AirplaneData.PlaneType.FastPlane, AirplaneData.PlaneType.FastPlane, AirplaneData.PlaneType.FastPlane });
        // Persistent reaches Levels through Dependencies.Get<LevelConfig>(), so this must be
        // registered before those counts are read.
        Dependencies.Set(this);
        // The services object lives across scene loads, so the loaded scene reads CurrentLevel.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// LevelIndex takes the count before the add, giving 0, 1, 2 in call order. GetMedal checks
    /// gold first, so bronze, silver and gold are expected to rise in that order.
    /// </summary>
    private LevelData AddLevel(string sceneName, int fireArea, Vector2 wind, float completion, float bronze, float silver, float gold, params AirplaneData.PlaneType[] aircraft)
    {
        var data = new LevelData();
        data.LevelIndex = Levels.Count;
        data.SceneName = sceneName;
        data.Aircraft = aircraft;
        data.FireArea = fireArea;
        data.Wind = wind;
        data.Completion = completion;
        data.Bronze = bronze;
        data.Silver = silver;
        data.Gold = gold;
        Levels.Add(data);
        return data;
    }
}


[System.Serializable]
public class LevelData
{
    /// <summary>
    /// Set by AddLevel from the list position, not chosen per level.
    /// </summary>
    public int LevelIndex;
    public string SceneName;
    public float Completion = 0.1f;
    public float Gold = 0.9f;
    public float Silver = 0.7f;
    public float Bronze = 0.5f;
    public int FireArea;
    public Vector2 Wind;
    public AirplaneData.PlaneType[] Aircraft;

    /// <summary>
    /// The numeric values order the medals, which lets Persistent compare them with &gt;= and sum
    /// them as points.
    /// </summary>
    public enum Medal
    {
        None = 0,
        Bronze = 1,
        Silver = 2,
        Gold = 3
    }

    public static string FormatMedal(LevelData.Medal medal, bool shortFormat)
    {
        if (shortFormat)
        {
            // Gives the first letter only, for example Gold gives "G" and None gives "N".
            return medal.ToString().Substring(0, 1).ToUpper();
        }
        else
        {
            return medal.ToString();
        }
    }

    /// <summary>
    /// Checks run from gold down, and the first threshold met wins. With the tutorial's thresholds
    /// of 0.5, 0.65 and 0.8, a result of 0.7 gives Silver and 0.49 gives None.
    /// </summary>
    public LevelData.Medal GetMedal(float aliveTreePercentage)
    {
        if (aliveTreePercentage >= Gold)
        {
            return LevelData.Medal.Gold;
        }
        if (aliveTreePercentage >= Silver)
        {
            return LevelData.Medal.Silver;
        }
        if (aliveTreePercentage >= Bronze)
        {
            return LevelData.Medal.Bronze;
        }
        return LevelData.Medal.None;
    }
}

public class LevelResult
{
    public enum FailCause
    {
        Building,
        NoPlanes,
        NoAliveTrees
    }

    /// <summary>
    /// Both counts start at -1 and AliveTrees subtracts them as they are, so they must be filled
    /// before the derived properties are read.
    /// </summary>
    public int OnfireTrees = -1;
    public int DestroyedTrees = -1;
    public int TotalTrees;
    public bool Success;
    public bool IsRecord;
    public FailCause Fail;

    public float AliveTreesPercent
    {
        get
        {
            // The float cast avoids integer division. With 100 trees, 20 on fire and 10 destroyed,
            // 70 are alive, giving 0.7. A TotalTrees of 0 yields NaN or Infinity.
            return AliveTrees / (float)TotalTrees;
        }
    }

    public int AliveTrees
    {
        get
        {
            return TotalTrees - OnfireTrees - DestroyedTrees;
        }
    }

    public float PercentageOfTreesOnfire
    {
        get
        {
            return OnfireTrees / (float)TotalTrees;
        }
    }
}
