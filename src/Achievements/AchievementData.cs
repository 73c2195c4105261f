namespace Achievements
{
    /// <summary>
    /// One achievement: TextKey is the stem of its Localization keys (_title, _descr), and
    /// ProgressPercent runs from 0 to 1.
    /// </summary>
    public class AchievementData
    {
        public enum ID
        {
            FirstSteps,
            LevelsBronze,
            LevelsSilver,
            LevelsGold,
            AllLevels,
            AllLevelsGold,
            CrashAircraft,
            CompleteLevelAfterCrashing
        }

        public ID Id;
        public string TextKey;
        public bool Repeatable;
        public int TimesAchieved;
        public float ProgressPercent;
    }
}
