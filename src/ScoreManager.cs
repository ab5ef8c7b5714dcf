/*
 * Keeps a running score and a bonus, and animates both on TextMeshPro labels. AddScore raises
 * presentScore at once while ScoreCoroutine counts the shown number up toward it each frame, and
 * ScoreHighlight swells the score font and raises countingSpeedMultiplier, which the counter
 * reads. AddBonus either adds to the bonus or, once MissionManager reports no residue blocks,
 * grades the coins left over. It then restarts BonusHightLight, which plays a biome sound, grows
 * the bonus text and hands off to DecreaseAlpha to fade it. Awake sets the static Instance and
 * registers with AchievementManager before anything else runs.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public int presentScore;
    public int bonus;
    public int leftCoins;
    public int catchCoins;
    public bool isExelent;

    public TextMeshProUGUI pointsText;

    public TextMeshProUGUI bonusText;

    /// <summary>
    /// Handles of running coroutines, kept so a new highlight or fade can stop the previous one
    /// first; scoreCounting is null while no count-up is running.
    /// </summary>
    private Coroutine scoreCounting, scoreHighlight, bonusHighLight, bonusDeductCounting, bonusFade;
    
    private AchievementManager achievementManager_Script;
    private Block blockScript;
    private MissionManager missionManagerScript;

    private static ScoreManager _Instance;
    public static ScoreManager Instance { get { return _Instance; } }

    private const float countingSpeed = 80;
    private int currentBiome;
    /// <summary>
    /// Shared by both highlight coroutines and ScoreCoroutine: a highlight sets it above 1 to speed
    /// up counting and puts it back to 1 when it ends.
    /// </summary>
    private float countingSpeedMultiplier = 1;
    private string baseText = "SCORE:";

    void Awake()
    {
        // The last instance to wake is the one Instance points to.
        _Instance = this;
        presentScore = 0;

        achievementManager_Script = GameObject.Find("GamePrefsManager").GetComponent<AchievementManager>();
        achievementManager_Script.SetScoreManager(this);
    }

    void Start()
    {
        missionManagerScript = Camera.main.GetComponent<MissionManager>();
        blockScript = transform.parent.GetComponent<Block>();
        pointsText.text = presentScore.ToString();
        bonusText.text = string.Empty;
        // Read once, so the bonus sound switch uses the biome in effect at Start.
        currentBiome = (int)GameOptions.Instance.GetBiome();
    }

    public void ResetBonus()
    {
        bonus = 0;
    }

    public void AddBonus(int bonusValue)
    {
        //if the mission is complete...
        if (MissionManager.Instance.residueBlocks < 1)
        {
            // Grading: 0 or fewer coins left gives EXCELLENT, 1 to 10 gives GOOD, more than 10
            // clears the text; for example leftCoins = 7 shows GOOD with isExelent false.
            if (leftCoins <= 0)
            {
                bonusText.text = "EXCELLENT";
                isExelent = true;
            }
            else if (leftCoins >= 1 && leftCoins <= 10)
            {
                bonusText.text = "GOOD";
                isExelent = false;
            }  
            else
            { 
                bonusText.text = string.Empty;
                isExelent = false;
            }
        }
        else //...just add score
        {
            //add bonus
            bonus += bonusValue;

            // A total of zero or less leaves the previous bonus text as it was.
            if (bonus > 0)
            {
                if (missionManagerScript.residueBlocks > 0) bonusText.text = "+" + bonus.ToString();
                else bonusText.text = string.Empty;
            }
        }

        // Both are stopped so an earlier fade cannot keep lowering alpha while the new highlight
        // sets it back to 1.
        if (bonusHighLight != null) StopCoroutine(bonusHighLight);
        if (bonusFade != null) StopCoroutine(bonusFade);

        bonusHighLight = StartCoroutine(BonusHightLight(0.5f));
    }

    IEnumerator BonusHightLight(float time)
    {
        yield return new WaitForSeconds(0.25f);

        switch (currentBiome)
        {    
            case (int)GameOptions.GameBiome.FirstGameBiome: AudioContainer.PlaySound(SoundType.FirstWorldBonusSound); break;
            case (int)GameOptions.GameBiome.SecondGameBiome: AudioContainer.PlaySound(SoundType.SecondWorldBonusSound); break;
            case (int)GameOptions.GameBiome.ThirdGameBiome: AudioContainer.PlaySound(SoundType.ThirdWorldBonusSound); break;
        }

        bonusText.gameObject.SetActive(true);
        Color textColor = bonusText.color;
        textColor.a = 1f;
        bonusText.color = textColor;
        // The font grows from 1 to 144 over time seconds along SmoothStep; at t = 0 the cast gives
        // 0, so the next line clamps it to 1.
        bonusText.fontSize = 1;
        const int fontSize = 144;
        countingSpeedMultiplier = 1;
        float startTime = Time.time;

        while (true)
        {
            float t = (Time.time - startTime) / time;

            // Counting speeds up from 1x to 2x while the bonus grows.
            countingSpeedMultiplier = 1 + t;
            bonusText.fontSize = (int)(fontSize * (Mathf.SmoothStep(0, 1, t)));
            bonusText.fontSize = bonusText.fontSize < 1 ? 1 : bonusText.fontSize;

            // Once t passes 1 the growth ends and the fade starts: it waits 0.4 s, then fades over
            // 0.4 s.
            if (t > 1)
            {
                countingSpeedMultiplier = 1;
                bonusFade = StartCoroutine(DecreaseAlpha(0.4f, 0.4f));
                break;
            }

            yield return null;
        }
    }

    IEnumerator DecreaseAlpha(float timeDelay, float timeDisappering)
    {
        Color textColor = this.bonusText.color;
        float pastTime = timeDisappering;

        while (true)
        {
            timeDelay -= Time.deltaTime;

            if (timeDelay <= 0)
            {
                pastTime -= Time.deltaTime;

                // t falls from 1 to 0 over timeDisappering, so alpha eases from opaque to clear.
                // Time.deltaTime is scaled, so at a timeScale near zero the fade would stall; the
                // loop exits instead and leaves alpha where it is.
                float t = pastTime / timeDisappering;
                float alpha = Mathf.SmoothStep(0, 1, t);
                textColor.a = alpha;

                bonusText.color = textColor;

                if (t < 0 || Time.timeScale <= 0.1f)
                {
                    break;
                }
            }

            yield return null;
        }
    }

    public void AddScore(int score, int catchCoins)
    {
        // Only one count-up runs at a time; later calls just raise presentScore, which the running
        // counter reads every frame.
        if (scoreCounting == null)
        {
            scoreCounting = StartCoroutine(ScoreCoroutine(presentScore));
        }

        if(scoreHighlight != null) StopCoroutine(scoreHighlight);

        scoreHighlight = StartCoroutine(ScoreHighlight(0.5f));

        // The counter was started from the old value and yields before it reads presentScore, so
        // it counts up to this new total.
        presentScore += score;
        this.catchCoins += catchCoins;
    }

    IEnumerator ScoreHighlight(float time)
    {
        const int fontSize = 80;
        countingSpeedMultiplier = 2;
        float startTime = Time.time;

        while (true)
        {
            float t = (Time.time - startTime) / time;

            // The multiplier falls from 2 to 1 over time, and the font scales with it; halfway, at
            // t = 0.5, it is 1.5 and the size is 120.
            countingSpeedMultiplier = 2f - t;
            pointsText.fontSize = (int)(fontSize * countingSpeedMultiplier);

            if (t > 1)
            {
                pointsText.fontSize = fontSize;
                countingSpeedMultiplier = 1;
                break;
            }

            yield return null;
        }
    }

    IEnumerator ScoreCoroutine(int startCounting)
    {
        float displayedScore = startCounting;

        while (true)
        {
            yield return null;

            // At multiplier 1 this adds 80 points per second, about 1.33 per frame at 60 fps.
            // Overshooting snaps the label to the exact presentScore.
            displayedScore += countingSpeed * countingSpeedMultiplier * Time.deltaTime;

            if (displayedScore > presentScore)
            {
                pointsText.text = presentScore.ToString();
                break;
            }

            int intDisplayedScore = (int)displayedScore;
            pointsText.text = intDisplayedScore.ToString();
        }

        // Clearing the handle lets the next AddScore start a fresh count-up.
        scoreCounting = null;
    }
}
