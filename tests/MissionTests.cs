/*
 * Drives the mission scenes through the scripted input of the base test class and checks the
 * game's state. Each test seeds PlayerPrefs, starts the game, and feeds Play commands: "tap" a
 * named control, "wait" seconds, or "draw" a path through screen points. It then asserts on scene
 * objects, managers and stored prefs. Most tests end by requiring Engine.Errors to be empty, so
 * any error logged during the run fails them; one test instead expects a logged error. StartLevel
 * seeds the stars and layout before the game loads, and sets the magnet chance after the level
 * opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

#pragma warning disable SYSLIB0011

/// <summary>Missions (jobs 13-21, 23-26, 4 in a mission) and the rules they rest on.</summary>
public class MissionTests : GameTest
{
    /// <summary>
    /// Path whose screen y rises from 540 to 718 and then stays flat; drawn early, it lifts the
    /// plane to about y 1.6 (checked in Job16).
    /// </summary>
    const string Up = "draw 400,540 500,620 600,700 700,718 800,718 900,718";
    /// <summary>
    /// Starts high at screen y 718, drops to 540 and stays flat; used to bring the plane back down
    /// after the first block.
    /// </summary>
    const string Level = "draw 400,718 500,660 600,580 700,540 800,540 900,540";
    /// <summary>
    /// Falls steeply from screen y 540 to 120; Job20 uses it to crash the plane.
    /// </summary>
    const string Down = "draw 400,540 500,400 600,250 700,120";

    /// <summary>Opens LEVEL n of world 0 (layout preset when given; magnets at this chance).</summary>
    static void StartLevel(int n, string layout = null, float magnets = 0)
    {
        // Stars for level k are stored under "Episode 1_k" (Job21 reads 3 back after winning level
        // 1), so this gives the previous level three stars before level n is tapped.
        PlayerPrefs.SetInt("Episode 1_" + (n - 1), 3);
        // A layout is underscore-separated block indices: the absolute value picks from
        // BlocksController.Blocks and a minus sign turns the block 180° about y. Example: "1_2"
        // gives blocks 1 then 2, both unrotated.
        if (layout != null) PlayerPrefs.SetString("First Biome_" + n, layout);
        StartGame();
        Assert.Equal("", Play("tap biome 0", "tap " + n));
        // Set after the level has opened, so the test's value replaces the scene's own; the
        // default 0 is why Job14 finds no magnet.
        Camera.main.GetComponent<MissionManager>().chanceMagnetSpawn = magnets;
    }

    static string Text(string name) { return Get<Text>(name).text; }
    static GameObject Plane { get { return GameObject.Find("Player"); } }
    static int Score { get { return ScoreManager.Instance.presentScore; } }
    static int Propellers { get { return MissionManager.Instance.propellersInTheEnd.Count(p => p.activeSelf); } }
    static AudioSource Music { get { return Get<AudioSource>("Background AudioSource"); } }

    [Fact]
    public void Job13_MissionStartsFromItsButton()
    {
        PlayerPrefs.SetString("bought plane", "110");
        PlayerPrefs.SetInt("Current Plane", 1);
        StartLevel(1);
        Assert.Equal("TwistedWay", SceneManager.GetActiveScene().name);
        Assert.Equal("plane 1", Plane.GetComponent<SpriteRenderer>().sprite.name);
        // The plane must begin within 0.3 units of MissionSceneStartX, which is -5.8.
        Assert.InRange(Plane.transform.position.x, MissionSceneStartX - 0.3f, MissionSceneStartX + 0.3f);
        Play("wait 3");
        Assert.Equal("LEVEL 1", Text("Title"));
        Assert.Equal("Ink: 25", Text("Ink"));
        Assert.NotEmpty(MissionManager.Instance.biomeSprite);
        Assert.Equal("Grass music", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.Empty(Engine.Errors);
    }

    const float MissionSceneStartX = -5.8f;

    [Fact]
    public void Job14_BlocksSpawnedAGapApartAsLaidOutThenBorder()
    {
        StartLevel(1);
        // LEVEL 1 generates two block entries and also saves the pools under "save_key".
        int[] layout = PlayerPrefs.GetString("First Biome_1").Split('_').Select(int.Parse).ToArray();
        Assert.Equal(2, layout.Length);
        Assert.True(PlayerPrefs.HasKey("save_key"));
        // Waits long enough after drawing for both blocks and the border to spawn.
        Play("wait 2", Up, "wait 7");
        Block[] blocks = UnityEngine.Object.FindObjectsOfType<Block>().OrderBy(b => b.transform.position.x).ToArray();
        Assert.Equal(2, blocks.Length);
        for (int i = 0; i < 2; i++)
        {
            // Instantiated Unity objects get "(Clone)" added to the prefab name, so this matches
            // each spawned block to its layout entry.
            Assert.Equal(BlocksController.Instance.Blocks[Math.Abs(layout[i])].name + "(Clone)", blocks[i].name);
            // A negative layout entry must give a y rotation of 180; the last argument is the
            // rounding precision (one decimal).
            Assert.Equal(layout[i] < 0 ? 180f : 0f, blocks[i].transform.rotation.eulerAngles.y, 1);
        }
        float gap = blocks[1].transform.position.x - blocks[0].transform.position.x;
        // Each next block starts at the previous block's dist plus 15. Example: with dist 10 the
        // second block sits 25 units on, give or take 0.3.
        Assert.InRange(gap, blocks[0].dist + 15 - 0.3f, blocks[0].dist + 15 + 0.3f);
        float border = GameObject.FindGameObjectsWithTag("EndMission")[0].transform.position.x;
        // The EndMission border follows the last block by the same dist-plus-15 rule.
        Assert.InRange(border - blocks[1].transform.position.x, blocks[1].dist + 15 - 0.3f, blocks[1].dist + 15 + 0.3f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<MagnetDestroyer>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Layouts_And_Pools_SavedAndLoadedAgain()
    {
        StartLevel(1);
        string layout = PlayerPrefs.GetString("First Biome_1"), pools = PlayerPrefs.GetString("save_key");
        // A second start must reuse the saved layout and pools rather than draw new ones.
        StartGame();
        Play("tap biome 0", "tap 1");
        Assert.Equal(layout, PlayerPrefs.GetString("First Biome_1"));
        Assert.Equal(pools, PlayerPrefs.GetString("save_key"));
        // LEVEL 2: one new and two old easy blocks; the new one is the easy block LEVEL 1 left.
        PlayerPrefs.SetInt("Episode 1_1", 1);
        StartGame();
        Play("tap biome 0", "tap 2");
        // Signs are dropped because rotation does not change which block is used; sorted, the
        // indices must be exactly 1, 2, 3.
        var easy = PlayerPrefs.GetString("First Biome_2").Split('_').Select(s => Math.Abs(int.Parse(s)));
        Assert.Equal(new[] { 1, 2, 3 }, easy.OrderBy(i => i));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// A serializable type that the game does not save, used to plant foreign data in the pools
    /// key.
    /// </summary>
    [Serializable] public class Foreign { public int x = 1; }

    [Fact]
    public void Pools_ForeignTypeRefusedOnLoad()
    {
        using (var stream = new MemoryStream())
        {
            // Stores the object the way the game's pools are stored, as Base64 of a
            // BinaryFormatter stream.
            new BinaryFormatter().Serialize(stream, new Foreign());
            PlayerPrefs.SetString("save_key", Convert.ToBase64String(stream.ToArray()));
        }
        StartGame();
        // Loading must stop with a logged SerializationException rather than accept the object.
        Assert.Contains(Engine.Errors, e => e.StartsWith("SerializationException"));
    }

    [Fact]
    public void Job15_DrawPath_SpendsInk_SlowsTime_Refills()
    {
        StartLevel(1);
        Play("wait 2");
        // Two seconds in, the ink reading is 20.
        Assert.Equal("Ink: 20", Text("Ink"));
        Play("tap Ink");                           // a touch on the UI draws nothing
        Assert.Empty(GameObject.FindGameObjectsWithTag("Line"));
        Assert.Equal(1f, Time.timeScale);
        Play(Up);
        Assert.Single(GameObject.FindGameObjectsWithTag("Line"));
        // While a line is being drawn, time runs slower but does not stop: a scale between 0.5 and
        // 0.99.
        Assert.InRange(Time.timeScale, 0.5f, 0.99f);
        Play("wait 0.3");
        Assert.Equal("Ink: 14", Text("Ink"));
        // The ink cells fade from the low end, so cell 0 is more transparent than cell 9 after
        // spending.
        Assert.True(Get<SpriteRenderer>("Cell 0").color.a < Get<SpriteRenderer>("Cell 9").color.a);
        Play("wait 2");
        // Within two more seconds, ink is back at 20 and time is back to normal speed.
        Assert.Equal("Ink: 20", Text("Ink"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job16_PlaneFollowsPath_LevelsOff_DivesFromTop()
    {
        StartLevel(1);
        Play("wait 2");
        Assert.InRange(Plane.transform.position.y, -0.1f, 0.1f);
        Play(Up, "wait 2");
        Assert.InRange(Plane.transform.position.y, 1.4f, 1.8f);
        // Path climbs straight to screen y 1060, the top of the view, which must start the
        // nosedive sound.
        Play("draw 400,718 420,900 440,1060 600,1060 800,1060", "wait 0.5");
        Assert.Contains(AudioContainer.Instance.sounds, s => s.clip != null && s.clip.name == "NosediveSound");
        float lowest = 0, highest = 0;
        // Samples 60 times at 0.05 s, three seconds in all, keeping the lowest pitch and the
        // greatest height.
        for (int i = 0; i < 60; i++)
        {
            Play("wait 0.05");
            float angle = Plane.transform.rotation.eulerAngles.z;
            // eulerAngles gives 0–360, so values over 180 are mapped to negatives. Example: 340
            // becomes -20, which counts as nose down.
            lowest = Math.Min(lowest, angle > 180 ? angle - 360 : angle);
            highest = Math.Max(highest, Plane.transform.position.y);
        }
        // The dive must point the nose 10 to 31 degrees down after a peak between y 4.5 and 5.2.
        Assert.InRange(lowest, -31f, -10f);
        Assert.InRange(highest, 4.5f, 5.2f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job17_CameraFollows_ParallaxScrolls_OldBlocksRemoved()
    {
        StartLevel(1, "1_2");
        Transform cam = Camera.main.transform, hills = GameObject.Find("Hills").transform, clouds = GameObject.Find("Clouds").transform;
        Play("wait 2", Up, "wait 2");
        // The camera's lead over the plane and both layers' starting positions are taken as the
        // baseline.
        float camX = cam.position.x, lead = camX - Plane.transform.position.x, hillsX = hills.position.x, cloudsX = clouds.position.x;
        Play("wait 3");
        float moved = cam.position.x - camX;
        Assert.InRange(moved, 5f, 15f);
        Assert.InRange(cam.position.x - Plane.transform.position.x, lead - 1, lead + 1);
        // Hills move half as far as the camera and clouds a quarter. Example: a 10-unit camera
        // move gives 5 for hills and 2.5 for clouds.
        Assert.InRange(hills.position.x - hillsX, moved / 2 - 0.2f, moved / 2 + 0.2f);
        Assert.InRange(clouds.position.x - cloudsX, moved / 4 - 0.2f, moved / 4 + 0.2f);
        Play("wait 6");
        // By now the first block has been left behind and removed, leaving one.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Block>());
        // Tiles that fell behind were moved ahead: the view's right edge is still covered.
        foreach (Transform layer in new[] { hills, clouds })
            Assert.Contains(layer.Cast<Transform>(), t => t.position.x + 10 > cam.position.x + 8.9f);   // 20-unit tiles, 17.8-unit view
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job18_Coins_RunningBonus_CountUp_Excellent()
    {
        StartLevel(2, "1_4_2");
        Play("wait 2", Up);
        var seen = new System.Collections.Generic.List<string>();
        bool countingUp = false;
        // Watches for 24 seconds (120 × 0.2 s) and records each new bonus text in the order it
        // first appears.
        for (int i = 0; i < 120; i++)
        {
            Play("wait 0.2");
            string bonus = ScoreManager.Instance.bonusText.text;
            if (bonus != "" && !seen.Contains(bonus)) seen.Add(bonus);
            // The displayed points lagging behind Score shows that the label counts up rather than
            // jumping.
            countingUp |= int.Parse(ScoreManager.Instance.pointsText.text) < Score;
        }
        Assert.Equal(new[] { "+33", "+77", "EXCELLENT" }, seen);
        Assert.True(countingUp);
        // The total is 347, and the label must have caught up to it by the end.
        Assert.Equal(83 + 137 + 127, Score);
        Assert.Equal("347", ScoreManager.Instance.pointsText.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Rating_GoodWhenCoinsLeft()
    {
        StartLevel(1, "1_2");
        // Drawing only after 9 seconds leaves coins uncollected, so the rating is GOOD with a
        // score of 50.
        Play("wait 9", Up, "wait 20");
        Assert.Equal("GOOD", ScoreManager.Instance.bonusText.text);
        Assert.Equal(50, Score);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job19_Magnet_FieldCatchesCoinsFromAfar_PulsesAndShrinks()
    {
        // Magnet chance 1; the random seed is fixed after the level opens so magnet spawning
        // repeats from run to run.
        StartLevel(2, "1_2_3", magnets: 1);
        UnityEngine.Random.InitState(3);
        MagnetDestroyer magnet = null;
        // Waits up to 20 seconds for a magnet to exist and come within screen x 1300.
        for (int i = 0; i < 200 && (magnet == null || Camera.main.WorldToScreenPoint(magnet.transform.position).x > 1300); i++)
        {
            Play("wait 0.1");
            magnet = UnityEngine.Object.FindObjectOfType<MagnetDestroyer>();
        }
        Assert.NotNull(magnet);
        Block first = UnityEngine.Object.FindObjectsOfType<Block>().OrderBy(b => b.transform.position.x).First();
        // The magnet sits 7.2 to 7.8 units past the end of the first block (its x plus dist).
        Assert.InRange(magnet.transform.position.x - first.transform.position.x - first.dist, 7.2f, 7.8f);
        // Stops further magnets so that only this one can be picked up.
        MissionManager.Instance.chanceMagnetSpawn = 0;
        Vector3 m = Camera.main.WorldToScreenPoint(magnet.transform.position);
        Vector3 p = Camera.main.WorldToScreenPoint(Plane.transform.position);
        // Invariant formatting keeps the coordinates culture-neutral. The path runs just ahead of
        // the plane, passes 38 px below the magnet, then levels at screen y 560.
        Play(FormattableString.Invariant($"draw {p.x + 60:0},{p.y:0} {m.x - 300:0},{m.y - 38:0} {m.x - 100:0},{m.y - 38:0} {m.x + 100:0},{m.y - 38:0} {m.x + 400:0},560 {m.x + 700:0},560"));
        for (int i = 0; i < 40 && !Player.magnetOn; i++) Play("wait 0.1");
        var player = Plane.GetComponent<Player>();
        Assert.True(Player.magnetOn);
        Assert.True(GameObject.Find("Magnet Field") != null);
        // Just after pickup the magnet timer reads between 6.5 and 7 seconds, and its label shows
        // it rounded to one decimal.
        Assert.InRange(player.timeLeftMagnet, 6.5f, 7f);
        Assert.Equal(Math.Round(player.timeLeftMagnet, 1).ToString(), Text("TimeMagnet"));
        int before = Score;
        Play("wait 4.7");
        Assert.True(Score > before);
        Assert.True(Plane.transform.position.y < 0.5f);
        Animator pulse = GameObject.Find("Field").GetComponent<Animator>();
        Assert.True(pulse.GetBool("StartPulseAnim"));
        Play("wait 2.5");
        // 7.2 seconds after pickup the magnet is off; the field object is gone 1.6 seconds later.
        Assert.False(Player.magnetOn);
        Play("wait 1.6");
        Assert.Null(GameObject.Find("Magnet Field"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MagnetField_DoesNotCatchACoinCaughtJustBefore()
    {
        StartLevel(2, "1_4_2");
        Play("wait 2", Up, "wait 1");
        // With a magnet placed by "Coin 2", one pickup must still give the same 347 total, so no
        // coin counts twice.
        PlaceMagnet("Coin 2", 0.3f);
        Play("wait 30");
        Assert.Equal(1, Plane.GetComponent<Player>().pickUpMagnet);
        Assert.Equal(83 + 137 + 127, Score);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job20_Crash_Defeat_BigRetry_DrawingStopped_BestScoreSaved()
    {
        PlayerPrefs.SetInt("Largest score", 50);
        StartLevel(1, "1_2");
        // The Down path crashes the plane, and the Player object is destroyed, so Find returns
        // null.
        Play("wait 2", Up, "wait 7", Down, "wait 5");
        Assert.Null(Plane);
        Assert.Equal("DEFEAT", Text("FinalMissionText"));
        // On defeat the Retry button grows to 240×240 and there is no NextMission button.
        Assert.Equal(new Vector2(240, 240), ((RectTransform)GameObject.Find("Retry").transform).sizeDelta);
        Assert.Null(GameObject.Find("NextMission"));
        // Drawing is disabled and every drawn line is removed.
        Assert.False(Camera.main.GetComponent<DrawLineMouseSE>().enabled);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Line"));
        Assert.Equal(83, PlayerPrefs.GetInt("Largest score"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job21_FinishAtBorder_Victory_StarsSaved_ScoreAddedToCoins()
    {
        PlayerPrefs.SetInt("Largest score", 100);
        StartLevel(1);
        Play("wait 2", Up, "wait 30");
        Assert.Equal("VICTORY", Text("FinalMissionText"));
        Assert.Equal(Score.ToString(), Text("FinalScore"));
        Assert.Equal(3, Propellers);
        Assert.Equal(3, PlayerPrefs.GetInt("Episode 1_1"));
        // The mission score is added to the stored total. Example: 100 plus a score of 347 gives
        // 447.
        Assert.Equal(100 + Score, PlayerPrefs.GetInt("Largest score"));
        Assert.True(Get<Button>("NextMission").interactable);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Stars by the mission's costs: a layout and a flight give a known score.</summary>
    [Theory]
    [InlineData("1_2", false, 0)]
    [InlineData("1_2", true, 1)]
    [InlineData("0_1", true, 2)]
    public void FinalStars_ByMissionCosts(string layout, bool firstBlockOnly, int stars)
    {
        PlayerPrefs.SetInt("Largest score", 7);
        StartLevel(1, layout);
        // "wait 0" stands in for a draw command so that one argument list serves both flights.
        Play("wait 2", firstBlockOnly ? Up : "wait 0", "wait 7", firstBlockOnly ? Level : "wait 0", "wait 20");
        Mission mission = ManagerScript.GetMission(Biome.EpisodeI, 1);
        // Derives stars from the mission's cost thresholds, highest first: a score at or above
        // thirdStarCost gives 3, otherwise the next threshold down is tried.
        int expected = Score >= mission.thirdStarCost ? 3 : Score >= mission.secondStarCost ? 2 : Score >= mission.firstStarCost ? 1 : 0;
        Assert.Equal(stars, expected);
        Assert.Equal(stars, Propellers);
        Assert.Equal(stars, PlayerPrefs.GetInt("Episode 1_1"));
        Assert.Equal(stars > 0 ? "VICTORY" : "DEFEAT", Text("FinalMissionText"));
        Assert.Equal(stars > 0, Get<Button>("NextMission").interactable);
        // Only a victory adds the score to the stored total; a defeat leaves it at 7.
        Assert.Equal(7 + (stars > 0 ? Score : 0), PlayerPrefs.GetInt("Largest score"));
        // The count ends, a score of 0 too: its sound stops and the propellers' end animation starts.
        Assert.Equal(Score.ToString(), Text("FinalScore"));
        // CountSound must not still be playing once the count has finished.
        Assert.DoesNotContain(AudioContainer.Instance.sounds, s => s.isPlaying && s.clip.name == "CountSound");
        Assert.True(MissionManager.Instance.animProp[0].GetBool("EndAnim"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Stars_NeverLowered()
    {
        PlayerPrefs.SetInt("Episode 1_1", 3);
        StartLevel(1, "1_2");
        // This flight earns one star, but the stored three must stay.
        Play("wait 2", Up, "wait 7", Level, "wait 20");
        Assert.Equal(1, Propellers);
        Assert.Equal(3, PlayerPrefs.GetInt("Episode 1_1"));
    }

    [Fact]
    public void Job23_Pause_StopsTime_SlidesButtons_PausesSound_NoDrawing()
    {
        StartLevel(1);
        // Pausing stops time and music, colours the screen fader and slides the play button down
        // to y 0.
        Play("wait 2", "tap pause", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Music.isPlaying);
        Assert.True(Get<ScreenFaderSE>("Screen Fader").screenColor);
        Assert.InRange(GameObject.Find("play").transform.position.y, -0.1f, 0.1f);
        float x = Plane.transform.position.x;
        // A path drawn during pause leaves no line and the plane does not move.
        Play(Up, "wait 1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Line"));
        Assert.Equal(x, Plane.transform.position.x);
        Play("tap play", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Music.isPlaying);
        Assert.True(Get<ScreenFaderSE>("Screen Fader").screenClear);
        // Resuming slides the play button back up to between 6.5 and 7.1.
        Assert.InRange(GameObject.Find("play").transform.position.y, 6.5f, 7.1f);
        Assert.True(Plane.transform.position.x > x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job4_SoundButtonInMissionSavesVolume()
    {
        StartLevel(1);
        Play("tap pause", "tap sound");
        // The default of 1 makes this pass only if a 0 was actually saved.
        Assert.Equal(0, PlayerPrefs.GetInt("Volume", 1));
        Assert.Equal(0f, AudioListener.volume);
        Play("tap sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job24_EndPanel_Next_Retry_Menu()
    {
        StartLevel(1);
        Play("wait 2", Up, "wait 30", "tap NextMission", "wait 1");
        Assert.Equal("LEVEL 2", Text("Title"));
        Play("tap pause", "tap restart", "wait 1");
        Assert.Equal("TwistedWay", SceneManager.GetActiveScene().name);
        // Restart reloads the same scene and keeps mission number 2.
        Assert.Equal(2, GameOptions.Instance.GetMissionNumber());
        Play("tap pause", "tap menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Mission 0 restarts into the Tutorial scene, not TwistedWay.
        Play("tap biome 0", "tap 0", "tap pause", "tap restart");
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job24_NextAfterLastMission_GoesToMenu()
    {
        // Sets "Extreme_2" before starting, so that the tap on biome 6 can open its mission 4;
        // after a win, NextMission leads back to the menu.
        PlayerPrefs.SetInt("Extreme_2", 1);
        StartGame();
        Play("tap biome 6", "tap 4", "wait 2", Up, "wait 25");
        Assert.Equal("VICTORY", Text("FinalMissionText"));
        Play("tap NextMission");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job25_Tutorial_HintAtStart_FadesOnRelease_FlagAtEnd()
    {
        StartGame();
        Play("tap biome 0", "tap 0", "wait 5");
        Assert.Equal("TUTORIAL", Text("Title"));
        Assert.True(GameObject.Find("Tutorial Hand") != null);
        var vignette = GameObject.Find("Vignette").GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        Assert.Equal(0.3f, vignette.intensity, 3);
        // The tutorial holds time at 0, with the hand and a 0.3 vignette, until the first path is
        // drawn.
        Assert.Equal(0f, Time.timeScale);
        Play(Up);
        Assert.Null(GameObject.Find("Tutorial Hand"));
        // The tutorial flag stays 0 until the flight has been completed.
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial Check"));
        Play("wait 3");
        Assert.Equal(0f, vignette.intensity, 3);
        Assert.Equal(1f, Time.timeScale);
        Play("wait 15");
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial Check"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job26_Sounds_Pooled_Delayed_MusicByScene_StoppedAtEnd()
    {
        PlayerPrefs.SetInt("Episode 1_0", 1);
        StartGame();
        Assert.Equal("Menu music", Music.clip.name);
        AudioContainer audio = AudioContainer.Instance;
        // The pool starts with five audio sources.
        Assert.Equal(5, audio.sounds.Count);
        Assert.NotNull(AudioContainer.PlaySound(SoundType.ButtonSound));
        // A ButtonSound repeated at once returns null; after 0.2 seconds it plays again.
        Assert.Null(AudioContainer.PlaySound(SoundType.ButtonSound));
        foreach (SoundType t in new[] { SoundType.PlainSound, SoundType.WorkMagnetSound, SoundType.ExplosionSound, SoundType.CountSound, SoundType.LevelSound })
            Assert.True(AudioContainer.PlaySound(t).isPlaying);
        // Five other sounds play at once, and the pool grows to six sources.
        Assert.Equal(6, audio.sounds.Count);
        Play("wait 0.2");
        Assert.NotNull(AudioContainer.PlaySound(SoundType.ButtonSound));
        // Playing again after the wait reuses a source instead of adding one.
        Assert.Equal(6, audio.sounds.Count);
        Play("tap biome 0", "tap 1", "wait 2", Up, "wait 30");
        Assert.Equal("Grass music", Music.clip.name);
        // The mission's music is still the grass track, but it has stopped once the mission ends.
        Assert.False(Music.isPlaying);
        Assert.Empty(Engine.Errors);
    }
}
