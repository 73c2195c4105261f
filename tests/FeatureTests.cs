/*
 * End-to-end tests that start the game's scenes through the Play, Engine and Commands helpers and
 * check menus, levels, aircraft, fire, upgrades, achievements, options, the store and platform
 * buttons by what appears on screen and in saved state. Each test begins with Play.NewGame, drives
 * the game with clicks, taps, drags and timed runs, and reads results back by object name or text.
 * Several steps rely on state that outlives a scene: Persistent data survives Play.Restart,
 * Time.timeScale is static, and the store inventory is shared, so the test that grants an item
 * takes it back. Dispose fails a test whenever Engine.Exceptions is not empty.
 */
using System.Linq;
using Achievements;
using fenladex.environment;
using fenladex.game;
using fenladex.input;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>One test for each thing the game offers, started from the example's scenes.</summary>
public class FeatureTests : System.IDisposable
{
    /// <summary>
    /// The text the store screen shows after a failed restore; two tests expect it.
    /// </summary>
    const string RestoreFailed = "There was an unknown error when restoring your purchases";

    public void Dispose()
    {
        // xUnit builds a new instance for each test and disposes it afterwards, so this check
        // fails any test during which Engine.Exceptions gained an entry, even when all its asserts
        // passed.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StartLoadsTheSaveAndShowsTheMenu()
    {
        Play.NewGame();
        Assert.Equal("1.0.1", Play.Text("BuildVersion"));
        Assert.NotNull(Play.Find("PlayBtn"));
        Assert.NotNull(Play.Find("PurchaseBtn"));

        // Saving no_ads as 1 and restarting removes the purchase button, which shows that
        // Persistent data outlives the restart.
        Play.Get<Persistent>().SetInt("no_ads", 1);
        Play.Get<Persistent>().Save();
        Play.Restart();
        Assert.NotNull(Play.Find("PlayBtn"));
        Assert.Null(Play.Find("PurchaseBtn"));
    }

    [Fact]
    public void SubScreensSlideInAndCloseOnBack()
    {
        Play.NewGame();
        var play = (RectTransform)Play.Find("PlayBtn").transform;
        float x = play.anchoredPosition.x;
        Play.Click("AchievementsBtn");
        Engine.Run(1.5f);
        // The play button slides left by exactly 800, the width the stub's Screen reports, and
        // returns to x after Back.
        Assert.Equal(x - 800, play.anchoredPosition.x);
        Assert.Equal(8, Play.FindAll("AchievementEntry").Count);

        Play.Click("BackBtn");
        Engine.Run(1.5f);
        Assert.Null(Play.Find("Achievements"));
        Assert.Equal(x, play.anchoredPosition.x);
    }

    [Fact]
    public void FirstRunGoesStraightIntoLevelZero()
    {
        Play.NewGame();
        Play.Click("PlayBtn");
        Engine.Run(1);
        // With no recorded results, pressing Play skips the level grid and opens level 0 directly;
        // the grid test below records two levels first.
        Assert.Equal(0, Play.Get<LevelConfig>().CurrentLevel.LevelIndex);
        Assert.NotNull(Play.Find("Game"));
    }

    [Fact]
    public void LevelGridShowsResultsAndUnlocksTheNextLevelOnly()
    {
        Play.NewGame();
        // Results of 85 % on level 0 and 45 % on level 1, so level 2 is the first unplayed one.
        Play.Record(0, 0.85f);
        Play.Record(1, 0.45f);
        Play.Click("PlayBtn");
        Engine.Run(1);

        var buttons = Play.FindAll("LevelButton");
        Assert.Equal(Play.Get<LevelConfig>().NumLevels, buttons.Count);
        // 85 % earns G in MedalText; Commands.Show lists the first button as its label 1 followed
        // by the same texts.
        Assert.Equal("85 %", Play.Text(buttons[0], "PercentText"));
        Assert.Equal("G", Play.Text(buttons[0], "MedalText"));
        Assert.Contains("[LevelButton] 1 85 % G", Commands.Show());
        // Level 1's 45 % earns no medal, so that button's Medal child must be inactive.
        Assert.Null(buttons[1].transform.FindChild("Medal").gameObject.activeSelf ? buttons[1] : null);
        // Level 2 follows the last recorded level and is open; level 3 stays locked.
        Assert.True(buttons[2].GetComponent<Button>().interactable);
        Assert.False(buttons[3].GetComponent<Button>().interactable);

        // Click with 3 picks the button that opens level index 2, as the next assert checks.
        Play.Click("LevelButton", 3);
        Engine.Run(1);
        Assert.Equal(2, Play.Get<LevelConfig>().CurrentLevel.LevelIndex);
    }

    [Fact]
    public void LoadingALevelHidesTheOldSceneThenSetsTheCurrentLevel()
    {
        Play.NewGame();
        var menuCamera = Camera.main;
        Play.Get<LevelConfig>().LoadLevel(3);
        // After one step the old camera is off, the menu canvas is gone and the loading screen
        // shows; the current level is set only after more running.
        Engine.Step();
        Assert.False(menuCamera.enabled);
        Assert.Null(Play.Find("Canvas"));
        Assert.NotNull(Play.Find("LoadingScreen"));

        Engine.Run(1);
        Assert.Equal(3, Play.Get<LevelConfig>().CurrentLevel.LevelIndex);
        Assert.Null(Play.Find("LoadingScreen"));
        // Level 3's wind has y 0.5 and z -0.5.
        Assert.Equal(new Vector3(0, 0.5f, -0.5f), Play.Get<Wind>().WindVelocity);

        // A scene with fewer spawn points than the level's aircraft still starts, with a message.
        Assert.True(Play.Level(4, () => Play.Find("AircraftSpawn3").tag = "Untagged").GenerationDone);
        Assert.Equal(2, Play.Aircraft().Length);
        Assert.Equal("ERROR, aircraft list lenghts does not match!!", Play.Text("Message"));
    }

    [Fact]
    public void FireStartsInTheLevelsGroupAndSpreads()
    {
        Play.NewGame();
        var fire = Play.Level(0);
        Assert.True(fire.GenerationDone);
        // Level 0 holds more than 3000 trees, and its fire starts at tile (-3, -1), not at (3, 3).
        Assert.True(fire.Result.TotalTrees > 3000);
        Assert.True(Play.Burning(-3, -1));
        Assert.False(Play.Burning(3, 3));
        // The tile at (5, -5) keeps every vertex below a height of 0.2.
        Assert.True(Play.Get<FireSimulation>().GetTileAtPos(new Vector2(5, -5)).GetComponent<MeshFilter>().mesh.vertices.Max(v => v.y) < 0.2f);
        foreach (var tile in fire.GetComponentsInChildren<TreeTile>())
        {
            var mesh = tile.GetComponent<MeshFilter>().mesh;
            var vertices = mesh.vertices;
            // The first TreeLocalPositions.Count copies of SingleTree's triangles must index only
            // vertices placed away from the origin; indices past that range are not checked.
            Assert.DoesNotContain(mesh.triangles.Take(tile.TreeLocalPositions.Count * tile.SingleTree.triangles.Length), i => vertices[i] == Vector3.zero);
        }

        int damaged = fire.Result.OnfireTrees + fire.Result.DestroyedTrees;
        // After 20 units of running more trees are burning or destroyed than before, and the fire
        // emitter has emitted particles.
        Engine.Run(20);
        Assert.True(fire.Result.OnfireTrees + fire.Result.DestroyedTrees > damaged);
        Assert.True(fire.GetComponent<FireFXEmitter>().FireFX.particleCount > 0);
    }

    [Fact]
    public void DraggingFromAnAircraftBendsItsFlight()
    {
        Play.NewGame();
        Play.Level(0);
        var plane = Play.Aircraft().Single();
        var start = plane.transform.position;
        // Drags from the plane's own x and z to a point 6 further along x and 4 along z; the drawn
        // path must have vertices at once.
        Commands.Drag(start.x, start.z, start.x + 6, start.z + 4);
        Assert.True(plane.GetComponent<UserPath>().LineRenderer.GetComponent<MeshFilter>().mesh.vertices.Length > 0);

        Engine.Run(1);
        // The turn shows as a z rotation of the graphics container away from identity.
        Assert.NotEqual(Quaternion.identity.z, plane.GetComponent<UserPath>().GfxContainer.localRotation.z);
        Engine.Run(2);
        Assert.True(plane.transform.position.x > start.x + 3);
        // The plane has moved more than 3 along x and stays at height 0 to one decimal place.
        Assert.Equal(0, plane.transform.position.y, 1);
    }

    [Fact]
    public void TappingAnAircraftDropsWaterAndTheLakeRefillsIt()
    {
        Play.NewGame();
        Play.Level(0);
        var plane = Play.Aircraft().Single();
        var bomber = plane.GetComponent<WaterBomber>();
        // A tap on the plane starts a drop with its sound; a second tap stops it, and the sound is
        // over within 0.6 of running.
        Commands.Tap(plane.transform.position.x, plane.transform.position.z);
        Assert.True(bomber.IsDropping);
        Assert.True(bomber.DropAudio.isPlaying);
        Engine.Run(0.3f);
        Assert.True(bomber.CurrentWater < bomber.WaterCapacity);
        // WaterFill shows current water over capacity, compared to two decimals.
        Assert.Equal(bomber.CurrentWater / bomber.WaterCapacity, Play.Find("WaterFill").GetComponent<Image>().fillAmount, 2);

        Commands.Tap(plane.transform.position.x, plane.transform.position.z);
        Assert.False(bomber.IsDropping);
        Engine.Run(0.6f);
        Assert.False(bomber.DropAudio.isPlaying);
        float left = bomber.CurrentWater;

        // Sends the plane toward (16, 0) and steps until it is over the lake; the 1800-step cap
        // ends the loop if it never arrives.
        Commands.Drag(plane.transform.position.x, plane.transform.position.z, 16, 0);
        var lake = Play.Get<fenladex.environment.WaterManager>();
        for (int i = 0; i < 1800 && !lake.IsPointInArea(new Vector2(plane.transform.position.x, plane.transform.position.z)); i++) Engine.Step();
        Engine.Run(0.5f);
        // Over the lake the tank refills, the plane slows, its graphics sink below height 1 and
        // the refill sound plays.
        Assert.True(bomber.CurrentWater > left);
        Assert.True(plane.GetComponent<UserPath>().MoveSpeedMultiplier < 1);
        Assert.True(bomber.GfxContainer.localPosition.y < 1);
        Assert.True(Play.Get<AudioPlayer>().Sounds[(int)AudioPlayer.ID.RefillWater].isPlaying);
    }

    [Fact]
    public void PuttingOutTheFireWinsAndSavesARecord()
    {
        Play.NewGame();
        Play.Level(0);
        // Putting out the fire at its starting tile wins level 0 with gold and a new record above
        // 90 % saved, with no retry button.
        Play.PutOutFire(new Vector2(-3, -1));
        Assert.Equal("Level complete", Play.Text("TitleText"));
        Assert.Equal("Gold medal", Play.Text("MedalAchieved"));
        Assert.Equal("New record!", Play.Text("Record"));
        Assert.Equal("80 %", Play.Text("GoldReq"));
        Assert.StartsWith("9", Play.Text("PercentageSaved"));
        Assert.Null(Play.Find("RetryButton"));
        Assert.True(Play.Get<Persistent>().GetLevelTreeCount("Level_Tutorial", 0) > 0.9f);

        Play.Click("NextButton");
        Engine.Run(1);
        Assert.Equal(1, Play.Get<LevelConfig>().CurrentLevel.LevelIndex);
    }

    [Fact]
    public void TooFewTreesLosesWithItsCauseAndRetry()
    {
        Play.NewGame();
        // Raising the completion goal to 0.99 makes level 0 fail, and the cause text shows that
        // goal as 99 %.
        Play.Get<LevelConfig>().Levels[0].Completion = 0.99f;
        Play.Level(0);
        Engine.Run(2.5f);
        Assert.Equal("Level failed", Play.Text("TitleText"));
        Assert.Equal("Less than 99 % of the forest is left.", Play.Text("FailCauseText"));
        Assert.Null(Play.Find("NextButton"));

        // Retry reloads the game scene and leaves no result screen.
        Play.Click("RetryButton");
        Engine.Run(1);
        Assert.NotNull(Play.Find("Game"));
        Assert.Null(Play.Find("LevelResult"));
    }

    [Fact]
    public void EscapeOpensThePauseMenu()
    {
        Play.NewGame();
        Play.Level(0);
        // Escape pauses by setting timeScale to 0 and swaps the HUD for the pause menu; Resume
        // sets it back to 1.
        Commands.Run("key escape");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Play.Find("GameMenu"));
        Assert.Null(Play.Find("GameHUD"));

        Play.Click("Options");
        Assert.NotNull(Play.Find("DOFToggleButton"));
        Play.Click("ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("GameMenu"));
        Assert.NotNull(Play.Find("GameHUD"));

        Play.Click("ShowGameMenu");
        // Restarting from the pause menu must leave timeScale at 1 in the new scene.
        Play.Click("RestartLevel");
        Engine.Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Play.Find("GameHUD"));

        Play.Click("ShowGameMenu");
        // The upgrades menu opens straight from the pause menu, and the main menu's PlayBtn is
        // absent there.
        Play.Click("LoadUpgradesMenu");
        Engine.Run(1);
        Assert.NotNull(Play.Find("AircraftUpgrades"));
        Assert.Null(Play.Find("PlayBtn"));
    }

