/*
 * Spawns the selected plane when a scene starts, starts missions through the persistent
 * GameOptions and loadingSpecialView, and stores the best score and per-mission star counts in
 * PlayerPrefs. The static progress methods forward to whichever instance last ran Awake.
 */
using UnityEngine;

public class GamePrefsManager: MonoBehaviour
{

    public static GamePrefsManager _Instance;

    public LoadingSpecialView loadingSpecialView;

    public GameObject[] plane;

    int currentPlane;

    GameObject startPosition;

    /// <summary>
    /// PlayerPrefs key for the best score; BestScore and SaveScore read 0 while the key has never
    /// been written.
    /// </summary>
    string bestScore = "Largest score";

    /// <summary>
    /// Key prefixes indexed by biome number, so biomeCase must be 0 to 6; biome 0 with mission 3
    /// gives the key "Episode 1_3".
    /// </summary>
    string[] biomes = {
        "Episode 1",
        "Episode 2",
        "Episode 3",
        "Easy",
        "Normal",
        "Hard",
        "Extreme"
    };

    public static GamePrefsManager Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        _Instance = this;

        startPosition = GameObject.Find("Start position");

        // Only scenes with a "Start position" object get a plane; MenuManager.currentPlane indexes
        // the plane array and is also saved under "Current Plane".
        if (startPosition)
        {
            currentPlane = MenuManager.currentPlane;

            PlayerPrefs.SetInt("Current Plane", currentPlane);

            Instantiate(plane[currentPlane], startPosition.transform.position, Quaternion.identity);
        }
    }

    public void StartGame()
    {
        LoadMission(MenuManager.currentBiome, SubMenuManager.missionNum);
    }

    public void LoadMission(int biome, int missionNum)
    {
        GameOptions.Instance.SetBiome((Biome)biome);
        GameOptions.Instance.SetMissionNumber(missionNum);
        // Biome 0 with mission 0 loads the pressToStart scene; every other pair loads the plane
        // scene.
        if ((biome == 0) && (missionNum == 0))
        {
            loadingSpecialView.LoadScene((int)SubMenuCases.pressToStart);
        }
        else
        {
            loadingSpecialView.LoadScene((int)SubMenuCases.plane);
        }
    }



    public void SaveScore()
    {
        var presentScore = GameObject.Find("Score").GetComponent<ScoreManager>().presentScore;
        if (PlayerPrefs.GetInt(bestScore) < presentScore)
        {
            PlayerPrefs.SetInt(bestScore, presentScore);
        }
    }

    public int BestScore()
    {
        return PlayerPrefs.GetInt(bestScore);
    }


    public static void SetPlayerProgress(int biomeCase, int missionNumber, int starsQuantity)
    {
        Instance.PrivateSetPlayerProgress(biomeCase, missionNumber, starsQuantity);
    }

    public static int GetPlayerProgress(int biomeCase, int missionNumber)
    {
        return Instance.PrivateGetPlayerProgress(biomeCase, missionNumber);
    }

    void PrivateSetPlayerProgress(int biomeCase, int missionNumber, int starsQuantity)
    {
        // Keeps the best result: a lower star count is ignored and an equal or higher one is
        // written, so a stored 2 followed by 1 stays 2.
        if (GetPlayerProgress(biomeCase, missionNumber) > starsQuantity)
        {
            return;
        }
        PlayerPrefs.SetInt(biomes[biomeCase] + "_" + missionNumber, starsQuantity);
    }

    int PrivateGetPlayerProgress(int biomeCase, int missionNumber)
    {
        return PlayerPrefs.GetInt(biomes[biomeCase] + "_" + missionNumber, 0);
    }

    public void Cheats()
    {
        int biome_count = (int)Biome.Extreme + 1;
        for (int i = 0; i < biome_count; i++)
        {
            for (int j = 0; j < ManagerScript.MissionCount((Biome)i); j++)
            {
                SetPlayerProgress(i, j, 3);
            }
        }
        PlayerPrefs.SetInt(bestScore, 999999);
    }
}
