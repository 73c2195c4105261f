using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Achievements;
using fenladex.game;
using fenladex.input;
using fenladex.math;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the features rest on.</summary>
public class RuleTests : System.IDisposable
{
    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Samples whole-unit ground points from (x1, z1) to (x2, z2), both ends included, and counts
    /// tile vertex colours that are visible (alpha above zero) and not pure green (0, 255, 0). For
    /// example, Damaged(5, 6, 2, 4) samples x 5 and 6 with z 2, 3 and 4, six points.
    /// </summary>
    static int Damaged(float x1, float x2, float z1, float z2)
    {
        int n = 0;
        for (float x = x1; x <= x2; x++)
        {
            for (float z = z1; z <= z2; z++)
            {
                n += Play.TileColors(x, z).Count(c => c.a > 0 && !(c.r == 0 && c.g == 255 && c.b == 0));
            }
        }
        return n;
    }

    [Fact]
    public void WindPushesFireDownwindOnly()
    {
        Play.NewGame();
        Play.Level(11);
        Engine.Run(12);
        // After 12 seconds the strip at x 5..6 must show more than 1.5 times the damage of the
        // strip at x 0..1 over the same z range, so the fire must have spread toward +x.
        Assert.True(Damaged(5, 6, 2, 4) > 1.5f * Damaged(0, 1, 2, 4));

        Play.Level(18);
        Engine.Run(12);
        // Level 18 is the mirror case: damage must be greater toward −x.
        Assert.True(Damaged(-5, -4, 3, 5) > 1.5f * Damaged(0, 1, 3, 5));
    }

    [Fact]
    public void WaterPutsOutBurningTreesAndWetsTheOthers()
    {
        Play.NewGame();
        Play.Level(0);
        Assert.True(Play.Burning(-3, -1));
        // The circle of radius 2.5 covers the fire at (−3, −1) and the tile at (−3, 1), two units
        // away, but not the tile at (−3, 4), five units away.
        Play.Get<FireSimulation>().WaterBombByCircle(new Vector2(-3, -1), 2.5f);
        Engine.Run(1);
        Assert.False(Play.Burning(-3, -1));
        // Blue in the colours marks a wetted tree, so only the tile inside the radius may hold it.
        Assert.Contains(Play.TileColors(-3, 1), c => c.b > 0);
        Assert.DoesNotContain(Play.TileColors(-3, 4), c => c.b > 0);
    }

    /// <summary>
    /// Levels[1] is edited before Play.Level loads it, so the game starts with no aircraft and the
    /// given completion threshold. Before start, the fire area with GroupId 0 moves six units
    /// toward −x, and the building can be placed at (−9.5, 0, −1). Single throws unless exactly one
    /// area has group 0.
    /// </summary>
    static string FailCause(bool buildingOnFire, float completion)
    {
        Play.NewGame();
        var level = Play.Get<LevelConfig>().Levels[1];
        level.Aircraft = new AirplaneData.PlaneType[0];
        level.Completion = completion;
        Play.Level(1, () =>
        {
            var west = new Vector3(-6, 0, 0);
            Play.FindAll("FireArea").Single(a => a.GetComponent<Area>().GroupId == 0).transform.position += west;
            if (buildingOnFire) Play.Find("Building").transform.position = new Vector3(-9.5f, 0, -1);
        });
        Engine.Run(2.5f);
        return Play.Text("FailCauseText");
    }

    [Fact]
    public void WhenSeveralFailCausesHoldTheLastCheckedWins()
    {
        Assert.Equal("All aircraft were lost.", FailCause(false, 0.3f));
        // Adding the burning building changes the text, so that cause is checked after the
        // aircraft cause.
        Assert.Equal("A building caught fire.", FailCause(true, 0.3f));
        // A 0.99 threshold adds the forest cause, which overrides both others.
        Assert.Equal("Less than 99 % of the forest is left.", FailCause(true, 0.99f));
    }