    [Fact]
    public void TheHudFollowsTheLevel()
    {
        Play.NewGame();
        var fire = Play.Level(0);
        Engine.Run(1);
        // OnfireTrees shows the count formatted with N0, and AliveTrees ends with a percentage in
        // brackets.
        Assert.Equal(fire.Result.OnfireTrees.ToString("N0"), Play.Text("OnfireTrees"));
        Assert.EndsWith("%)", Play.Text("AliveTrees"));
        // Level 0 runs the tutorial: no wind indicator or loadout panel, one fire arrow, and a
        // bubble about dragging.
        Assert.Null(Play.Find("WindIndicator"));
        Assert.Single(Play.FindAll("FireArrow"));
        Assert.Null(Play.Find("LoadoutPanel"));
        Assert.StartsWith("Drag from an aircraft", Play.Text("BubbleText"));

        // Tapping (-14, 6) brings up the lookout tower bubble.
        Commands.Tap(-14, 6);
        Engine.Run(1.5f);
        Assert.Contains(Play.FindAll("BubbleText"), b => b.GetComponent<Text>().text.StartsWith("The lookout tower"));

        var cart = Play.Find("TrainCart1").transform;
        var before = cart.position;
        Engine.Run(1);
        // TrainCart1 must move more than 2 units within one unit of running.
        Assert.True(Vector3.Distance(before, cart.position) > 2);

        var cam = Camera.main.transform.position;
        // Dragging toward positive x moves the camera toward negative x.
        Commands.Drag(-20, 20, -10, 20);
        Assert.True(Camera.main.transform.position.x < cam.x);

        Play.Level(1);
        // Level 1 has no tutorial object.
        Assert.Null(Play.Find("Tutorial"));
    }

