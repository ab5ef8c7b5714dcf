/*
 * Runs the first-time tutorial through a static instance. In the pressToStart scene, for the sea
 * biome mission 0, and while the "Tutorial Check" pref is 0, it turns on the vignette on both
 * cameras and spawns the start and end triggers. Those triggers call TutorialStarted, which fades
 * the vignette in and shows the hint animation, and TutorialFinished, which saves the pref. A
 * finger lift after the fade-in hides the hint and fades the vignette out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialMission : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake, so Instance is null before then, and if there is more than one object
    /// the last Awake wins.
    /// </summary>
    static TutorialMission _Instace;

    public GameObject startOfTutorial;
    public GameObject endOfTutuorial;
    public GameObject tutorialAnim;

    public Camera statusCamera;
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignetteScript;

    int animId = Animator.StringToHash("isPressed");
    Animator anim;
    Touch? currentTouch;


    private string keyPrefs = "Tutorial Check";

    public static TutorialMission Instance
    {
        get
        {
            return _Instace;
        }
    }

    /// <summary>
    /// Only an exact single touch counts; two or more fingers give null, so neither a press nor a
    /// release is seen.
    /// </summary>
    Touch? getCurrentTouch()
    {
        if(Input.touchCount == 1)
        {
            return Input.GetTouch(0);
        }
        return null;
    }

    bool getDown()
    {
        if (currentTouch.HasValue) return currentTouch.Value.phase == TouchPhase.Began;
        return false;
    }

    /// <summary>
    /// A cancelled touch counts as a release.
    /// </summary>
    bool getUp()
    {
        if (currentTouch.HasValue) 
            return currentTouch.Value.phase == TouchPhase.Ended || currentTouch.Value.phase == TouchPhase.Canceled;
        return false;
    }

    private void Awake()
    {
        _Instace = this;
    }

    private void Start()
    {
        GameOptions gameOptions = GameOptions.Instance;
        // The component is disabled for other biomes and other missions of the sea biome.
        if (SceneManager.GetActiveScene().buildIndex == (int)SubMenuCases.pressToStart)
        {
            if (gameOptions.GetBiome() == Biome.SeaBiome)
            {
                if (gameOptions.GetMissionNumber() == 0 )
                {
                    if (PlayerPrefs.GetInt(keyPrefs, 0) == 0)
                    {
                        vignetteScript.gameObject.SetActive(true);
                        vignetteScript.AddCamera(statusCamera);
                        vignetteScript.AddCamera(GetComponent<Camera>());

                        //Добавляем проверку старта и окончания
                        Instantiate(startOfTutorial);
                        Instantiate(endOfTutuorial);

                        //Делаем анимации рабочими
                        anim = tutorialAnim.transform.GetChild(0).GetComponent<Animator>();

                        // recharge stays true until the fade-in coroutine sets it back to false.
                        Camera.main.GetComponent<DrawLineMouseSE>().recharge = true;
                    }
                }
                else
                {
                    this.enabled = false;
                }
            }
            else
            {
                this.enabled = false;
            }
        }
    }

    private void Update()
    {
        currentTouch = getCurrentTouch();

        // SmoothStep clamps, so the intensity reaches exactly 0.3 only once the fade-in has
        // finished. The fade-out ends at 0, so this cannot fire again until the next fade-in.
        if(getUp() && vignetteScript.intensity >= 0.3f)
        {
            tutorialAnim.SetActive(false);
            StartCoroutine(StartVignette(false, 2f, 0.3f));
        }
    }

    public void TutorialStarted()
    {
        StartCoroutine(StartVignette(true, 2f, 0.3f));
        tutorialAnim.SetActive(true);  
    }

    public void TutorialFinished()
    {
        PlayerPrefs.SetInt(keyPrefs, 1);
    }

    IEnumerator StartVignette(bool vignetting, float time, float degreeVignette)
    {
        DrawLineMouseSE drawLineScript = gameObject.GetComponent<DrawLineMouseSE>();
        // The time-smoothing coroutine runs alongside this fade and is not awaited.
        StartCoroutine(drawLineScript.SmoothDecelerationTime(vignetting, 0f, 1f, 0.01f));

        // Unscaled time keeps the fade at 2 real seconds whatever the time scale is.
        float startTime = Time.unscaledTime;

        while (true)
        {
            float t = (Time.unscaledTime - startTime) / time;
            // Intensity is written before the exit check, so the last frame lands on the clamped
            // end value. For example, at t = 0.5, SmoothStep gives 0.5, so the intensity is 0.15
            // either way.
            vignetteScript.intensity = vignetting ? degreeVignette*Mathf.SmoothStep(0, 1, t) : degreeVignette*Mathf.SmoothStep(1,0,t);

            if (t > 1 || t < 0) break;

            yield return null;
        }
        
        if(vignetting)
        {
            // Only after a fade-in, recharge is cleared a further 0.3 real seconds later.
            yield return new WaitForSecondsRealtime(0.3f);
            Camera.main.GetComponent<DrawLineMouseSE>().recharge = false;
        }
    }
}
