/*
 * Keeps a fixed list of achievements, fills their counts from saved "Id:TimesAchieved" text, and
 * writes the whole list back through Persistent whenever a crash or a finished level changes it.
 * Awake builds the list and registers the manager with Dependencies. Start loads the saved counts
 * and works out every ProgressPercent. OnLevelStart has to run before Update can count anything,
 * because it supplies the Game and the starting plane count. Update then turns drops in that count
 * into CrashAircraft counts, and OnLevelComplete marks the one-time achievements. Level-based
 * progress comes from Persistent's completion counts and LevelConfig's level total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenladex.game;

namespace Achievements
{
    /// <summary>
    /// Defines the achievements, keeps their progress and saves every change at once as
    /// "Id:TimesAchieved" entries through Persistent.
    /// </summary>
    public class AchievementsManager : MonoBehaviour
    {
        /// <summary>
        /// Medal goals for the three level achievements. AllLevels and AllLevelsGold use
        /// LevelConfig.NumLevels instead.
        /// </summary>
        const int LevelsBronzeGoal = 5;
        const int LevelsSilverGoal = 10;
        const int LevelsGoldGoal = 15;

        /// <summary>
        /// Holds one entry per AchievementData.ID, in Add order. Get returns the first entry with a
        /// given Id, or null if there is none.
        /// </summary>
        public List<AchievementData> AchievementConf;

        Game game;
        int planesCount;
        int planesLost;
        /// <summary>
        /// Set by any aircraft loss during the level and cleared by OnLevelStart.
        /// </summary>
        bool crashedThisLevel;

        void Awake()
        {
            Dependencies.Set(this);
            AchievementConf = new List<AchievementData>();
            Add(AchievementData.ID.FirstSteps, "achi_first_steps", false);
            Add(AchievementData.ID.LevelsBronze, "achi_levels_bronze", false);
            Add(AchievementData.ID.LevelsSilver, "achi_levels_silver", false);
            Add(AchievementData.ID.LevelsGold, "achi_levels_gold", false);
            Add(AchievementData.ID.AllLevels, "achi_all_levels", false);
            Add(AchievementData.ID.AllLevelsGold, "achi_all_levels_gold", false);
            Add(AchievementData.ID.CrashAircraft, "achi_crash_aircraft", true);
            Add(AchievementData.ID.CompleteLevelAfterCrashing, "achi_complete_after_crash", false);
        }

        void Add(AchievementData.ID id, string textKey, bool repeatable)
        {
            var data = new AchievementData();
            data.Id = id;
            data.TextKey = textKey;
            data.Repeatable = repeatable;
            AchievementConf.Add(data);
        }

        AchievementData Get(AchievementData.ID id)
        {
            return AchievementConf.Find(a => a.Id == id);
        }

        /// <summary>
        /// Loads in Start, once every service on this object has registered in Awake.
        /// </summary>
        void Start()
        {
            foreach (var entry in Dependencies.Get<Persistent>().GetAchievements())
            {
                // SetAchievements ends every entry with '&', so the last one is empty.
                var parts = entry.Split(':');
                // Entries with the wrong shape or an unknown Id are skipped. A count that is not
                // an integer makes int.Parse throw.
                AchievementData.ID id;
                if (parts.Length == 2 && Enum.TryParse(parts[0], out id))
                {
                    Get(id).TimesAchieved = int.Parse(parts[1]);
                }
            }
            // Progress is worked out right after loading, so medal goals already met get
            // TimesAchieved 1 before anything is saved.
            UpdateProgress();
        }

        public void OnLevelStart()
        {
            game = Dependencies.Get<Game>();
            planesCount = game.PlanesCount();
            planesLost = 0;
            crashedThisLevel = false;
        }

        /// <summary>
        /// Counts a crash for every two aircraft lost while the level is played, with the first of
        /// the two, as its partner goes in the same frame or the next; Game disables itself once
        /// the level is over.
        /// </summary>
        void Update()
        {
            if (game == null || !game.enabled)
            {
                return;
            }
            int count = game.PlanesCount();
            if (count < planesCount)
            {
                crashedThisLevel = true;
                // counted is the crash total before this drop (half the losses so far, rounded
                // up), and the new total minus it is added. Losing one plane adds 1, its partner
                // next frame adds 0, a third adds 1, and two lost at once add 1.
                int counted = (planesLost + 1) / 2;
                planesLost += planesCount - count;
                Get(AchievementData.ID.CrashAircraft).TimesAchieved += (planesLost + 1) / 2 - counted;
                UpdateProgress();
                Save();
            }
            // Storing the count every frame also absorbs rises without counting them.
            planesCount = count;
        }

        public void OnLevelComplete(LevelResult result)
        {
            // Set on every completion. The one-time achievements are flags held at 1.
            Get(AchievementData.ID.FirstSteps).TimesAchieved = 1;
            if (crashedThisLevel)
            {
                Get(AchievementData.ID.CompleteLevelAfterCrashing).TimesAchieved = 1;
            }
            UpdateProgress();
            Save();
        }

        void UpdateProgress()
        {
            var pers = Dependencies.Get<Persistent>();
            int numLevels = Dependencies.Get<LevelConfig>().NumLevels;
            SetProgress(AchievementData.ID.LevelsBronze, pers.NumLevelsCompletedWithMedal(LevelData.Medal.Bronze), LevelsBronzeGoal);
            SetProgress(AchievementData.ID.LevelsSilver, pers.NumLevelsCompletedWithMedal(LevelData.Medal.Silver), LevelsSilverGoal);
            SetProgress(AchievementData.ID.LevelsGold, pers.NumLevelsCompletedWithMedal(LevelData.Medal.Gold), LevelsGoldGoal);
            SetProgress(AchievementData.ID.AllLevels, pers.NumLevelsCompleted, numLevels);
            SetProgress(AchievementData.ID.AllLevelsGold, pers.NumLevelsCompletedWithMedal(LevelData.Medal.Gold), numLevels);
            foreach (var id in new[] { AchievementData.ID.FirstSteps, AchievementData.ID.CrashAircraft, AchievementData.ID.CompleteLevelAfterCrashing })
            {
                // These three have no partial progress: 1 once achieved at least once, otherwise
                // 0.
                Get(id).ProgressPercent = Get(id).TimesAchieved > 0 ? 1 : 0;
            }
        }

        void SetProgress(AchievementData.ID id, int count, int goal)
        {
            var data = Get(id);
            // Progress is count divided by goal, clamped to 0..1: 3 bronze levels against 5 gives
            // 0.6, and 7 gives 1. Reaching the goal sets TimesAchieved to 1, and nothing here sets
            // it back.
            data.ProgressPercent = Mathf.Clamp01(count / (float)goal);
            if (count >= goal)
            {
                data.TimesAchieved = 1;
            }
        }

        void Save()
        {
            var entries = new List<string>();
            foreach (var data in AchievementConf)
            {
                // Entries are written in AchievementConf order, e.g. "CrashAircraft:3", the format
                // Start parses.
                entries.Add(data.Id + ":" + data.TimesAchieved);
            }
            var pers = Dependencies.Get<Persistent>();
            pers.SetAchievements(entries);
            pers.Save();
        }
    }
}