    [Fact]
    public void CollidingAircraftTurnIntoWrecksAndTheLevelIsLost()
    {
        Play.NewGame();
        // SpawnTogether places both aircraft so they collide within 0.5: both become wrecks, the
        // explosion plays and the level fails soon after.
        Play.Level(1, Play.SpawnTogether);
        Engine.Run(0.5f);
        Assert.Empty(Play.Aircraft());
        Assert.Equal(2, Play.FindAll("Wreck").Count);
        Assert.True(Play.Get<AudioPlayer>().Sounds[(int)AudioPlayer.ID.Explosion].isPlaying);
        Engine.Run(2.5f);
        Assert.Equal("All aircraft were lost.", Play.Text("FailCauseText"));
    }

    [Fact]
    public void UpgradesCostDoublingPointsAndReachTheNextLevel()
    {
        Play.NewGame();
        Play.Record(0, 0.9f);
        Play.Click("AircraftBtn");
        Engine.Run(1);
        // 90 % on level 0 gives 3 points; the first water capacity step costs 2, leaving 1, and
        // the next costs 4, which 1 cannot pay, so no Yes button appears.
        Assert.Equal("Upgrade points: 3", Play.Text("PointsText"));

        Play.Click("WaterCapacityBtn");
        Assert.Equal("Upgrade water capacity for 2 points?", Play.Text("QuestionText"));
        float before = Play.Find("WaterCapacityImg2").GetComponent<Image>().fillAmount;
        Play.Click("YesBtn");
        Engine.Run(0.1f);
        Assert.Equal("Upgrade points: 1", Play.Text("PointsText"));
        // Confirming grows only WaterCapacityImg2; WaterCapacityImg keeps its old fill.
        Assert.True(Play.Find("WaterCapacityImg2").GetComponent<Image>().fillAmount > before);
        Assert.Equal(before, Play.Find("WaterCapacityImg").GetComponent<Image>().fillAmount);

        Play.Click("WaterCapacityBtn");
        Assert.Equal("This upgrade costs 4 points. You have 1.", Play.Text("QuestionText"));
        Assert.Null(Play.Find("YesBtn"));
        Play.Click("CloseBtn");

        Play.Level(0);
        var bomber = Play.Aircraft().Single().GetComponent<WaterBomber>();
        // After one upgrade the plane's tank holds 1.25 and starts full.
        Assert.Equal(1.25f, bomber.WaterCapacity);
        Assert.Equal(1.25f, bomber.CurrentWater);
    }

