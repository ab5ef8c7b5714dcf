/*
 * Holds the chosen biome and mission number on one object that survives scene loads, so values set
 * before a scene change can still be read afterwards; it also keeps the screen from sleeping.
 */
using UnityEngine;

public class GameOptions: MonoBehaviour
{

    /// <summary>
    /// The three worlds with their own art and sounds, numbered as Biome.
    /// </summary>
    public enum GameBiome { FirstGameBiome, SecondGameBiome, ThirdGameBiome }

    public static GameOptions Instance;
    private Biome biome;
    private int missionNumber;

    void Awake()
    {
        // A second copy destroys itself at once, so the first instance and its stored values stay
        // in use.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }

    public void SetMissionNumber(int missionNumber)
    {
        this.missionNumber = missionNumber;

    }



    public int GetMissionNumber()
    {
        return this.missionNumber;
    }

    public void SetBiome(Biome b)
    {
        this.biome = b;
    }

    public Biome GetBiome()
    {
        return this.biome;
    }

}
