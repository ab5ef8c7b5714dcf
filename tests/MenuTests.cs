/*
 * Starts the main menu from PlayerPrefs a test has just written, plays taps, swipes, waits and
 * back presses, and reads the menu back by object name. The helpers return a Text's string,
 * whether a Button is interactable, whether an object is found at all, the x of a menu plane, and
 * how many star icons under a mission button show propler_01. The Facts cover world labels, plane
 * choice and purchase, sound, credits, mission grids, popups, achievements, the back button, data
 * deletion and cheats. The Theories check the unlock and ownership rules over several saved states
 * each.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu (scene 0): jobs 1-12 and the rules they rest on.</summary>
public class MenuTests : GameTest
{
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Interactable, not active: a closed world's button is still found but cannot be pressed.
    /// </summary>
    static bool On(string name) => Get<Button>(name).interactable;
    /// <summary>
    /// GameObject.Find skips inactive objects, so this is false both for a hidden object and for
    /// one that does not exist.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// The plane on show sits at x 0.
    /// </summary>
    static float PlaneX(int i) => GameObject.Find("Menu Plane " + i).transform.position.x;

    /// <summary>
    /// Counts the filled stars: children of the button's Mission_Status(Clone) whose Image shows
    /// propler_01.
    /// </summary>
    static int Stars(string button) =>
        GameObject.Find(button).transform.Find("Mission_Status(Clone)").Cast<Transform>()
            .Count(s => s.GetComponent<Image>().sprite.name == "propler_01");

    [Fact]
    public void MenuOpens_WorldLabelsLockedWorldsSoundAndSavedPlane()
    {
        PlayerPrefs.SetInt("Episode 1_0", 1);
        PlayerPrefs.SetInt("Episode 1_1", 2);
        PlayerPrefs.SetInt("Volume", 0);
        PlayerPrefs.SetInt("Current Plane", 2);
        StartGame();

        // Counts open missions. Mission 0 is always open, and 1 and 2 open on the progress of 0
        // and 1, giving 3 of world 0's 11. Worlds 3 and 6 have only their first open.
        Assert.Equal("3/11", Text("biome 0 count"));
        Assert.Equal("1/16", Text("biome 3 count"));
        Assert.Equal("1/4", Text("biome 6 count"));
        Assert.False(On("biome 1"));
        Assert.Equal("closed world 0", Get<Image>("biome 1").sprite.name);
        Assert.Null(GameObject.Find("biome 2 count"));
        Assert.Equal("sound off", Get<Image>("Sound Settings").sprite.name);
        Assert.Equal(0f, AudioListener.volume);
        // Current Plane 2 is brought to the centre. As the last plane it has no Right arrow, and
        // its price shows because only plane 0 is owned by default.
        Assert.Equal(0f, PlaneX(2));
        Assert.Equal(2, MenuManager.currentPlane);
        Assert.False(Active("Right"));
        Assert.Equal("3000", Text("Price"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChoosePlane_SwipeAndArrows_PriceLockAndWorldButtons()
    {
        StartGame();
        Assert.False(Active("Left"));
        int swipes = 0;
        System.Action count = () => swipes++;
        // SwipeRight is a static event, so the handler is removed right after the gesture and
        // cannot count in later tests.
        SwipeDetector.SwipeRight += count;
        Play("swipe left", "wait 1");
        SwipeDetector.SwipeRight -= count;
        Assert.Equal(1, swipes);                   // once a gesture, though touches also act as the mouse
        Assert.Equal(0f, PlaneX(1));
        // Worlds open only while an owned plane is on show, so the unowned plane 1 turns world 0
        // off.
        Assert.Equal("1000", Text("Price"));
        Assert.True(Get<Button>("Lock").enabled);
        Assert.False(On("biome 0"));
        Assert.True(Active("Left") && Active("Right"));

        Play("tap Right", "wait 1");
        Assert.Equal(0f, PlaneX(2));
        Assert.Equal("3000", Text("Price"));
        Assert.False(Active("Right"));

        Play("tap Left", "wait 1", "swipe right", "wait 1");
        Assert.Equal(0f, PlaneX(0));
        Assert.Equal(0, MenuManager.currentPlane);
        Assert.False(Active("Left"));
        Assert.Equal("", Text("Price"));
        Assert.True(On("biome 0"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyPlane_WithCoins_OrNotEnoughCoins()
    {
        PlayerPrefs.SetInt("Largest score", 1500);
        StartGame();
        // With 1500 coins and a price of 1000, buying plane 1 leaves 500 and sets its digit,
        // turning "100" into "110".
        Play("swipe left", "wait 1", "tap Lock");
        Assert.Equal(500, PlayerPrefs.GetInt("Largest score"));
        Assert.Equal("110", PlayerPrefs.GetString("bought plane"));
        Assert.Equal("", Text("Price"));
        Assert.True(On("biome 0"));

        // Plane 2 costs 3000, more than the 500 left, so nothing is spent or saved and world 0
        // stays off.
        Play("tap Right", "wait 1", "tap Lock");
        Assert.Equal("NOT ENOUGH COINS", Text("Not Enough Coins"));
        Assert.Equal(500, PlayerPrefs.GetInt("Largest score"));
        Assert.Equal("110", PlayerPrefs.GetString("bought plane"));
        Assert.False(On("biome 0"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyEveryPlane_GivesAviator()
    {
        // Exactly plane 2's price, so equal coins are enough. Owning all three planes, "110"
        // becoming "111", then awards Aviator with its tier key and popup.
        PlayerPrefs.SetInt("Largest score", 3000);
        PlayerPrefs.SetString("bought plane", "110");
        PlayerPrefs.SetInt("Current Plane", 2);
        StartGame();
        Play("tap Lock", "wait 0.5");
        Assert.Equal("111", PlayerPrefs.GetString("bought plane"));
        Assert.Equal(1, PlayerPrefs.GetInt("Aviator"));
        Assert.True(PlayerPrefs.HasKey("Aviator tier"));
        Assert.Equal("AVIATOR", Text("Popup Title"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Sound_OnOff_SavedAsVolume()
    {
        StartGame();
        Play("tap Sound Settings");
        // The -1 default shows the key was written, not merely read as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Volume", -1));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound off", Get<Image>("Sound Settings").sprite.name);
        Play("tap Sound Settings");
        Assert.Equal(1, PlayerPrefs.GetInt("Volume", -1));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound on", Get<Image>("Sound Settings").sprite.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Credits_OnAndOff_AnyTapClosesThem()
    {
        StartGame();
        Play("tap info", "wait 0.5");
        ScreenFaderSE fader = Camera.main.GetComponent<ScreenFaderSE>();
        Assert.StartsWith("CREDITS", Get<TextMeshProUGUI>("Credits").text);
        // While the credits are up, the fader covers the screen over the UI and the menu buttons
        // are off.
        Assert.True(fader.screenColor && fader.overUI);
        Assert.False(On("biome 0"));
        Assert.False(On("info"));
        Play("touch", "wait 0.5");
        Assert.Equal("", Get<TextMeshProUGUI>("Credits").text);
        Assert.True(fader.screenClear);
        Assert.True(On("biome 0"));
        Assert.True(On("info"));
        // Closing gives back only what was on before: world 1 stays closed.
        Assert.False(On("biome 1"));
        Play("swipe left", "wait 1", "tap info", "wait 0.5", "touch", "wait 0.5");
        Assert.False(On("biome 0"));                  // plane 1 is not bought
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OpenWorld_MissionButtonsLockStarsGrid_HomeGoesBack()
    {
        PlayerPrefs.SetInt("Episode 1_0", 2);
        StartGame();
        Play("tap biome 0");
        // World 0 has 11 missions, buttons 0 to 10, so there is no button 11. The world buttons
        // are hidden while it is open.
        Assert.True(Active("10") && Active("Home"));
        Assert.False(Active("11") || Active("biome 0"));
        // Button 1 opens on mission 0's two stars, while button 2 waits for progress on mission 1.
        Assert.True(On("1"));
        Assert.False(On("2"));
        Assert.Equal(2, Stars("0"));
        Assert.Equal(0, Stars("1"));
        // 7 x 3 grid on a 1920 x 1030 area: 65 px side margins, 107.5 px row gaps.
        var rt = (RectTransform)GameObject.Find("8").transform;
        // Button 8 is column 1 of row 1 (8 = 7 + 1). Its x runs from 65 + 1 × (200 + 65) = 330 to
        // 530, and its top is at -(107.5 + 200 + 107.5) = -415, giving a 200 px square.
        Assert.Equal(new Vector2(330, -615), rt.offsetMin);
        Assert.Equal(new Vector2(530, -415), rt.offsetMax);

        Play("tap Home");
        Assert.True(Active("biome 0"));
        Assert.False(Active("0") || Active("Home"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WorldOpens_WithPopup_OnceEnoughMissionsHaveProgress()
    {
        // Eight missions of world 0 with progress are enough to open world 1 as the menu starts,
        // and it is saved as one opened world.
        for (int j = 0; j < 8; j++)
            PlayerPrefs.SetInt("Episode 1_" + j, 1);
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("Opened worlds"));
        Assert.True(Active("Popup"));
        Assert.Equal("You have opened\n'Snow World'", Text("Popup Title"));
        Assert.True(On("biome 1"));
        Assert.False(On("biome 2"));
        Play("wait 4");
        Assert.False(Active("Popup"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Achievements_GridOfNamesPercentagesAndSprites()
    {
        PlayerPrefs.SetInt("Miner", 150);
        PlayerPrefs.SetInt("Miner tier", 0);
        StartGame();
        Play("tap achievements");
        Assert.Equal("MINER\n100%", Text("Achievement 1 text"));
        Assert.Equal("AVIATOR\n0%", Text("Achievement 2 text"));
        Assert.Equal("50%", Text("Achievement 9 text"));
        Assert.Equal("", Text("Achievement 17 text"));
        Assert.Equal("achievement 4", Get<Image>("Achievement 9").sprite.name);
        Assert.False(Active("Achievement 10"));   // Aviator has one tier only
        var a1 = (RectTransform)GameObject.Find("Achievement 1").transform;
        var a9 = (RectTransform)GameObject.Find("Achievement 9").transform;
        // offsetMin.x + offsetMax.x is twice the centre x, so 1 and 9 share a column. Slot 9's top
        // lying below slot 1's bottom puts it on a lower row.
        Assert.Equal(a1.offsetMin.x + a1.offsetMax.x, a9.offsetMin.x + a9.offsetMax.x, 3);
        Assert.True(a9.offsetMax.y < a1.offsetMin.y);
        Assert.True(Active("Home"));
        Assert.False(Active("biome 0"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AndroidBack_ExitHint_SecondPressQuits_InWorldReturnsToMenu()
    {
        StartGame();
        Play("tap biome 3", "back");
        Assert.True(Active("biome 3"));
        Assert.False(Active("1"));
        Assert.Equal("", Text("Attention Exit"));  // closing a world shows no exit hint
        Play("wait 3", "back");
        Assert.Equal("For exit press \"Back\" again", Text("Attention Exit"));
        Play("wait 2.5", "back");                  // too late: no quit, this press starts over
        Assert.False(GameHost.HasQuit);
        // Full alpha shows that the late press displays the hint afresh.
        Assert.Equal(1f, Get<Text>("Attention Exit").color.a);
        // A second press within a second of the hint quits.
        Play("wait 1", "back");
        Assert.True(GameHost.HasQuit);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeleteAllData_TwoQuestions_WipesPrefsAndReloadsMenu()
    {
        PlayerPrefs.SetInt("Episode 1_0", 3);
        PlayerPrefs.SetInt("Largest score", 700);
        StartGame();
        Play("tap Delete data");
        Assert.Equal("Do you want to delete all data?", Text("Question"));
        Play("tap Yes");
        Assert.Equal("Are you sure?", Text("Question"));
        // After the first Yes nothing has been deleted yet.
        Assert.Equal(3, PlayerPrefs.GetInt("Episode 1_0"));
        Play("tap Yes");
        // Every key is gone, and the menu reloads with only mission 0 open, 1 of 11.
        Assert.Empty(PlayerPrefs.All());
        Assert.Equal("1/11", Text("biome 0 count"));
        Assert.False(Active("Modal Panel Object"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BestScoreLabel_ShowsLargestScore()
    {
        PlayerPrefs.SetInt("Largest score", 1234);
        StartGame();
        Assert.Equal(": 1234", Text("TextBestScore"));
    }

    [Fact]
    public void Cheats_ThreeStarsEverywhereAnd999999()
    {
        StartGame();
        // Cheats also write three stars to keys of other worlds, such as Extreme_3.
        Play("tap Cheats", "wait 0.1");
        Assert.Equal(999999, PlayerPrefs.GetInt("Largest score"));
        Assert.Equal(3, PlayerPrefs.GetInt("Episode 1_0"));
        Assert.Equal(3, PlayerPrefs.GetInt("Extreme_3"));
        Assert.Empty(Engine.Errors);
    }

    // ---- rules ----------------------------------------------------------------------------

    /// <summary>Mission j opens once mission j-1 of the same world has progress; outside world 0
    /// button "n" is mission n-1. Worlds above 2 share world 2's look but not its progress.</summary>
    [Theory]
    [InlineData(0, "Episode 1")]
    [InlineData(3, "Easy")]
    public void MissionUnlock_NeedsProgressOfThePreviousMissionOfThatWorld(int world, string key)
    {
        // Outside world 0, buttons are named one above the mission index, so o shifts every name.
        // In world 3, for example, mission 1 is button 2.
        int o = world == 0 ? 0 : 1;
        PlayerPrefs.SetInt(key + "_0", 2);
        PlayerPrefs.SetInt(key + "_1", 1);
        // This is world 2's progress at missions 2 and 3. World 3 shares its look, so its closed
        // button for mission 3 shows that it does not read these keys.
        PlayerPrefs.SetInt("Episode 3_2", 3);
        PlayerPrefs.SetInt("Episode 3_3", 3);
        StartGame();
        Play("tap biome " + world);
        Assert.Equal(2, Stars((0 + o).ToString()));
        Assert.Equal(1, Stars((1 + o).ToString()));
        Assert.True(On((1 + o).ToString()));
        Assert.True(On((2 + o).ToString()));
        Assert.False(On((3 + o).ToString()));
        Assert.Equal(0, Stars((3 + o).ToString()));
        if (o == 1)
            Assert.False(Active("0"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Worlds 1 and 2 stay closed until opened, whichever bought plane is on show.</summary>
    [Theory]
    [InlineData("110", 1, 0, "wait 0.1")]                               // saved plane restored
    [InlineData("100", 0, 0, "swipe left|wait 1|swipe right|wait 1")]  // chosen by swipes
    [InlineData("100", 1, 1000, "tap Lock")]                            // just bought
    public void LockedWorlds_StayClosed_WithABoughtPlane(string bought, int plane, int coins, string commands)
    {
        PlayerPrefs.SetString("bought plane", bought);
        PlayerPrefs.SetInt("Current Plane", plane);
        PlayerPrefs.SetInt("Largest score", coins);
        StartGame();
        // Each case holds its commands as one string joined by '|'.
        Play(commands.Split('|'));
        Assert.True(On("biome 0"));
        Assert.False(On("biome 1"));
        Assert.False(On("biome 2"));
    }

    /// <summary>"bought plane": one digit per plane; default "100"; missing digits are not bought.</summary>
    [Theory]
    [InlineData("1", 1, false)]
    [InlineData("101", 2, true)]
    public void BoughtPlaneString_OneDigitPerPlane(string saved, int plane, bool bought)
    {
        PlayerPrefs.SetString("bought plane", saved);
        PlayerPrefs.SetInt("Current Plane", plane);
        StartGame();
        Assert.Equal(bought, On("biome 0"));
        // The expected price is looked up by plane index: 1000 for plane 1 and 3000 for plane 2,
        // while an owned plane shows none. "1" has no digit for plane 1, so that plane counts as
        // not bought.
        Assert.Equal(bought ? "" : new[] { "0", "1000", "3000" }[plane], Text("Price"));
    }
}