    [Fact]
    public void AchievementsAreKeptAndListed()
    {
        Play.NewGame();
        Play.Level(1);
        var big = Play.Aircraft().Single(a => a.name == "BigPlane").transform.position;
        var plane = Play.Aircraft().Single(a => a.name == "Plane").transform.position;
        // Aims Plane just past BigPlane so they collide, which the Mid-air collision entry later
        // counts once.
        Commands.Drag(plane.x, plane.z, big.x, big.z + 3);
        Engine.Run(3);
        Play.Level(0);
        Play.PutOutFire(new Vector2(-3, -1));

        // Achievements are read after a restart, so they must have been saved.
        Play.Restart();
        Play.Click("AchievementsBtn");
        Engine.Run(1.5f);
        var entries = Play.FindAll("AchievementEntry").ToDictionary(e => Play.Text(e, "Title"), e => Play.Text(e, "Progress"));
        Assert.Equal("DONE", entries["First steps"]);
        Assert.Equal("1x", entries["Mid-air collision"]);
        Assert.Equal("0%", entries["Against the odds"]);
        Assert.Equal("20%", entries["Bronze collector"]);
    }

    [Fact]
    public void OptionsToggleBloomResetUpgradesAndSound()
    {
        Play.NewGame();
        var pers = Play.Get<Persistent>();
        // Raises Plane's MoveSpeed by one increment and marks 2 points spent, so the reset below
        // has something to undo; the base speed asserted after it is 2.
        var upgraded = AirplaneData.GetBaseStats(AirplaneData.PlaneType.Plane);
        upgraded.MoveSpeed += upgraded.MoveSpeedIncrement;
        pers.UpdateAirplaneData(upgraded);
        pers.SetPointsSpent(2);

        Play.Click("CreditsBtn");
        // Commands.Show lists buttons with their labels; the DOF toggle starts On.
        Assert.Equal("[DOFToggleButton] On", Commands.Show().Split('\n').First(l => l.StartsWith("[DOF")).Trim());
        Play.Click("DOFToggleButton");
        Assert.Equal("Off", Play.Text("Text"));
        Play.Click("ResetAircraftButton");
        Play.Click("YesBtn");
        Play.Restart();
        Assert.Equal(0, Play.Get<Persistent>().GetPointsSpent());
        Assert.Equal(2f, Play.Get<Persistent>().GetAirplaneData(AirplaneData.PlaneType.Plane).MoveSpeed);

        Play.Click("CreditsBtn");
        // Music and effects turned off stay off after a restart through
        // AudioSettings.MusicEnabled, and a later water drop runs without its sounds.
        Play.Click("MusicBtn");
        Play.Click("SfxBtn");
        Assert.False(Play.Get<AudioPlayer>().Music.isPlaying);
        Play.Restart();
        Assert.False(AudioSettings.MusicEnabled);
        Assert.False(Play.Get<AudioPlayer>().Music.isPlaying);

        Play.Level(0);
        // The DOF toggle set Off earlier leaves Bloom disabled on the level camera.
        Assert.False(Camera.main.GetComponent<BloomOptimized>().enabled);
        var plane = Play.Aircraft().Single();
        Commands.Tap(plane.transform.position.x, plane.transform.position.z);
        Assert.True(plane.GetComponent<WaterBomber>().IsDropping);
        Assert.False(plane.GetComponent<WaterBomber>().DropAudio.isPlaying);
        Assert.False(Play.Get<AudioPlayer>().Sounds[(int)AudioPlayer.ID.DropWaterTap].isPlaying);
    }