    [Fact]
    public void RecordsMedalsAndPoints()
    {
        Play.NewGame();
        var pers = Play.Get<Persistent>();
        // A level with no stored value counts any share as a record.
        Assert.True(pers.IsRecord("Level_Nowhere", 1, 0.1f));
        pers.SetLevelTreeCount("Level_Nowhere", 1, 0.5f);
        // Only a strictly higher share is a record: 0.5 against a stored 0.5 is not.
        Assert.False(pers.IsRecord("Level_Nowhere", 1, 0.5f));
        Assert.False(pers.IsRecord("Level_Nowhere", 1, 0.4f));
        Assert.True(pers.IsRecord("Level_Nowhere", 1, 0.51f));

        var tutorial = Play.Get<LevelConfig>().Levels[0];
        // The tutorial thresholds: gold from 0.8, silver below that, bronze from 0.5, none below
        // 0.5.
        Assert.Equal(LevelData.Medal.Gold, tutorial.GetMedal(0.8f));
        Assert.Equal(LevelData.Medal.Silver, tutorial.GetMedal(0.79f));
        Assert.Equal(LevelData.Medal.Bronze, tutorial.GetMedal(0.5f));
        Assert.Equal(LevelData.Medal.None, tutorial.GetMedal(0.49f));

        Play.Record(0, 0.9f);
        Play.Record(1, 0.55f);
        Play.Record(2, 0.1f);
        Assert.Equal(4, pers.GetPointsEarned());
        pers.SetPointsSpent(3);
        // Points left are earned minus spent: 4 − 3 = 1.
        Assert.Equal(1, pers.GetPointsLeft());
    }

    [Fact]
    public void AdsComeAfterFourLevelsTheIntervalAndEverySecondLoad()
    {
        Play.NewGame();
        for (int i = 0; i < 3; i++) Play.Record(i, 0.9f);
        // Waits a little over five seconds of real time so the log reports the time condition as
        // true, while only three completed levels give no ad.
        Thread.Sleep(5200);
        var log = Play.Output(() => Play.Level(0));
        Assert.Contains("Ads: LevelsCompl:False, time:True, levelsPassed: True", log);
        Assert.DoesNotContain("an ad was shown", log);

        Play.Record(3, 0.9f);
        // After a fourth record, the first load shows an ad. The next load reports both time and
        // level conditions false, and the load after that reports levels passed true again.
        Assert.Contains("an ad was shown", Play.Output(() => Play.Level(0)));
        Assert.Contains("time:False, levelsPassed: False", Play.Output(() => Play.Level(0)));
        Assert.Contains("time:False, levelsPassed: True", Play.Output(() => Play.Level(0)));

        Play.Get<Persistent>().SetInt("no_ads", 1);
        // With no_ads set to 1 the ad check is not logged at all.
        Assert.DoesNotContain("Ads:", Play.Output(() => Play.Level(0)));
    }

    [Fact]
    public void TheSaveSurvivesARestart()
    {
        var json = fenladex.Json.Serialize(new Dictionary<string, object> { { "i", 3 }, { "f", 0.25f }, { "l", new List<object> { "a", 1 } } });
        var back = (Dictionary<string, object>)fenladex.Json.Deserialize(json);
        // Numbers come back widened: the integer 3 as a long and the float 0.25 as a double, which
        // is exact because 0.25 is a power of two.
        Assert.Equal(3L, back["i"]);
        Assert.Equal(0.25, back["f"]);
        Assert.Equal(new List<object> { "a", 1L }, back["l"]);

        Play.NewGame();
        var pers = Play.Get<Persistent>();
        pers.SetInt("count", 3);
        pers.SetFloat("share", 0.25f);
        var plane = pers.GetAirplaneData(AirplaneData.PlaneType.FastPlane);
        plane.RadiusOfEffect += plane.RadiusOfEffectIncrement;
        pers.UpdateAirplaneData(plane);
        Play.Restart();
        pers = Play.Get<Persistent>();
        Assert.Equal(3, pers.GetInt("count"));
        Assert.Equal(0.25f, pers.GetFloat("share"));
        // One radius increment gives 1.5 after the restart, while MoveSpeed keeps 3.
        Assert.Equal(1.5f, pers.GetAirplaneData(AirplaneData.PlaneType.FastPlane).RadiusOfEffect);
        Assert.Equal(3f, pers.GetAirplaneData(AirplaneData.PlaneType.FastPlane).MoveSpeed);
    }

