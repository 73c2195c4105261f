/*
 * Game save layer over PlayerPrefsWrapper's in-memory store. Awake registers with Dependencies,
 * seeds base stats for three plane types and loads the stored data. It then overwrites plane stats
 * and audio settings from saved values. Each level's best tree percentage is kept under a key
 * built from scene name and fire area. Completed-level counts, medals and points are all derived
 * from those keys by walking LevelConfig's list. Changes stay in memory until Save.
 */
using UnityEngine;
using System.Collections.Generic;

public class Persistent : PlayerPrefsWrapper
{
    /// <summary>
    /// Holds one AirplaneData per type added in Awake. GetAirplaneData throws KeyNotFoundException
    /// for any other type.
    /// </summary>
    Dictionary<AirplaneData.PlaneType, AirplaneData> airplaneDatas = new Dictionary<AirplaneData.PlaneType, AirplaneData>();

    public int GameStartCount
    {
        get
        {
            if (HasKey("GameStarts"))
            {
                return GetInt("GameStarts");
            }
            else
            {
                return 0;
            }
        }
        set
        {
            SetInt("GameStarts", value);
        }
    }

    /// <summary>
    /// Kept only in memory and never written by Save.
    /// </summary>
    public float LastLevelTreePercentage
    {
        get;
        set;
    }

    public void Awake()
    {
        Dependencies.Set(this);

        var plane = AirplaneData.GetBaseStats(AirplaneData.PlaneType.Plane);
        airplaneDatas.Add(plane.Type, plane);

        var bigPlane = AirplaneData.GetBaseStats(AirplaneData.PlaneType.BigPlane);
        airplaneDatas.Add(bigPlane.Type, bigPlane);

        var fastPlane = AirplaneData.GetBaseStats(AirplaneData.PlaneType.FastPlane);
        airplaneDatas.Add(fastPlane.Type, fastPlane);

        // Must run before the HasKey checks below, which read the freshly loaded dictionary.
        Load();



        // Defaults "dof" to 1 when absent. The value is only in memory until the next Save.
        if (!HasKey("dof"))
        {
            SetInt("dof", 1);
        }

        foreach (var planeData in airplaneDatas.Values)
        {
            if (HasKey(planeData.Type.ToString()))
            {
                // The key is the enum name, for example "BigPlane", which matches how Save writes
                // it.
                planeData.FromString(GetString(planeData.Type.ToString()));
            }
        }

        // Load Settings
        if (HasKey("sfx") && HasKey("music"))
        {
            AudioSettings.SfxEnabled = (GetInt("sfx") > 0);
            AudioSettings.MusicEnabled = (GetInt("music") > 0);
        }
    }

    public void Save()
    {
        foreach (var planeData in airplaneDatas.Values)
        {
            SetString(planeData.Type.ToString(), planeData.ToString());
        }

        // Save Settings
        SetInt("sfx", (AudioSettings.SfxEnabled ? 1 : 0));
        SetInt("music", (AudioSettings.MusicEnabled ? 1 : 0));

        base.Save();
    }

    public string TransformToString(Transform t)
    {
        // Joins position and the rotation quaternion's x, y, z, w with '|' and leaves a trailing
        // '|'.
        string str = t.position.x + "|" + t.position.y + "|" + t.position.z + "|" +
                     t.rotation.x + "|" + t.rotation.y + "|" + t.rotation.z + "|" + t.rotation.w + "|";
        return str;
    }

    public List<string> GetAchievements()
    {
        if (!HasKey("achi"))
        {
            return new List<string>();
        }
        // SetAchievements ends with '&', so Split adds an empty last entry. For example, "a&b&"
        // gives "a", "b" and "".
        var split = GetString("achi").Split('&');
        var list = new List<string>();
        list.AddRange(split);
        return list;
    }
    public void SetAchievements(List<string> data)
    {
        string str = string.Empty;
        foreach (var s in data)
        {
            str += s + "&";
        }
        Debug.Log("set: " + str);
        SetString("achi", str);
    }


    public bool IsRecord(string levelId, int fireArea, float treePercentage)
    {
        float treeCount = GetLevelTreeCount(levelId, fireArea);
        // With nothing stored (-1), any result is a record. Otherwise the result must be strictly
        // greater, so a tie is not a record.
        return (treeCount < 0 || treePercentage > treeCount);
    }

    public float GetLevelTreeCount(string levelId, int fireArea)
    {
        // The scene name and fire area are joined with no separator. For example, "Level_River"
        // with fire area 2 gives "l_Level_River2".
        if (HasKey("l_" + levelId + fireArea))
        {
            return GetFloat("l_" + levelId + fireArea);
        }
        return -1;
    }

    public void SetLevelTreeCount(string levelId, int fireArea, float treePercentage)
    {
        SetFloat("l_" + levelId + fireArea, treePercentage);
    }

    public void clearSavedGame()
    {
        PlayerPrefs.DeleteAll();
        Save();
    }

    public int NumLevelsCompleted
    {
        get
        {
            int count = 0;
            var levels = Dependencies.Get<LevelConfig>().Levels;
            foreach (var level in levels)
            {
                float alivePercentage = GetLevelTreeCount(level.SceneName, level.FireArea);
                // Only positive stored values count, so missing (-1) and zero results are
                // excluded.
                if (alivePercentage > 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int NumLevelsCompletedWithMedal(LevelData.Medal medalReq)
    {
        int count = 0;
        var levels = Dependencies.Get<LevelConfig>().Levels;
        foreach (var level in levels)
        {
            float alivePercentage = GetLevelTreeCount(level.SceneName, level.FireArea);
            if (alivePercentage > 0)
            {
                var medal = level.GetMedal(alivePercentage);
                // A requirement of None counts every completed level.
                if (medal >= medalReq)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public int GetPointsEarned()
    {
        int p = 0;
        var levels = Dependencies.Get<LevelConfig>().Levels;
        foreach (var level in levels)
        {
            float alivePercentage = GetLevelTreeCount(level.SceneName, level.FireArea);
            if (alivePercentage > 0)
            {
                var medal = level.GetMedal(alivePercentage);
                // Bronze gives 1 point, Silver 2 and Gold 3 per level. One gold and two bronze
                // give 5 points.
                p += (int)medal;
            }
        }
        return p;
    }

    public AirplaneData GetAirplaneData(AirplaneData.PlaneType planeType)
    {
        return airplaneDatas[planeType];
    }

    public void UpdateAirplaneData(AirplaneData planeData)
    {
        airplaneDatas[planeData.Type] = planeData;
        // Every update is written to PlayerPrefs at once.
        Save();
    }

    public void SetPointsSpent(int value)
    {
        SetInt("points_spent", value);
    }

    public int GetPointsSpent()
    {
        if (HasKey("points_spent"))
        {
            return GetInt("points_spent");
        }
        else
        {
            return 0;
        }
    }

    public int GetPointsLeft()
    {
        // Goes negative if more points are recorded as spent than are currently earned.
        return GetPointsEarned() - GetPointsSpent();
    }

    public bool ShowAds()
    {
        if (HasKey("no_ads"))
        {
            // A stored 0 means ads are shown and any other value turns them off. With no key, ads
            // are shown.
            return GetInt("no_ads") == 0;
        }
        else
        {
            return true;
        }
    }
}
