/*
 * Runs the main menu scene: the player picks a plane by swipe or arrow, buys locked planes with
 * the saved "Largest score", opens a world's mission submenu, views achievements or credits,
 * toggles sound, and uses Android Back. Start calls Initiation, which reads PlayerPrefs, finds
 * named objects inside mainMenuButtons, labels each world button with its open-mission count,
 * caches submenu components, subscribes to swipe events and then steps to the saved plane. After
 * each plane change or purchase, PriceManager, BiomeButtonManager and OpenWorld run again to
 * refresh the lock overlay, the world buttons and world unlocking. These methods share the fields
 * currentPlane, currentBiome, boughtPlane, isPreviousLock, infoState and countEsc. Any method that
 * uses a cached UI reference needs Initiation to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class MenuManager : MonoBehaviour
{
    public GameObject[] planesArray;
    public GameObject[] biomesArray;
    /// <summary>
    /// Holds one price per plane, matched by index. PriceManager reads the entry whose index equals
    /// the centred plane's index.
    /// </summary>
    public int[] priceArray;
    /// <summary>
    /// OpenWorld reads only entries 0 and 1. Each is a count of missions with positive progress
    /// over all worlds, and reaching it opens the next world.
    /// </summary>
    public int[] requiredMissionsToOpenWorld; 
    public GameObject[] mainMenuButtons;
    /// <summary>
    /// Update checks the element at index 1 to tell whether the mission submenu is open.
    /// ShowAchievements shows the last element as the home button.
    /// </summary>
    [Header("Home must be last in array")]
    public GameObject[] subMenuButtons;
    [Space(10)]
    public GameObject achievementButton;
    public Button infoButton;

    public GameObject[] achievementsList;
    public Sprite enabledAudio;
    public Sprite disabledAudio;
   
    /// <summary>
    /// Static index into planesArray. Initiation resets it to 0 and then steps it right to the
    /// saved "Current Plane". A slide changes it only after its animation ends.
    /// </summary>
    public static int currentPlane;
    /// <summary>
    /// Static world index. Awake loads it, and the world buttons overwrite it before the submenu
    /// opens. ChangeMenuButtons derives the submenu slot count and colours from it.
    /// </summary>
    public static int currentBiome;
    /// <summary>
    /// Submenu colours are indexed by currentBiome for worlds 0 to 2. Worlds 3 and up use entry 0
    /// of both arrays.
    /// </summary>
    public Color[] textColors;
    public Color[] outLineColors;

    /// <summary>
    /// Title colours for the four achievement classes, indexed by class, with a matching outline
    /// colour in the next array.
    /// </summary>
    Color[] textColor = { new Color(222 / 255f, 138 / 255f, 90 / 255f),
        new Color(198 / 255f, 195 / 255f, 198 / 255f),
        new Color(247 / 255f, 199 / 255f, 8 / 255f),
        new Color(189 / 255f, 146 / 255f, 247 / 255f) };
    Color[] outlineColor = { new Color(128 / 255f, 63 / 255f, 33 / 255f),
        new Color(107 / 255f, 109 / 255f, 107 / 255f),
        new Color(146 / 255f, 111 / 255f, 5 / 255f),
        new Color(41 / 255f, 12 / 255f, 115 / 255f) };

    /// <summary>
    /// Holds one flag per plane, filled in Initiation so that its count equals planesArray.Length.
    /// It is saved as one '0'/'1' character per plane under "bought plane".
    /// </summary>
    [HideInInspector] public List<bool> boughtPlane; // shouldBeOpen plane

    ScreenFaderSE screenFaderSE;
    public GameObject subMenu;
    public GameObject achievementListObj;
    public GameObject achievement;
    public GameObject achievementPic;
    public Sprite[] spritesClosedWorld;
    public Sprite[] spritesOpenWorld;  
    [TextArea(1, 6)]
    public string infoText;

    /// <summary>
    /// These three arrays run parallel to subMenuButtons, with one cached component per slot.
    /// </summary>
    SubMenuManager[] submenuManager_Script;

    GameObject leftButPlane;
    GameObject rightButPlane;
    GameObject soundSettings;
    GameObject lockButton;

    Text priceText;
    Text notEnoughCoinText;
    Text attentionExitText;

    Text[] submenuButtonText;
    NicerOutline[] submenuButtonOutline;

    int currBiomeInPlaneMenu;

    /// <summary>
    /// Holds the world buttons, in the order they appear in mainMenuButtons among objects whose
    /// name contains "biome". That order must match the Biome values, because label texts and
    /// OpenWorld index it that way.
    /// </summary>
    GameObject[] buttonOfWorlds;

    AudioSource buttonSound;

    /// <summary>
    /// Awake overwrites this with the newest instance; Instance only reads it.
    /// </summary>
    static MenuManager _Instance = null;

    public static MenuManager Instance
    {
        get
        {
            return _Instance;
        }

    }

    /// <summary>
    /// Besides storing the instance, loads the saved world index, which defaults to 0 when none was
    /// saved.
    /// </summary>
    private void Awake()
    {
        _Instance = this;
        currentBiome = PlayerPrefs.GetInt("Current Biome", 0);
    }

    private void Start()
    {
        Initiation();
    }

    /// <summary>
    /// The order matters: lookups and caches first, then the swipe subscription and the price,
    /// arrow and world refreshes, and only then the replay of the saved plane, which depends on all
    /// of them.
    /// </summary>
    public void Initiation()
    {
        submenuManager_Script = new SubMenuManager[subMenuButtons.Length];
        submenuButtonText = new Text[subMenuButtons.Length];
        submenuButtonOutline = new NicerOutline[subMenuButtons.Length];
        boughtPlane = new List<bool>();

        for (int i = 0; i < planesArray.Length; i++)
        {
            // The default "100" marks the first plane as bought. Example with four planes and a
            // saved "101": the flags are true, false, true, false, since index 3 lies past the
            // string and reads as '0'.
            string buildString = PlayerPrefs.GetString("bought plane", "100");
            char boughtChar = i < buildString.Length ? buildString[i] : '0';
            int NumberFromChar = i < buildString.Length ? (int)Char.GetNumericValue(boughtChar) : 0;
            boughtPlane.Add(Convert.ToBoolean(NumberFromChar));
        }

        // Volume is stored as 0 or 1 and defaults to 1, which means on.
        AudioListener.volume = PlayerPrefs.GetInt("Volume", 1);

        // Single throws unless exactly one object in mainMenuButtons has the name, so each of
        // these names must be unique in that array.
        leftButPlane = mainMenuButtons.Single(go => go.name == "Left");
        rightButPlane = mainMenuButtons.Single(gO => gO.name == "Right");
        // Starts from the first plane; the saved plane is restored at the end of Initiation by
        // stepping right once per index.
        currentPlane = 0;

        soundSettings = mainMenuButtons.Single(go => go.name == "Sound Settings");
        lockButton = mainMenuButtons.Single(go => go.name == "Lock");
        priceText = mainMenuButtons.Single(go => go.name == "Price").GetComponent<Text>();
        attentionExitText = mainMenuButtons.Single(go => go.name == "Attention Exit").GetComponent<Text>();
        // The "not enough coins" text is the first child of the lock button.
        notEnoughCoinText = lockButton.transform.GetChild(0).GetComponent<Text>();

        screenFaderSE = Camera.main.GetComponent<ScreenFaderSE>();
        AchievementManager.Instance.SetMenuManager(this);

        Image audioImg = soundSettings.GetComponent<Image>();
        if (AudioListener.volume == 0)
            audioImg.sprite = disabledAudio;
        else
            audioImg.sprite = enabledAudio;

        // Every world background stays active. The saved one is placed at the origin and the rest
        // are moved to y 120.
        for (int i = 0; i < biomesArray.Length; i++)
        {
            if (i == PlayerPrefs.GetInt("Current Biome"))
            {
                biomesArray[i].transform.position = new Vector2(0, 0);
                biomesArray[i].SetActive(true);
            }
            else
            {
                biomesArray[i].transform.position = new Vector2(0, 120);
                biomesArray[i].SetActive(true);
            }   
        }

        // Counts the missions open in each of the seven worlds. Mission 0 is always open, and
        // mission j is open when mission j-1 has nonzero progress. Example: progress on missions 0
        // and 1 but not 2 opens missions 0, 1 and 2, so the label reads "3/N".
        int[] progressArray = new int[7];

        for (int i = 0; i < progressArray.Length; i++)
        {
            for (int j = 0; j < ManagerScript.MissionCount((Biome)i); j++)
            {
                bool isOpenMission = j == 0 ? true : GamePrefsManager.GetPlayerProgress(i, j - 1) != 0;
                if (isOpenMission)
                    progressArray[i]++;
            }
        }
        
        // The k-th "biome" button in mainMenuButtons gets the label of world k, shown as open
        // missions over total missions.
        buttonOfWorlds = new GameObject[7];
        int k = 0;
        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            if (mainMenuButtons[i].name.Contains("biome"))
            {
                buttonOfWorlds[k] = mainMenuButtons[i];
                Text text = mainMenuButtons[i].GetComponentInChildren<Text>();
                text.text = progressArray[k].ToString() + "/" + ManagerScript.MissionCount((Biome)k).ToString();
                k++;
            }
        }

        for (int i = 0; i < subMenuButtons.Length; i++)
        {
            submenuManager_Script[i] = subMenuButtons[i].GetComponent<SubMenuManager>();
            submenuButtonText[i] = subMenuButtons[i].GetComponentInChildren<Text>();
            submenuButtonOutline[i] = subMenuButtons[i].GetComponentInChildren<NicerOutline>();
        }

        // Init subscribes to the static swipe events, and OnDestroy unsubscribes so the events no
        // longer hold a destroyed menu.
        Init();
        PriceManager();
        PlaneButtonsManager();
        OpenWorld();

        // Steps right without animation once per saved index. Each step refreshes the price
        // overlay and the world buttons.
        int currPlane = PlayerPrefs.GetInt("Current Plane", 0);
        for (int i = 0; i < currPlane; i++)
        {
            SideSelectionImmediately(true);
        }
    }

    /// <summary>
    /// Only a single-finger touch counts; with zero or several touches this returns null.
    /// </summary>
    private Touch? getCurrentTouch()
    {
        if (Input.touchCount == 1)
            return Input.GetTouch(0);

        return null;
    }

    private bool getDown()
    {
        if (currentTouch.HasValue)
        {
            return currentTouch.Value.phase == TouchPhase.Began;
        }
        return false;
    }

    /// <summary>
    /// Refreshed at the start of every Update. The Anim coroutine reads it through getDown later in
    /// the same frame.
    /// </summary>
    Touch? currentTouch;

    private void Update()
    {
        currentTouch = getCurrentTouch();

        // While the credits are shown, any new tap closes them.
        if (infoState && getDown())
            InfoButton();



        // On Android the Back button arrives as KeyCode.Escape.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (infoState)
            {
                InfoButton();
                return;
            }

            // Back handling: the first press starts a two-second window and shows the exit hint
            // (not in the mission submenu, which Back closes). A second press inside that window
            // quits. A later press starts over as a first press.
            if (countEsc == 0)
            {
                lastPush = Time.time;
            }

            countEsc++;

            // Example: a press at 10 s sets the count to 1. A second press at 11.5 s makes it 2,
            // which quits. If the second press comes at 13 s instead, 3 s have passed, so the
            // count resets to 1 with lastPush at 13 s.
            if (Time.time - lastPush > 2.0f)
            {
                countEsc = 1;
                lastPush = Time.time;
            }

            // This exit hint is not stored in activeCoroutine, so repeated presses can run
            // overlapping fades of it.
            if (countEsc == 1 && !subMenuButtons[1].activeSelf)
            {
                StartCoroutine(DisappearingText(false));
            }

            // When the mission submenu is open (slot 1 is shown in every world), Back returns to
            // the main menu instead of counting toward exit, so the count is cleared.
            if (subMenuButtons[1].activeSelf)
            {
                ChangeMenuButtons(true);
                PlaneButtonsManager();
                PriceManager();
                countEsc = 0;
            }
            else if (countEsc >= 2)
            {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Counts Back presses inside the current two-second window; lastPush is when that window
    /// started.
    /// </summary>
    int countEsc = 0;
    float lastPush;

    private void Init()
    {
        SwipeDetector.SwipeRight += Right;
        SwipeDetector.SwipeLeft += Left;
    }

    void OnDestroy()
    {
        SwipeDetector.SwipeRight -= Right;
        SwipeDetector.SwipeLeft -= Left;
    }

    public void Left()
    { 
        // Left and Right are the swipe handlers. Being public, they can also serve as arrow button
        // callbacks.
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        StartCoroutine(SideSelection(false));
    }

    public void Right()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        StartCoroutine(SideSelection(true));
    }

    /// <summary>
    /// Both arrows are hidden while a slide runs, so this early exit blocks a second slide until
    /// the first one ends.
    /// </summary>
    IEnumerator SideSelection(bool isRight)
    {
        if (!leftButPlane.activeSelf && !rightButPlane.activeSelf)
            yield break;

        // Before the range check, the world buttons follow the target plane's bought flag, clamped
        // into range. Example with three planes, on plane 2, swiping right: the index 3 is clamped
        // to 2.
        int nextPlainIndex = currentPlane + (isRight ? 1 : -1);
        int nextPlain = nextPlainIndex;

        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            if (mainMenuButtons[i].name.Contains("biome"))
            {
                if (nextPlainIndex > boughtPlane.Count - 1)
                    nextPlain = boughtPlane.Count - 1;
                else if (nextPlainIndex < 0)
                    nextPlain = 0;
                mainMenuButtons[i].GetComponent<Button>().interactable = boughtPlane[nextPlain];
            }
        }
        // Worlds not opened yet stay closed whatever the plane.
        OpenWorld();

        // A target past either end stops here, after the world buttons have already been
        // refreshed.
        if (nextPlainIndex < 0 || nextPlainIndex >= planesArray.Length)
            yield break;

        leftButPlane.SetActive(false);
        rightButPlane.SetActive(false);

        // The current plane slides out first, and then the next plane slides in from 15 units on
        // the opposite side.
        GameObject[] planes = { planesArray[currentPlane], planesArray[nextPlainIndex] };

        // Moves 0.8 units per frame. Example going right: from x 0 toward -15, the step that would
        // reach -15.2 breaks the loop without being drawn, and the plane is then snapped to
        // exactly -15.
        float offset = 15f;
        for (int i = 0; i < planes.Length; i++)
        {
            float step = 0.8f * (isRight ? - 1 : 1);

            Vector3 startVector;
             
            if (i == 0)
                startVector = planes[i].transform.position;
            else
            {
                startVector = planes[i].transform.position;
                startVector.x = isRight ? offset : -offset;
            }
            
            float endX = startVector.x + offset * (isRight ? -1 : 1);

            while (true)
            {
                startVector.x += step;
                if (isRight ? startVector.x < endX : startVector.x > endX)
                    break;
                planes[i].transform.position = startVector;
                yield return 0;
            }
            // Snapping to endX keeps x exactly 0 for the centred plane, which the exact x == 0
            // checks in PriceManager and PlaneButtonsManager rely on.
            startVector.x = endX;
            planes[i].transform.position = startVector;
        }

        // The index changes only after both planes have moved.
        currentPlane += isRight ? 1 : -1;

        leftButPlane.SetActive(true);
        rightButPlane.SetActive(true);

        // Hides the arrow at the first or last plane.
        if (currentPlane == 0)
        {
            leftButPlane.SetActive(false);
        }
        else if (currentPlane == planesArray.Length - 1)
        {
            rightButPlane.SetActive(false);
        }

        PriceManager();
    }

    /// <summary>
    /// Does the same moves as SideSelection within one call, with no per-frame yield. It also
    /// refreshes the world buttons afterwards. Initiation uses it to restore the saved plane.
    /// </summary>
    void SideSelectionImmediately(bool isRight)
    {
        if (!leftButPlane.activeSelf && !rightButPlane.activeSelf)
            return;

        int nextPlain = currentPlane + (isRight ? 1 : -1);

        if (nextPlain < 0 || nextPlain >= planesArray.Length)
            return;

        leftButPlane.SetActive(false);
        rightButPlane.SetActive(false);

        GameObject[] planes = { planesArray[currentPlane], planesArray[nextPlain] };

        float offset = 15f;
        for (int i = 0; i < planes.Length; i++)
        {
            float step = 0.8f * (isRight ? -1 : 1);

            Vector3 startVector;

            if (i == 0)
                startVector = planes[i].transform.position;
            else
            {
                startVector = planes[i].transform.position;
                startVector.x = isRight ? offset : -offset;
            }

            float endX = startVector.x + offset * (isRight ? -1 : 1);

            while (true)
            {
                startVector.x += step;
                if (isRight ? startVector.x < endX : startVector.x > endX)
                    break;
                planes[i].transform.position = startVector;
            }
            startVector.x = endX;
            planes[i].transform.position = startVector;
        }

        currentPlane += isRight ? 1 : -1;

        leftButPlane.SetActive(true);
        rightButPlane.SetActive(true);

        if (currentPlane == 0)
        {
            leftButPlane.SetActive(false);
        }
        else if (currentPlane == planesArray.Length - 1)
        {
            rightButPlane.SetActive(false);
        }

        PriceManager();
        BiomeButtonManager();
    }

    /// <summary>
    /// True shows the main menu and hides the submenu; false does the reverse. The world
    /// backgrounds and a fade are updated either way.
    /// </summary>
    void ChangeMenuButtons(bool isMainMenu)
    {
        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            mainMenuButtons[i].SetActive(isMainMenu);
            if (i < planesArray.Length)
                planesArray[i].SetActive(isMainMenu);
        }
        // World 0 uses slots 0 to count-1. Other worlds skip slot 0, so they need one extra slot.
        // Example: a world at index 2 with 10 missions gives a slotCount of 11 and shows slots 1
        // to 10.
        int slotCount = currentBiome == 0 ? ManagerScript.MissionCount((Biome)currentBiome) : ManagerScript.MissionCount((Biome)currentBiome) + 1;
        for (int i = 0; i < subMenuButtons.Length; i++)
        {
            if (i < slotCount)
            {
                if (i == 0 && currentBiome > 0)
                    continue;

                subMenuButtons[i].SetActive(!isMainMenu);

                if (!isMainMenu)
                {
                    submenuManager_Script[i].SwitchingButtons(currentBiome);
                    if (currentBiome >= 3)
                    {
                        submenuButtonText[i].color = textColors[0];
                        submenuButtonOutline[i].effectColor = outLineColors[0];
                    }
                    else
                    {
                        submenuButtonOutline[i].effectColor = outLineColors[currentBiome];
                    }
                }
            }

            // The Home slot is toggled even when it lies past slotCount, and the achievement
            // button takes the opposite state.
            if (subMenuButtons[i].name == "Home")
            {
                subMenuButtons[i].SetActive(!isMainMenu);
                achievementButton.SetActive(isMainMenu);
            }
        }

        if (!isMainMenu)
        {
            subMenu.GetComponent<MissionsButtersPositioner>().SetPosition(true, currentBiome);
        }

        // Worlds above 2 have no background of their own and reuse background 0. The extra
        // iterations let i reach such a currentBiome.
        for (int i = 0; i < biomesArray.Length + 4; i++) // It is necessary for the scene only with missions to work.
        {
            if (i < biomesArray.Length)
                biomesArray[i].transform.position = new Vector2(0, 120);

            if (isMainMenu)
            {
                if(i == PlayerPrefs.GetInt("Current Biome"))
                {
                    biomesArray[i].transform.position = new Vector2(0,0);
                }
            }
            
            else if (i == currentBiome)
            {
                if (i > 2) //This is for biome door
                {
                    biomesArray[0].transform.position = new Vector2(0, 0);
                }
                else
                {
                    biomesArray[i].transform.position = new Vector2(0, 0);
                }
                
            }
        }

        // Starts a short fade. BlackoutScreen follows 0.15 s later with a 0.2 s fade if
        // screenColor is still set.
        screenFaderSE.Fader(0.1f, new Color(0f, 0f, 0f, 0.9f), false);
        StartCoroutine(BlackoutScreen());
    }

    IEnumerator BlackoutScreen()
    {
        yield return new WaitForSeconds(0.15f);

        if (screenFaderSE.screenColor)
            screenFaderSE.Fader(0.2f, new Color(0f, 0f, 0f, 0.9f), false);
    }

    /// <summary>
    /// Switches the volume between 0 and 1, saves the choice, and swaps the speaker icon to match.
    /// </summary>
    public void AudioSettings()
    {
        Image audioImg = soundSettings.GetComponent<Image>();

        if (AudioListener.volume != 0)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("Volume", 0);
            audioImg.sprite = disabledAudio;
        }
        else
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("Volume", 1);
            audioImg.sprite = enabledAudio;
        }

    }

    /// <summary>
    /// Tracks only the "not enough coins" fade, so a repeated tap restarts it instead of stacking
    /// fades.
    /// </summary>
    Coroutine activeCoroutine;
    /// <summary>
    /// Records whether the lock overlay is currently shown. PriceManager starts a fade only when
    /// this state changes.
    /// </summary>
    bool isPreviousLock;
    /// <summary>
    /// The currency is the saved "Largest score". Example: a price of 500 with a score of 1200
    /// leaves 700, marks the plane bought, and saves the flags as a string such as "110". An
    /// already bought plane does nothing.
    /// </summary>
    public void PurchaseButton()
    {
        int largestScore = PlayerPrefs.GetInt("Largest score");
        
        if (!boughtPlane[currentPlane])
        {
            if (priceArray[currentPlane] > largestScore)
            {
                if (activeCoroutine != null)
                    StopCoroutine(activeCoroutine);
                
                activeCoroutine = StartCoroutine(DisappearingText(true));
            }
            else
            {
                int LargestScoreResult = largestScore - priceArray[currentPlane];
                PlayerPrefs.SetInt("Largest score", LargestScoreResult);
                boughtPlane[currentPlane] = true;

                // The whole flag list is rewritten, one character per plane, in the format
                // Initiation parses.
                string buildString = string.Empty;
                foreach (bool tmp in boughtPlane)
                {
                    int CharFromNumber = Convert.ToInt32(tmp);
                    buildString += CharFromNumber.ToString();
                        
                }
                PlayerPrefs.SetString("bought plane", buildString);
                PriceManager();
                BiomeButtonManager();
            }
        }
        
    }

    /// <summary>
    /// Shows the message at full alpha and holds it for 0.7 s. It then lowers alpha by 0.033 about
    /// every 0.033 s, roughly 31 steps. The loop can stop just above zero, so alpha is then forced
    /// to 0.
    /// </summary>
    IEnumerator DisappearingText(bool isCoinsText)
    {
        Color newColor;
        if (isCoinsText)
        {
            notEnoughCoinText.text = "NOT ENOUGH COINS";
            newColor = notEnoughCoinText.color;
            newColor.a = 1f;
            notEnoughCoinText.color = newColor;
        }
        else
        {
            attentionExitText.text = "For exit press \"Back\" again";
            newColor = attentionExitText.color;
            newColor.a = 1f;
            attentionExitText.color = newColor;
        }

        yield return new WaitForSeconds(0.7f);


        WaitForSeconds waiting = new WaitForSeconds(0.033f);

        for (float i = 1; i >= 0; i -= 0.033f)
        {
            newColor.a = i;
            if (isCoinsText)
                notEnoughCoinText.color = newColor;
            else
                attentionExitText.color = newColor;
            yield return waiting;
        }

        newColor.a = 0f;
        if (isCoinsText)
            notEnoughCoinText.color = newColor;
        else
            attentionExitText.color = newColor;
    }

    /// <summary>
    /// Finds the plane sitting at exactly x 0 and applies that plane's price and lock state. A
    /// plane whose index has no entry in priceArray leaves the overlay unchanged.
    /// </summary>
    public void PriceManager()
    {
        GameObject shadowLockImg = mainMenuButtons.Single(go => go.name == "Shadow");

        for (int i = 0; i < planesArray.Length; i++)
        {
            if (planesArray[i].transform.position.x == 0)
            {
                for (int j = 0; j < priceArray.Length; j++)
                {
                    if (i == j)
                    {
                        if (!boughtPlane[i])
                        {
                            priceText.text = priceArray[j].ToString();
                            lockButton.GetComponent<Image>().raycastTarget = true; // raycast can press on button
                            lockButton.GetComponent<Button>().enabled = true; // button can be pressed
                            if (!isPreviousLock)
                                StartCoroutine(ShadowLockingPlane(true, 0.3f, shadowLockImg.GetComponent<Image>(), lockButton.GetComponent<Image>(), lockButton.transform.GetChild(1).GetComponent<Image>(), priceText));
                            isPreviousLock = true;
                        }
                        else
                        {
                            priceText.text = string.Empty;
                            lockButton.GetComponent<Image>().raycastTarget = false; // raycast can not press on button
                            lockButton.GetComponent<Button>().enabled = false; // button can not be pressed
                            if (isPreviousLock)
                                StartCoroutine(ShadowLockingPlane(false, 0.3f, shadowLockImg.GetComponent<Image>(), lockButton.GetComponent<Image>(), lockButton.transform.GetChild(1).GetComponent<Image>(), priceText));
                            isPreviousLock = false;
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Over animTime, the shadow alpha eases between 0 and 0.5, and the lock icons and price ease
    /// between 0 and 1. Mathf.SmoothStep clamps t, so the frame after t passes 1 writes the exact
    /// end values before the loop exits.
    /// </summary>
    IEnumerator ShadowLockingPlane(bool isLock, float animTime, Image shadowImage, Image lockImage, Image smallLocklImage, Text priceText)
    {
        float StartTime = Time.time;
        Color color = new Color(0f, 0f, 0f);

        while (true)
        {
            float t = (Time.time - StartTime) / animTime;
            color.a = isLock ? Mathf.SmoothStep(0, 0.5f, t) : Mathf.SmoothStep(0.5f, 0, t);
            float alpha = isLock ? Mathf.SmoothStep(0, 1f, t) : Mathf.SmoothStep(1f, 0, t);
            shadowImage.color = color;
            lockImage.color = new Color(1f, 1f, 1f, alpha);
            smallLocklImage.color = new Color(1f, 1f, 1f, alpha);
            priceText.color = new Color(1f, 199 / 255f, 34 / 255f, alpha);

            if (t < 0 || t > 1) break;
            yield return null;
        }
    }

    /// <summary>
    /// World buttons are usable only if the current plane is bought. OpenWorld then closes again
    /// any worlds not yet opened.
    /// </summary>
    private void BiomeButtonManager()
    {
        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            if (mainMenuButtons[i].name.Contains("biome"))
            {
                mainMenuButtons[i].GetComponent<Button>().interactable = boughtPlane[currentPlane];
                
            }
        }
        OpenWorld();
    }

    /// <summary>
    /// Only hides arrows, never shows them. It covers the first or last plane when it is centred.
    /// </summary>
    private void PlaneButtonsManager()
    {
        if (planesArray[0].transform.position.x == 0)// If first plane in mainMenu
        {
            leftButPlane.SetActive(false);
        }

        else if (planesArray[planesArray.Length - 1].transform.position.x == 0)// If last plane in mainMenu
        {
            rightButPlane.SetActive(false);
        }
    }

    public void FirstBiomeButton()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        // Each world button stores its world index and then opens that world's submenu.
        currentBiome = (int)Biome.EpisodeI;
        ChangeMenuButtons(false);
    }

    public void SecondBiomeButton()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        currentBiome = (int)Biome.EpisodeII;
        ChangeMenuButtons(false);
    }

    public void ThirdBiomeButton()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        currentBiome = (int)Biome.EpisodeIII;
        ChangeMenuButtons(false);
    }

    public void EasyBiome()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        currentBiome = (int)Biome.Easy;
        ChangeMenuButtons(false);
    }

    public void NormalBiome()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        currentBiome = (int)Biome.Normal;
        ChangeMenuButtons(false);
    }

    public void HardBiome()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        currentBiome = (int)Biome.Hard;
        ChangeMenuButtons(false);
    }

    public void ExtremeBiome()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        currentBiome = (int)Biome.Extreme;
        ChangeMenuButtons(false);
    }

    /// <summary>
    /// Also closes the achievements screen, since it hides every achievement entry and shows the
    /// achievement button again.
    /// </summary>
    public void BackToHomeButton()
    {
        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        ChangeMenuButtons(true);
        PlaneButtonsManager();
        PriceManager();
        for (int i = 0; i < achievementsList.Length; i++)
        {
            achievementsList[i].SetActive(false);
        }
        achievementButton.SetActive(true);
    }

    /// <summary>
    /// True while the credits are on screen; a tap in Update or the info button toggles it.
    /// </summary>
    bool infoState = false;
    public void InfoButton()
    {
        // The credits are toggled: opening them disables the menu buttons and hides the plane
        // overlays. Closing them re-enables the buttons (the worlds only for a bought plane) and
        // re-runs OpenWorld, which closes locked world buttons again.
        screenFaderSE.Fader(.3f, new Color(0f, 0f, 0f, 0.95f), true);

        if (!infoState)
        {
            infoState = true;

            achievementButton.GetComponent<Button>().interactable = false;
            soundSettings.GetComponent<Button>().interactable = false;
            infoButton.interactable = false;

            for (int i = 0; i < mainMenuButtons.Length; i++)
            {
                if (mainMenuButtons[i].name.Contains("biome"))
                {
                    mainMenuButtons[i].GetComponent<Button>().interactable = false;
                }
            }

            ShowCredits(false);
        }
        else
        {
            infoState = false;
            achievementButton.GetComponent<Button>().interactable = true;
            soundSettings.GetComponent<Button>().interactable = true;
            infoButton.interactable = true;

            for (int i = 0; i < mainMenuButtons.Length; i++)
            {
                if (mainMenuButtons[i].name.Contains("biome"))
                {
                    mainMenuButtons[i].GetComponent<Button>().interactable = boughtPlane[currentPlane];
                }
            }

            OpenWorld();

            ShowCredits(true);
        }
    }

    /// <summary>
    /// Passing false fills the credits text and makes child 5 of each plane after the first
    /// transparent. Passing true clears the text and makes them opaque again. The credits object is
    /// found by name on every call.
    /// </summary>
    private void ShowCredits(bool isOnScreen)
    {
        GameObject creditsInstance = GameObject.Find("Credits");
        TextMeshProUGUI creditsText = creditsInstance.GetComponent<TextMeshProUGUI>();
        if (!isOnScreen)
        {    
            creditsText.text = infoText;

            for (int i = 1; i < planesArray.Length; i++)
                planesArray[i].transform.GetChild(5).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            creditsText.text = string.Empty;

            for (int i = 1; i < planesArray.Length; i++)
            {
                SpriteRenderer planeImage = planesArray[i].transform.GetChild(5).GetComponent<SpriteRenderer>();
                planeImage.color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Hides the main menu and planes, shows the achievement entries and the home button, then
    /// fills the entries from AchievementManager.
    /// </summary>
    public void ShowAchievements()
    {
        achievementListObj.GetComponent<MissionsButtersPositioner>().SetPosition(false, currentBiome);

        buttonSound = AudioContainer.PlaySound(SoundType.ButtonSound);

        screenFaderSE.Fader(0.01f, new Color(0f, 0f, 0f, 0.9f), false);
        StartCoroutine(BlackoutScreen());

        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            mainMenuButtons[i].SetActive(false);
            if (planesArray.Length > i)
                planesArray[i].SetActive(false);
            if (achievementsList.Length > i)
                achievementsList[i].SetActive(true);
        }

        achievementButton.SetActive(false);
        subMenuButtons[subMenuButtons.Length - 1].SetActive(true); //home button
        AnalyzeAchievements();
    }

    /// <summary>
    /// Lays out 4 classes of 8 achievements, where entry k equals i*8+j. Example: class 2,
    /// achievement 5 gives entry 21. This needs at least 32 entries in achievementsList and at
    /// least 8 achievements.
    /// </summary>
    private void AnalyzeAchievements()
    {
        Achievement[] achievements = AchievementManager.Instance.achievements;
        Color AchievementNotComplete = new Color(180 / 255f, 180 / 255f, 180 / 255f);

        int achievClasses = 4;
        int achievCount = 8;

        for (int i = 0; i < achievClasses; i++)
        {
            for (int j = 0; j < achievCount; j++)
            {
                int k = i * achievCount + j;
                achievementsList[k].SetActive(true);

                string AchievementName = achievements[j].ReturnClassName(i); //name
                int RecordInPercent = achievements[j].ReturnRecordInPercent(i);//record
                RectTransform RT = achievementsList[k].GetComponent<RectTransform>();

                // Entry 7, the last achievement of class 0, takes the fourth title colour instead
                // of the class colour.
                if (k != 7)
                {
                    achievementsList[k].GetComponentInChildren<Text>().color = textColor[i]; //title color
                    achievementsList[k].GetComponentInChildren<NicerOutline>().effectColor = outlineColor[i];
                }
                else
                {
                    achievementsList[k].GetComponentInChildren<Text>().color = textColor[3]; //title color
                    achievementsList[k].GetComponentInChildren<NicerOutline>().effectColor = outlineColor[3];
                }

                if (RecordInPercent < 100) //progress lower 100%
                {
                    achievementsList[k].GetComponent<Image>().color = AchievementNotComplete;
                }

                // The text is shown only when IsAchieved is true for class index i - 1. Class 0
                // shows the name and the percent; the other classes show only the percent.
                bool isAchieve = achievements[j].IsAchieved(i - 1);
                if (isAchieve)
                {
                    if (i == 0)
                    {
                        achievementsList[k].GetComponentInChildren<Text>().text = AchievementName + "\n" + RecordInPercent + "%";
                    }
                    else
                        achievementsList[k].GetComponentInChildren<Text>().text = RecordInPercent + "%";
                }
                else
                {
                    achievementsList[k].GetComponentInChildren<Text>().text = string.Empty;
                }

                // Entries without a sprite are hidden. The others are sized from the sprite's
                // bounds extents times 115. Example: extents of 0.5 by 0.4 give 57.5 by 46.
                Sprite SpriteAchieve = achievements[j].ReturnSpriteAchieve(i);
                if (SpriteAchieve != null)
                {
                    achievementsList[k].GetComponent<Image>().sprite = SpriteAchieve;
                    RT.sizeDelta = new Vector2(achievementsList[k].GetComponent<Image>().sprite.bounds.extents.x * 115f, achievementsList[k].GetComponent<Image>().sprite.bounds.extents.y * 115f);
                }
                else
                {
                    achievementsList[k].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Opens at most one world per call, moving the saved counter from 0 to 1 or from 1 to 2 when
    /// total progress reaches the matching threshold. The saved counter makes the popup appear only
    /// once. Example with thresholds 5 and 12, counter 0 and progress 7: the counter becomes 1, the
    /// popup appears, and world button 2 stays closed.
    /// </summary>
    private void OpenWorld()
    {
        int OpenedWorlds = PlayerPrefs.GetInt("Opened worlds", 0);

        // Nothing more can be opened once the counter reaches the number of backgrounds minus one.
        if (OpenedWorlds == biomesArray.Length - 1)
            return;

        int progress = 0;

        for (int i = 0; i < biomesArray.Length; i++)
        {
            for (int j = 0; j < ManagerScript.MissionCount((Biome)i); j++)
            {
                if(GamePrefsManager.GetPlayerProgress(i,j) > 0)
                    progress++;
            }
        }

        if (OpenedWorlds == 0 && progress >= requiredMissionsToOpenWorld[0])
        {
            OpenedWorlds = 1; //Iterator
            OpeningWorld("You have opened\n'Snow World'", spritesOpenWorld[0]);
            PlayerPrefs.SetInt("Opened worlds", 1);
        }
        else if (OpenedWorlds == 1 && progress >= requiredMissionsToOpenWorld[1])
        {
            OpenedWorlds = 2; //Iterator
            OpeningWorld("You have opened\n'Lava World'", spritesOpenWorld[1]);
            PlayerPrefs.SetInt("Opened worlds", 2);
        }

        // Uses the counter as just updated, so a world opened in this call is not closed again
        // here. Closed buttons get the closed sprite and their first two children are hidden.
        if(progress >= requiredMissionsToOpenWorld[0] && OpenedWorlds == 1)
        {
            buttonOfWorlds[2].GetComponent<Button>().interactable = false;
            buttonOfWorlds[2].GetComponent<Image>().sprite = spritesClosedWorld[1];
            buttonOfWorlds[2].transform.GetChild(0).gameObject.SetActive(false);
            buttonOfWorlds[2].transform.GetChild(1).gameObject.SetActive(false);
        }
        else if (progress < requiredMissionsToOpenWorld[0] && OpenedWorlds == 0)
        {
            buttonOfWorlds[1].GetComponent<Button>().interactable = false;
            buttonOfWorlds[2].GetComponent<Button>().interactable = false;
            buttonOfWorlds[1].GetComponent<Image>().sprite = spritesClosedWorld[0];
            buttonOfWorlds[2].GetComponent<Image>().sprite = spritesClosedWorld[1];
            buttonOfWorlds[1].transform.GetChild(0).gameObject.SetActive(false);
            buttonOfWorlds[1].transform.GetChild(1).gameObject.SetActive(false);
            buttonOfWorlds[2].transform.GetChild(0).gameObject.SetActive(false);
            buttonOfWorlds[2].transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Prepares the popup: the picture is centred on the camera's x and scaled to zero, the title
    /// starts at font size 1, and children 3 and 4 stay hidden until Anim reveals them.
    /// </summary>
    public void OpeningWorld(string text, Sprite sprite)
    {
        achievementPic.transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        achievementPic.SetActive(true);
        achievement.SetActive(true);
        achievement.transform.GetChild(3).gameObject.SetActive(false);
        achievement.transform.GetChild(4).gameObject.SetActive(false);
        achievementPic.transform.localScale = new Vector3(0, 0, 0);
        achievementPic.GetComponent<SpriteRenderer>().sprite = sprite;
        Text titleText = achievement.transform.GetChild(1).GetComponent<Text>();
        NicerOutline titleOutline = achievement.transform.GetChild(1).GetComponent<NicerOutline>();
        titleText.text = text;
        titleText.fontSize = 1;

        StartCoroutine(Anim(delayTime: 2.5f, animationTime: 0.5f, titleText, titleOutline));
    }

    /// <summary>
    /// The title grows to size 100 over a fixed 0.3 s, not animationTime. The picture then scales
    /// up over animationTime and child 4 appears. The popup closes on a tap, one frame later, or
    /// once delayTime has passed since the picture began scaling.
    /// </summary>
    IEnumerator Anim(float delayTime, float animationTime, Text titleText, NicerOutline titleOutline)
    {
        Color textColor = titleText.color;
        textColor.a = 1;
        titleText.color = textColor;

        Color originOutlineColor = titleOutline.effectColor;
        originOutlineColor.a = 1;
        titleOutline.effectColor = originOutlineColor;

        AudioContainer.PlaySound(SoundType.AchievementSound);

        int fontSize = 100;
        float startTime = Time.time;

        while(true)
        {
            float t = (Time.time - startTime) / 0.3f;
            titleText.fontSize = (int)(fontSize * Mathf.SmoothStep(0f, 1f, t));
            // The font size is kept at 1 or more, since early frames of the ease round down to 0.
            titleText.fontSize = titleText.fontSize < 1 ? 1 : titleText.fontSize;
            if (t > 1) break;
            yield return null;
        }

        startTime = Time.time;
        achievement.transform.GetChild(3).gameObject.SetActive(true);

        while (true)
        {
            float t = (Time.time - startTime) / animationTime;
            achievementPic.transform.localScale = new Vector3(Mathf.SmoothStep(0f, 1f, t), Mathf.SmoothStep(0f, 1f, t), 1f);
            if (t > 1) break;
            yield return null;
        }

        achievement.transform.GetChild(4).gameObject.SetActive(true);

        while (true)
        {
            if (getDown())
            {
                yield return null;
                break;
            }
            if (Time.time - startTime >= delayTime)
                break;
            yield return null;
        }

        // Clears the sprite and hides both objects, so the next OpeningWorld call starts empty.
        achievementPic.GetComponent<SpriteRenderer>().sprite = null;
        achievement.SetActive(false);
        achievementPic.SetActive(false);
    }
}
