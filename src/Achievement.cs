using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the eight achievement kinds that AchievementManager holds. Each kind counts its own
/// result, keeps its lifetime total in PlayerPrefs under its class name, and saves the highest tier
/// reached under its class name + " tier". The menu's grid reads them by row (tier) index.
/// </summary>
public abstract class Achievement
{
    /// <summary>
    /// The kind's sprites, one per tier.
    /// </summary>
    protected abstract Sprite[] spriteAchieve { get; }

    /// <summary>
    /// The result needed for each tier, lowest first.
    /// </summary>
    protected abstract int[] records { get; }

    /// <summary>
    /// The count reached by the last FinalCount.
    /// </summary>
    protected abstract int result { get; }

    /// <summary>
    /// True when the last FinalCount reached a new tier.
    /// </summary>
    public abstract bool achieved { get; }

    /// <summary>
    /// The popup text: the kind's name and its result.
    /// </summary>
    protected abstract string achievementText { get; }

    /// <summary>
    /// Counts the result of the run and saves a tier newly reached.
    /// </summary>
    public abstract void FinalCount();

    /// <summary>
    /// All achievement sprites, held by the scene's AchievementManager; kinds index them 0..39.
    /// </summary>
    protected Sprite[] sprite
    {
        get { return AchievementManager.Instance.achievementSprites; }
    }

    protected Scene scene
    {
        get { return SceneManager.GetActiveScene(); }
    }

    string tierKey
    {
        get { return GetType().Name + " tier"; }
    }

    /// <summary>
    /// Saves the tier when it is higher than the saved one (none saved reads as -1). Returns true
    /// only for a newly reached tier, which the manager then shows.
    /// </summary>
    protected bool SavePassedAchievement(int tier)
    {
        if (PlayerPrefs.GetInt(tierKey, -1) >= tier)
            return false;

        PlayerPrefs.SetInt(tierKey, tier);
        return true;
    }

    public string ReturnClassName(int index)
    {
        return GetType().Name.ToUpper();
    }

    /// <summary>
    /// Progress toward records[index] from the total kept under the class name, 0..100; 0 past
    /// the kind's records.
    /// </summary>
    public virtual int ReturnRecordInPercent(int index)
    {
        if (index < 0 || index >= records.Length)
            return 0;

        int total = PlayerPrefs.GetInt(GetType().Name, 0);
        return System.Math.Min(100, total * 100 / records[index]);
    }

    /// <summary>
    /// True when tier index was reached; a negative index is always achieved.
    /// </summary>
    public virtual bool IsAchieved(int index)
    {
        if (index < 0)
            return true;

        return PlayerPrefs.GetInt(tierKey, -1) >= index;
    }

    /// <summary>
    /// The tier's sprite, or null past the kind's sprites (the menu then hides that slot).
    /// </summary>
    public Sprite ReturnSpriteAchieve(int index)
    {
        return index >= 0 && index < spriteAchieve.Length ? spriteAchieve[index] : null;
    }

    public string ReturnAchievementText()
    {
        return achievementText;
    }

    /// <summary>
    /// The sprite of the highest tier whose record the result reaches, or null below the first.
    /// </summary>
    public Sprite ReturnCurrentSprite()
    {
        for (int i = records.Length - 1; i >= 0; i--)
        {
            if (records[i] <= result)
                return ReturnSpriteAchieve(i);
        }
        return null;
    }
}