    [Fact]
    public void RemoveAdsScreenBuysUnpaidRestoresAndFindsAnOwnedItem()
    {
        Play.NewGame();
        Play.Click("PurchaseBtn");
        Engine.Run(1.5f);
        // The store lists the item at $0.00; buying completes nothing, both buttons stay usable,
        // and the failed restore leaves ads on.
        Assert.Contains("[BuyBtn] Buy ($0.00)", Commands.Show());
        Play.Click("BuyBtn");
        Assert.True(Play.Find("BuyBtn").GetComponent<Button>().interactable);
        Play.Click("RestoreBtn");
        Assert.True(Play.Find("RestoreBtn").GetComponent<Button>().interactable);
        Assert.Equal(RestoreFailed, Play.Text("Message"));
        Play.Click("OkBtn");
        Assert.True(Play.Get<Persistent>().ShowAds());

        Play.Click("BackBtn");
        Engine.Run(1);
        // StoreInventory is shared across tests, so the granted item is taken back in finally even
        // when an assert fails.
        Soomla.Store.StoreInventory.GiveItem(IAPAssets.NO_ADS.ItemId, 1);
        try
        {
            Play.Click("PurchaseBtn");
            Engine.Run(1.5f);
            // Opening the store while owning the item reports it and turns ads off.
            Assert.Equal("You already own this purchase", Play.Text("Message"));
            Assert.False(Play.Get<Persistent>().ShowAds());
        }
        finally
        {
            Soomla.Store.StoreInventory.GiveItem(IAPAssets.NO_ADS.ItemId, -1);
        }
    }

