/*
 * Runs a mission in the plane scene. Awake loads the mission and its biome art. As this object
 * moves right, Update spawns the mission's blocks one at a time at the right screen edge,
 * sometimes adds a magnet after a block, and places an end border once the last block is out.
 * Spawning is paced by distanceToBlock, which CreateBlock and each block's OnCreate callback
 * raise. When CountMonets is called, it grades the score into stars, saves progress and animates
 * the final score counting up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MissionManager : MonoBehaviour {
    public static readonly string[] biomeNames = {
            "grass",
            "snow",
            "lava"
    };
    
    [Range(0, 1)]
    public float chanceMagnetSpawn;
    [Range(0, 1)]
    public float chanceSpawnRotationThing;
    [Space(10)]
    public GameObject[] SimpleBlocks;
    [Space(10)]
    public Material[] backMaterials;
    public Sprite[] biomeSprite;
    [Space(10)]
    public GameObject[] Background;
    public GameObject RotationThings;
    public GameObject Magnet;
    public Collider2D endMissionBorder;

    [Header("Star Settings")]
    [Space(10)]
    public int FirstStarCost;
    public int SecondStarCost;
    public int ThirdStarCost;

    public Animator[] animProp;
    public GameObject[] propellersInTheEnd;
    public Text finalScore;

    private float animSpeed = 0.8f;
    private int idAnimProp = Animator.StringToHash("AnimSpeed");
    private int idEndAnim = Animator.StringToHash("EndAnim");

    private Vector2 edgePos = new Vector2(Screen.width, 0);
    private bool atOnce = true;
    private int currentBiome;
    private int[] newBlocksDif;
    private int[] oldBlocksDif;

    private string currentBlock = String.Empty;

    [HideInInspector]
    public int residueBlocks;

    private double savedTime;
    private GameObject background;
    private bool endMission;
    private bool isCreated;
    private float missionEndPositionX;

    private int missionNum;
    private int blocksQuantity;
    private int easyNecessaryUsedBlocks;
    private int normalNecessaryUsedBlocks;
    private int hardNecesarryUsedBlocks;
    private int starsQuantity;
    private int activeScene;

    private float distanceToBlock;
    private float LastXPosition;
    private int currentQueue;

    private ScreenFaderSE screenFaderScript;
    private SortingScript sortingScript;
    private ScoreManager scoreManager;
    private Camera cam;

    private Mission _mission;

    /// <summary>
    /// These are static so other scripts can read the outcome. Awake resets both because statics
    /// outlive a scene reload.
    /// </summary>
    public static bool victoryMission { get; private set; }
    public static bool playerOutOfTheEndMissionBorder { get; private set; }

    private Mission missionScript {
        get { return _mission; }
        set { _mission = value; }
    }

    private static MissionManager _Instance;
    public static MissionManager Instance { get { return _Instance; } }

    private Mission GetMission(Biome biome, int number) {
        return ManagerScript.GetMission(biome, number);
    }

    void Awake() {
        _Instance = this;
        playerOutOfTheEndMissionBorder = false;
        victoryMission = false;
        missionNum = GameOptions.Instance.GetMissionNumber();
        missionScript = GetMission(GameOptions.Instance.GetBiome(), missionNum);
        cam = Camera.main;
        // Biome values above 2 fall back to 0, which keeps the index inside the three-entry
        // biomeNames.
        currentBiome = ((int)GameOptions.Instance.GetBiome()) > 2 ? 0 : (int)GameOptions.Instance.GetBiome();
        biomeSprite = Resources.LoadAll<Sprite>(biomeNames[currentBiome]);
        ChangeParallax(0, Background[currentBiome]);
        newBlocksDif = missionScript.NewBlockArray();
        oldBlocksDif = missionScript.OldBlockArray();
        activeScene = SceneManager.GetActiveScene().buildIndex;
    }


    void Start() {
        PlayerPrefs.SetInt("Current Biome", currentBiome); 
        // While distanceToBlock is still 0, the first block spawns once this object has moved 5
        // units right.
        LastXPosition = transform.position.x + 5;
        screenFaderScript = GameObject.Find("Screen Fader").GetComponent<ScreenFaderSE>();
        scoreManager = GameObject.Find("Score").GetComponent<ScoreManager>();
        blocksQuantity = missionScript.blocksQuantity;
        easyNecessaryUsedBlocks = missionScript.newEasyBlocks;
        normalNecessaryUsedBlocks = missionScript.newNormalBlocks;
        hardNecesarryUsedBlocks = missionScript.newHardBlocks;
        FirstStarCost = missionScript.firstStarCost;
        SecondStarCost = missionScript.secondStarCost;
        ThirdStarCost = missionScript.thirdStarCost;
        residueBlocks = blocksQuantity;

        // This is the ordered list of block indices to spawn; SpawnBlock walks it with
        // currentQueue.
        indexesUsedBlocks = BlocksController.Instance.LoadUsedBlocksIndex(missionScript, (int)GameOptions.Instance.GetBiome(), missionNum);
    }

    void Update() {
        if (!endMission) {
            if (activeScene == (int)SubMenuCases.plane) {
                // distanceToBlock is reset to 0 before CreateBlock adds the mission gap and the
                // new block's OnCreate adds its dist, so the next spawn waits for gap plus dist.
                if (transform.position.x - LastXPosition >= distanceToBlock) {
                    Vector3 edgePosition = cam.ScreenToWorldPoint(edgePos);
                    distanceToBlock = 0;
                    LastXPosition = transform.position.x;
                    Block block = SpawnBlock(edgePosition);
                    // The float is passed by value, so later OnBlockSpawn additions do not reach
                    // the coroutine.
                    StartCoroutine(WaitFrame(edgePosition.x, distanceToBlock, block));
                }
            }
        }
        else {
            // atOnce limits the border to a single instance. It is placed distanceToBlock past the
            // right edge on the first frame after the last block spawns.
            if (atOnce) {
                if (activeScene == (int)SubMenuCases.plane) {
                    Vector3 edgePosition = cam.ScreenToWorldPoint(edgePos);
                    Instantiate(endMissionBorder, new Vector3(edgePosition.x + distanceToBlock, 0, .15f), Quaternion.identity);
                }
                atOnce = false;
            }
        }
    }

    /// <summary>
    /// block.dist is read only after the end of the frame and the next physics step. The magnet
    /// goes at the edge x plus that dist plus half of the passed distance.
    /// </summary>
    IEnumerator WaitFrame(float newPos, float distanceToBlock, Block block) {
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate();
        SpawnMagnet(newPos + block.dist + distanceToBlock / 2);
    }

    int[] indexesUsedBlocks;
    int numCurrentBlock;

    /// <summary>
    /// A negative index spawns block |index| turned 180 degrees about Y; for example, -3 gives
    /// block 3 mirrored. Each call consumes the next entry.
    /// </summary>
    Block SpawnBlock(Vector3 newPos) {
        int typeNum = indexesUsedBlocks[currentQueue++];

        GameObject block = BlocksController.Instance.GetBlock(Mathf.Abs(typeNum));

        int rot = typeNum < 0 ? 180 : 0;
        GameObject tempObj = CreateBlock(new Vector3(newPos.x, 0, 0.03f), block, Quaternion.Euler(0, rot, 0));
        tempObj.GetComponent<SortingScript>().ChangeBiome(currentBiome);
        return tempObj.GetComponent<Block>();
    }

    void ChangeParallax(float posX, GameObject gObject) {
        Vector3 startPosition = new Vector3(posX, -.8f, 0.7f);
        background = Instantiate(gObject, startPosition, Quaternion.identity);
        background.GetComponent<SortingParallaxScript>().ChangeParallaxBiome(currentBiome);
    }

    GameObject CreateBlock(Vector3 pos, GameObject block, Quaternion rot) {
        // With 3 blocks, residueBlocks goes 3, 2, 1, 0, and the third call sets endMission, which
        // stops spawning.
        residueBlocks--;

        if (residueBlocks < 1) {
            endMission = true;
        }

        GameObject tempObj = Instantiate(block, pos, rot);
        Block blockTemp = tempObj.GetComponent<Block>();
        blockTemp.OnCreate = OnBlockSpawn;
        distanceToBlock += missionScript.distanceBetweenBlocks;
        return tempObj;
    }

    void OnBlockSpawn(Block block) {
        distanceToBlock += block.dist;
    }

    void SpawnMagnet(float posX) {
        float chanseSpawnMagnet = UnityEngine.Random.value;
        // y falls between -2 and 1.5.
        float yPos = UnityEngine.Random.Range(1.5f, -2f);
        float zPos = 0.01f;

        // No magnet follows the final block, because residueBlocks is then 0. Otherwise a magnet
        // appears with probability chanceMagnetSpawn.
        if (residueBlocks < blocksQuantity && residueBlocks > 0 && chanseSpawnMagnet <= chanceMagnetSpawn) {
            Instantiate(Magnet, new Vector3((posX), yPos, zPos), Quaternion.identity);
        }
    }

    /// <summary>
    /// This runs from the player's end-mission event. Reaching FirstStarCost counts as a win: stars
    /// are graded, progress is saved, and the score is added to the running total kept under the
    /// Largest score key.
    /// </summary>
    public void CountMonets() {
        playerOutOfTheEndMissionBorder = true;
        FollowWaypointsScript.Instance.GotNoPointsToFollow = true;

        if (scoreManager.presentScore >= FirstStarCost) {
            victoryMission = true;
            FinalStars();
            GamePrefsManager.SetPlayerProgress((int)GameOptions.Instance.GetBiome(), missionNum, starsQuantity);
            int largestScore = PlayerPrefs.GetInt("Largest score");
            int newLargestScore = scoreManager.presentScore + largestScore;
            PlayerPrefs.SetInt("Largest score", newLargestScore);
        }
        else {
            victoryMission = false;
        }
        StartCoroutine(CountMonetsExecutor());
    }

    /// <summary>
    /// Picks the highest threshold the score reaches; a score exactly on a threshold earns it.
    /// </summary>
    void FinalStars() {
        if (scoreManager.presentScore >= ThirdStarCost) {
            starsQuantity = 3;
        }
        else if (scoreManager.presentScore >= SecondStarCost) {
            starsQuantity = 2;
        }
        else if (scoreManager.presentScore >= FirstStarCost) {
            starsQuantity = 1;
        }
        else
            starsQuantity = 0;
    }

    IEnumerator CountMonetsExecutor() {
        yield return new WaitForSeconds(0.1f);
        yield return AchievementManager.Instance.Delay(2.5f);

        if (screenFaderScript.screenClear) {
            screenFaderScript.Fader(0.3f, new Color(0, 0, 0, 0.4f), false);
        }
        AudioSource countSound = AudioContainer.PlaySound(SoundType.CountSound);
        countSound.loop = true;

        bool done = false;
        double counted = 0;
        savedTime = Time.realtimeSinceStartup;
        while (!done) {
            yield return null;
            // Real time is used, so the counting speed ignores Time.timeScale.
            double deltaTime = Time.realtimeSinceStartup - savedTime;
            savedTime = Time.realtimeSinceStartup;

            float newScore = scoreManager.presentScore;
            // Adding score*deltaTime/2 each frame makes any score take about two seconds. For
            // example, 1000 at 0.02 s per frame adds 10 per frame over 100 frames. A score of 0
            // finishes on the first pass, because 0 <= 0.
            double incScoreValue = (newScore * deltaTime / 2);

            if (scoreManager.presentScore >= counted && !done) {
                counted += incScoreValue;
                int tempScore = (int)counted;
                finalScore.text = tempScore.ToString();
                // counted can overshoot, so the label is set to the exact score at the end.
                if (scoreManager.presentScore <= tempScore) {
                    done = true;
                    countSound.Stop();
                    finalScore.text = scoreManager.presentScore.ToString();
                }
            }

            // Each propeller turns on, with its sound, on the first frame counted passes its
            // threshold. The activeInHierarchy check stops the sound from repeating.
            if (counted > FirstStarCost && !propellersInTheEnd[0].activeInHierarchy) {
                    propellersInTheEnd[0].SetActive(true);
                    AudioContainer.PlaySound(SoundType.PropellerSound);
            }
            if (counted > SecondStarCost && !propellersInTheEnd[1].activeInHierarchy) {
                    propellersInTheEnd[1].SetActive(true);
                    AudioContainer.PlaySound(SoundType.PropellerSound);
            }
            if (counted > ThirdStarCost && !propellersInTheEnd[2].activeInHierarchy) {
                    propellersInTheEnd[2].SetActive(true);
                   AudioContainer.PlaySound(SoundType.PropellerSound);
            }
        }
        foreach (Animator anim in animProp) {
            anim.SetBool(idEndAnim, true);
        }
    }
}