    [Fact]
    public void AreaTestsPointsCrossingsAndWalksItsBorder()
    {
        Play.NewGame();
        var go = new GameObject("LShape");
        // An L shape: a 4 × 4 square with its 2 × 2 corner at (2..4, 2..4) cut away; its border
        // length is 4 + 2 + 2 + 2 + 2 + 4 = 16.
        foreach (var p in new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2), new Vector2(2, 2), new Vector2(2, 4), new Vector2(0, 4) })
        {
            var corner = new GameObject("Corner");
            corner.transform.SetParent(go.transform);
            corner.transform.position = new Vector3(p.x, 0, p.y);
        }
        var area = go.AddComponent<Area>();
        Assert.True(area.IsPointInArea(new Vector2(1, 3)));
        Assert.True(area.IsPointInArea(new Vector2(3, 1)));
        Assert.False(area.IsPointInArea(new Vector2(3, 3)));
        Assert.False(area.IsPointInArea(new Vector2(5, 1)));

        // LineVsBorder returns the index of the corner that starts the crossed edge: (3,1)→(5,1)
        // crosses the edge from corner 1 (4,0) to corner 2 (4,2).
        Assert.Equal(1, area.LineVsBorder(new Vector2(3, 1), new Vector2(5, 1)));
        Assert.Equal(2, area.LineVsBorder(new Vector2(3, 1), new Vector2(3, 3)));
        // A segment that stays inside crosses no edge and gives −1.
        Assert.Equal(-1, area.LineVsBorder(new Vector2(1, 1), new Vector2(1, 3)));

        Assert.Equal(16, area.GetBorderLength3D(), 4);
        Assert.Equal(new Vector3(1, 0, 0), area.GetBorderPos3D(1));
        // Negative distances wrap backwards: −1 runs from corner 0 along the last edge from (0,4)
        // toward (0,0).
        Assert.Equal(new Vector3(0, 0, 1), area.GetBorderPos3D(-1));
        // 21 wraps to 21 − 16 = 5: four units along the first edge to (4, 0), then one unit up the
        // next edge.
        Assert.Equal(new Vector3(4, 0, 1), area.GetBorderPos3D(21));
    }

    [Fact]
    public void ATapCountsOnlyOnAReleaseWithoutMoving()
    {
        Play.NewGame();
        Play.Level(0);
        var input = Play.Get<TouchInput>();
        var p = new Vector2(400, 300);
        Engine.SetTouches(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
        Engine.Step();
        Assert.Equal(0, input.Touch.StationaryTapCount);
        Engine.SetTouches(new Touch { position = p, phase = TouchPhase.Ended, tapCount = 1 });
        Engine.Step();
        Assert.Equal(1, input.Touch.StationaryTapCount);
        Engine.Step();
        // One step later no touch is reported.
        Assert.Equal(0, input.TouchCount);

        // Moving between Began and Ended cancels the tap.
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            Engine.SetTouches(new Touch { position = p, phase = phase, tapCount = 1 });
            Engine.Step();
        }
        Assert.Equal(0, input.Touch.StationaryTapCount);

        input.Enable(false);
        Engine.SetTouches(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
        Engine.Step();
        // While input is disabled, a new touch is not counted.
        Assert.Equal(0, input.TouchCount);
    }

    [Fact]
    public void AchievementsCountFromTheSaveAndTheLevels()
    {
        Play.NewGame();
        for (int i = 0; i < 4; i++) Play.Record(i, 0.9f);
        Play.Get<Persistent>().SetAchievements(new List<string> { "CrashAircraft:3" });
        Play.Get<Persistent>().Save();
        Play.Restart();
        var conf = Play.Get<AchievementsManager>().AchievementConf;
        // The crash count is read from the saved entry, while the medal achievement starts at 0
        // even with four gold records.
        Assert.Equal(3, conf.Single(a => a.Id == AchievementData.ID.CrashAircraft).TimesAchieved);
        Assert.Equal(0, conf.Single(a => a.Id == AchievementData.ID.LevelsBronze).TimesAchieved);

        // SpawnTogether runs before the game starts, so the two aircraft spawn one unit apart,
        // collide and leave one plane.
        Play.Level(4, Play.SpawnTogether);
        Engine.Run(1);
        Assert.Single(Play.Aircraft());
        Play.PutOutFire(new Vector2(-3, -1));
        Assert.Equal(4, conf.Single(a => a.Id == AchievementData.ID.CrashAircraft).TimesAchieved);
        Assert.Equal(1, conf.Single(a => a.Id == AchievementData.ID.CompleteLevelAfterCrashing).TimesAchieved);
        Assert.Equal(1, conf.Single(a => a.Id == AchievementData.ID.LevelsBronze).TimesAchieved);
        Assert.Equal(0.5f, conf.Single(a => a.Id == AchievementData.ID.LevelsSilver).ProgressPercent);

        var saved = Play.Get<Persistent>().GetAchievements();
        Assert.Equal(conf.Count + 1, saved.Count);
        // The save holds one entry per achievement plus a trailing empty one.
        Assert.Equal("", saved.Last());
    }

    [Fact]
    public void AircraftStayInsideTheirArea()
    {
        Play.NewGame();
        Play.Level(0);
        var plane = Play.Aircraft().Single().transform;
        float maxZ = float.MinValue;
        for (int i = 0; i < 26 * 60; i++)
        {
            Engine.Step();
            maxZ = Mathf.Max(maxZ, plane.position.z);
        }
        // After 1560 steps the plane's furthest z must lie between 27 and 28.1 and it must end
        // heading toward −z, turned back at its area's edge.
        Assert.True(maxZ > 27 && maxZ < 28.1f);
        Assert.True(plane.forward.z < 0);
    }
}
