/*
 * Plays LEVEL 1 of world 0 with achievement counters and mission stars saved beforehand, then
 * reads the counters and their tier keys back from PlayerPrefs and checks the popup that announces
 * a new one. StartLevel1 unlocks the mission, starts the menu and opens the mission. FlyLevel1
 * adds the stroke and a wait, so the checks that follow see what the end of the mission saved.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 22: achievements counted at the end of a flown mission, saved, a new one shown.</summary>
public class AchievementTests : GameTest
{
    /// <summary>
    /// Screen points of a drawn path that rises from y 540 to 718 and then runs level out to x 900.
    /// </summary>
    const string LevelStroke = "draw 400,540 500,620 600,700 700,718 800,718 900,718";

    /// <summary>Opens world 0 and starts LEVEL 1.</summary>
    static void StartLevel1()
    {
        // Button 1 opens only once mission 0 has progress, so at least 1 is saved there. Max keeps
        // a higher value a test has already set, such as 3 from ClearWorld.
        PlayerPrefs.SetInt("Episode 1_0", Mathf.Max(1, PlayerPrefs.GetInt("Episode 1_0")));
        StartGame();
        Play("tap biome 0", "tap 1", "wait 2");
    }

    /// <summary>Flies LEVEL 1 level through the coins; waits seconds after the stroke.</summary>
    static void FlyLevel1(float seconds = 30)
    {
        StartLevel1();
        Play(LevelStroke, "wait " + seconds);
    }

    static void ClearWorld(int world, int missions, int from = 0)
    {
        // Gives three stars to missions from to missions-1 of the world. For example,
        // ClearWorld(1, 3, from: 1) writes Episode 2_1 and Episode 2_2.
        for (int i = from; i < missions; i++)
            PlayerPrefs.SetInt("Episode " + (world + 1) + "_" + i, 3);
    }

    [Fact]
    public void Job22_MissionEnd_CountsSavesAndShowsNewAchievement()
    {
        // Four are saved, so this flight makes the fifth and the popup reads x5.
        PlayerPrefs.SetInt("Pathfinder", 4);
        FlyLevel1(16.5f);
        AchievementManager manager = AchievementManager.Instance;
        Assert.True(manager.achievementText.gameObject.activeInHierarchy);
        Assert.True(manager.achievementImage.gameObject.activeInHierarchy);
        Assert.Equal("PATHFINDER\nx5", manager.achievementText.text);
        Assert.Same(manager.achievementSprites[12], manager.achievementImage.sprite);
        Assert.Equal(5, PlayerPrefs.GetInt("Pathfinder"));
        Assert.Equal(0, PlayerPrefs.GetInt("Pathfinder tier", -1));

        // The popup is still up 16.5 s after the stroke and is gone 3 s later.
        Play("wait 3");
        Assert.False(manager.achievementText.gameObject.activeInHierarchy);
        Assert.False(manager.achievementImage.gameObject.activeInHierarchy);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job22_LifetimeTotals_MinerMagnetoPerfectionist()
    {
        PlayerPrefs.SetInt("Miner", 95);
        PlayerPrefs.SetInt("Magneto", 7);
        PlayerPrefs.SetInt("Perfectionist", 10);
        StartLevel1();
        // One unit short of coin 0 and on the stroke's path, so the plane collects the magnet
        // during the flight.
        PlaceMagnet("Coin 0", -1);
        Play(LevelStroke, "wait 30");
        ScoreManager score = Get<ScoreManager>("Score");

        Assert.True(score.catchCoins > 5 && score.isExelent);
        // Miner adds every coin caught to the saved 95, so more than 5 coins takes it past 100,
        // with tier 0 saved.
        Assert.Equal(95 + score.catchCoins, PlayerPrefs.GetInt("Miner"));
        Assert.Equal(0, PlayerPrefs.GetInt("Miner tier", -1));
        Assert.Equal(1, Get<Player>("Player").pickUpMagnet);
        Assert.Equal(8, PlayerPrefs.GetInt("Magneto"));
        Assert.Equal(0, PlayerPrefs.GetInt("Magneto tier", -1));
        Assert.Equal(11, PlayerPrefs.GetInt("Perfectionist"));
        Assert.Equal(0, PlayerPrefs.GetInt("Perfectionist tier", -1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job22_Adventurer_CountsEachWorldOnceInOrder()
    {
        ClearWorld(0, 11);
        ClearWorld(1, 3, from: 1); // world 1 mission 0 not cleared: 1 and 2 are not counted
        FlyLevel1();
        // Flying mission 1 again adds nothing, since it is already among world 0's eleven cleared
        // missions.
        Assert.Equal(11, PlayerPrefs.GetInt("Adventurer"));
        Assert.Equal(0, PlayerPrefs.GetInt("Adventurer tier", -1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job22_Explorer_TierPerCompletedWorld()
    {
        ClearWorld(0, 11);
        ClearWorld(1, 15);
        FlyLevel1();
        Assert.Equal(1, PlayerPrefs.GetInt("Explorer2"));
        Assert.Equal(0, PlayerPrefs.GetInt("Explorer3"));
        Assert.Equal(2, PlayerPrefs.GetInt("Explorer tier", -1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job22_Loop_CountsLoopsInFlight_KeepsOnlyABetterRun()
    {
        StartLevel1();
        GameObject.Find("Player").transform.rotation = Quaternion.Euler(0, 0, 120); // nose over the top, as in a loop
        Play("wait 40");
        Assert.Equal(1, PlayerPrefs.GetInt("Loop"));

        Play("tap Retry", "wait 2", LevelStroke, "wait 30"); // a level flight: no loop
        Assert.Equal("VICTORY", Get<UnityEngine.UI.Text>("FinalMissionText").text);
        // A run with no loop leaves the saved 1 in place and writes no tier key.
        Assert.Equal(1, PlayerPrefs.GetInt("Loop"));
        Assert.False(PlayerPrefs.HasKey("Loop tier"));
        Assert.Empty(Engine.Errors);
    }
}