    [Fact]
    public void MessagesOpenOneDialogAtATime()
    {
        Play.NewGame();
        Play.Click("PurchaseBtn");
        Engine.Run(1.5f);
        Play.Click("RestoreBtn");
        // Two restore failures queue two messages, but only one dialog shows at a time; the second
        // appears after the first OK.
        Play.Click("RestoreBtn");
        Assert.Single(Play.FindAll("Dialog"));
        Assert.Equal(RestoreFailed, Play.Text("Message"));

        Play.Click("OkBtn");
        Assert.Single(Play.FindAll("Dialog"));
        Assert.Equal(RestoreFailed, Play.Text("Message"));
        Play.Click("OkBtn");
        Assert.Empty(Play.FindAll("Dialog"));
    }

    [Fact]
    public void OtherButtonsFollowThePlatform()
    {
        Play.NewGame();
        // The stub's default platform is LinuxPlayer, so no Game Center button shows and Quit is
        // offered; Play.Output captures printed lines, which is how the stub's OpenURL and Social
        // calls are seen.
        Assert.Null(Play.Find("GameCenterBtn"));
        Assert.Contains("OpenURL: http://premium-edition.example/", Play.Output(() => Play.Click("PremiumBtn")));
        Play.Click("CreditsBtn");
        Assert.Contains("OpenURL: http://www.first-app.example/", Play.Output(() => Play.Click("FirstGameBtn")));
        Play.Click("QuitBtn");
        // Quit only shows as Engine.QuitRequested after a short run.
        Engine.Run(0.1f);
        Assert.True(Engine.QuitRequested);

        // On iPhone Quit is hidden, the Game Center button opens achievements and Premium gives an
        // Apple store link; on Android the second game gives a Google Play link.
        Play.Restart(RuntimePlatform.IPhonePlayer);
        Assert.Null(Play.Find("QuitBtn"));
        Assert.Contains("Game Center", Play.Output(() => Play.Click("GameCenterBtn")));
        Assert.Contains("OpenURL: http://itunes.apple.com/app/", Play.Output(() => Play.Click("PremiumBtn")));
        Play.Restart(RuntimePlatform.Android);
        Play.Click("CreditsBtn");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.secondapp", Play.Output(() => Play.Click("SecondGameBtn")));
    }
}
