using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the eight achievements (on "GamePrefsManager" in every scene), hands them the objects
/// they count from, and shows the ones newly reached: at the end of a mission through its own
/// popup, in the menu through MenuManager's.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance;

    /// <summary>
    /// In the order of the menu's grid columns and of their sprite indexes (0..39). Created by the
    /// field initializer, so they exist before Awake, when Player.Awake may already call in.
    /// </summary>
    [System.NonSerialized]
    public Achievement[] achievements = {
        new Explorer(),
        new Miner(),
        new Aviator(),
        new Pathfinder(),
        new Magneto(),
        new Adventurer(),
        new Loop(),
        new Perfectionist()
    };

    /// <summary>
    /// Every achievement sprite, in the kinds' index order.
    /// </summary>
    public Sprite[] achievementSprites;

    [Header("Mission popup")]
    public Text achievementText;
    public Image achievementImage;

    private MenuManager menuManager;

    // Bought planes counted last frame in the menu; -1 before the first count.
    private int boughtPlanes = -1;

    void Awake()
    {
        Instance = this;
    }

    public void SetPlayer_Script(Player player)
    {
        Kind<Loop>().Init(player);
        Kind<Magneto>().Init(player);
    }

    public void SetScoreManager(ScoreManager scoreManager)
    {
        Kind<Miner>().Init(scoreManager);
        Kind<Perfectionist>().Init(scoreManager);
    }

    public void SetMenuManager(MenuManager menuManager)
    {
        this.menuManager = menuManager;
        Kind<Aviator>().Init(menuManager);
    }

    void FixedUpdate()
    {
        // Loops are counted on every physics step while a plane flies.
        Kind<Loop>().TrackAchieve();
    }

    void Update()
    {
        if (menuManager == null || menuManager.boughtPlane == null)
            return;

        // In the menu Aviator is counted again whenever the bought planes change; the first count
        // is only remembered.
        int bought = menuManager.boughtPlane.Count(isBought => isBought);
        if (boughtPlanes < 0 || bought == boughtPlanes)
        {
            boughtPlanes = bought;
            return;
        }
        boughtPlanes = bought;

        Aviator aviator = Kind<Aviator>();
        aviator.TrackAchieve();
        aviator.FinalCount();
        if (aviator.achieved)
            menuManager.OpeningWorld(aviator.ReturnAchievementText(), aviator.ReturnCurrentSprite());
    }

    /// <summary>
    /// Yielded by MissionManager at the end of a mission: counts every achievement once and shows
    /// the first one newly reached until time seconds (real time) are up.
    /// </summary>
    public IEnumerator Delay(float time)
    {
        Achievement reached = null;
        foreach (Achievement achievement in achievements)
        {
            achievement.FinalCount();
            if (reached == null && achievement.achieved)
                reached = achievement;
        }

        if (reached != null)
            ShowPopup(reached, true);

        yield return new WaitForSecondsRealtime(time);

        if (reached != null)
            ShowPopup(reached, false);
    }

    void ShowPopup(Achievement achievement, bool show)
    {
        if (show)
        {
            achievementText.text = achievement.ReturnAchievementText();
            achievementImage.sprite = achievement.ReturnCurrentSprite();
            AudioContainer.PlaySound(SoundType.AchievementSound);
        }
        achievementText.gameObject.SetActive(show);
        achievementImage.gameObject.SetActive(show);
    }

    T Kind<T>() where T : Achievement
    {
        return achievements.OfType<T>().First();
    }
}
