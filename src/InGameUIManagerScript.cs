/*
 * Runs the in-level HUD. On start it sets the sound icon from the current volume, colours the
 * level title by biome, and animates the title growing in. Pausing freezes time, pauses audio,
 * dims the screen and slides the play, restart, menu and sound buttons down into view. Resuming
 * slides them back up and sets the time scale back to 1. A player death sets a static flag and,
 * after a short delay, rebuilds the end-mission panel as a defeat screen and stops time. The
 * end-panel buttons load scenes and reset the time scale, which otherwise stays at 0 from the
 * pause or the death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class InGameUIManagerScript : MonoBehaviour {
	
	#region Properties

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened HUD in the loaded scene.
	/// </summary>
	public static InGameUIManagerScript Instance { get; private set; }

	public GameObject restart;
	public GameObject backToMenu;
	public GameObject pause;
	public GameObject play;
	public GameObject soundSettings;
	public GameObject image;  //immagine senza pause

	[Header("End Mission Buttons")]
	public GameObject EndMissionUI;

	public GameObject title;
	public Sprite[] soundSpriteState;  //0 = full volume, 1 = volume off
	public Color[] titlesColors;
	public Color[] outlineColors;

	[HideInInspector]
	public Vector3 position;

	/// <summary>
	/// Static, so it keeps its value across scene loads until the next Awake clears it; PlayerDead
	/// is the only place here that sets it true.
	/// </summary>
	public static bool playerDead;

	private ScreenFaderSE screenFaderSE;
	private GameObject newPlayer;


	#endregion

	
	#region System methods

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Awake() {
		// Without this reset, a retry after a death would start the new scene with playerDead
		// still true.
		playerDead = false;
		InGameUIManagerScript.Instance = this;
	}

	/// <summary>
	/// Start is called just before any of the Update methods is called the first time.
	/// </summary>
	void Start () {
		image.SetActive(true);
		// Found by name, so the scene needs an object called "Screen Fader" carrying
		// ScreenFaderSE, or this line throws and every later Fader call fails.
		screenFaderSE = GameObject.Find("Screen Fader").GetComponent<ScreenFaderSE>();
		Text title_text = title.GetComponent<Text>();  
		NicerOutline outline = title.GetComponent<NicerOutline>();
		int currLevelBiome = (int)GameOptions.Instance.GetBiome();
		Image soundSetting = soundSettings.GetComponent<Image>();
		// An exact zero test is enough because SoundSettingsButton only ever sets the volume to 0
		// or 1.
		if(AudioListener.volume == 0)
			soundSetting.sprite = soundSpriteState[1];
		else
			soundSetting.sprite = soundSpriteState[0];
		// Biomes 3 and above reuse colour slot 0; lower biomes index both arrays directly, so each
		// array needs at least three entries.
		if ((int)GameOptions.Instance.GetBiome() >= 3) {
			title_text.color = titlesColors[0];
			outline.effectColor = outlineColors[0];
		}
		else {
			title_text.color = titlesColors[currLevelBiome];
			outline.effectColor = outlineColors[currLevelBiome];
		}
		StartCoroutine(ShowTitle(0.1f, 0.5f, title_text, title.GetComponent<NicerOutline>()));  //starts the title,subtitle animation
	}
	#endregion

	/// <summary>
	/// Waits timeDelay in scaled time, then scales the font from 0 to 144 over animationTime with
	/// SmoothStep; with animationTime 0.5, at 0.25 s t is 0.5 and the size is 72. Because Time.time
	/// is scaled, the animation stalls while the time scale is 0.
	/// </summary>
	IEnumerator ShowTitle(float timeDelay, float animationTime, Text titleText, NicerOutline titleOutline) {
		yield return new WaitForSeconds(timeDelay);

		AudioContainer.PlaySound(SoundType.LevelSound);

		int currentBiome = (int)GameOptions.Instance.GetBiome();

		int levelNum;
		// Biome 0 shows the raw mission number; other biomes add one, so mission 2 in biome 1
		// reads "LEVEL 3".
		if (currentBiome == 0) {
			levelNum = GameOptions.Instance.GetMissionNumber();
		}
		else {
			levelNum = GameOptions.Instance.GetMissionNumber() + 1;
		}

		//At coroutine start inizialize color
		Color textColor = titleText.color;
		Color originOutlineColor = titleOutline.effectColor;
		// Forces the text and outline fully opaque before the grow animation starts.
		textColor.a = 1;
		originOutlineColor.a = 1;
		titleText.color = textColor;
		titleOutline.effectColor = originOutlineColor;
		int fontSize = 144;
		float countingSpeedMultiplier = 1;

		float startTime = Time.time;

		GameOptions gameOptionsScript = GameOptions.Instance;

		// Only mission 0 of biome 0 is titled TUTORIAL; its level number is never shown.
		if ((int)gameOptionsScript.GetBiome() == 0) {
			if (gameOptionsScript.GetMissionNumber() == 0) {
				titleText.text = "TUTORIAL";
			}
			else {
				titleText.text = "LEVEL " + levelNum;
			}
		}
		else {
			titleText.text = "LEVEL " + levelNum;
		}

		while (true) {
			float t = (Time.time - startTime) / animationTime;
			countingSpeedMultiplier = t;
			titleText.fontSize = (int)(fontSize * Mathf.SmoothStep(0, 1, t));
			// Keeps the font size at least 1 during the first frames, when SmoothStep yields 0.
			titleText.fontSize = (titleText.fontSize < 1) ? 1 : titleText.fontSize;

			// SmoothStep clamps t, so the frame where t passes 1 has already set the full size of
			// 144 before the loop exits.
			if (t > 1) {
				countingSpeedMultiplier = 1;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Counts timeDelay down, then counts pastTime from timeDisappering toward zero, applying
	/// SmoothStep of the remaining fraction as alpha to both the text and the outline.
	/// </summary>
	IEnumerator DecreaseAlpha(float timeDelay, float timeDisappering, Text titleText, Outline titleOutline) {
		//At coroutine start inizialize color
		Color textColor = titleText.color;
		Color outlineColor = titleOutline.effectColor;
		float pastTime = timeDisappering;

		while (true) {
			timeDelay -= Time.deltaTime;
			if (timeDelay <= 0) {
				pastTime -= Time.deltaTime;
				float t = pastTime / timeDisappering;
				float alpha = Mathf.SmoothStep(0, 1, t);
				textColor.a = alpha;
				titleText.color = textColor;
				outlineColor.a = alpha;
				titleOutline.effectColor = outlineColor;
				// At a time scale near 0, deltaTime stops advancing and t would never drop below
				// 0, so this exit keeps the loop from running forever and leaves alpha where it
				// stopped.
				if(t < 0 || Time.timeScale <= 0.1f)
					break;
			}
			yield return null;
		}
	}

	public void EndMissionGUI() {
		pause.GetComponent<Button>().interactable = false;
		EndMissionUI.SetActive(true);

		//Set EndUI buttons active
		foreach (Transform childButton in EndMissionUI.transform) {
			// Buttons are matched by child name, so renaming the "NextMission" or
			// "FinalMissionText" objects silently disables this setup.
			if (childButton.name == "NextMission" && MissionManager.victoryMission == false) {
				childButton.GetComponent<Button>().interactable = false;
			}
			if(childButton.name == "FinalMissionText") {
				if (MissionManager.victoryMission == false) {
					childButton.GetComponent<Text>().text = "DEFEAT";
				}
				else {
					childButton.GetComponent<Text>().text = "VICTORY";
				}
			}
		}
	}

	public void PlayerDead() {

		playerDead = true;
		StartCoroutine(WaitExplosion());
	}

	//endGUI with details about mission
	IEnumerator WaitExplosion() {
		// Scaled wait: if time is already frozen, the defeat panel never appears.
		yield return new WaitForSeconds(0.9f);
		foreach (Transform childButton in EndMissionUI.transform) {
			if (childButton.name == "NextMission") {
				// On defeat, NextMission is hidden entirely, unlike EndMissionGUI, which only
				// makes it non-interactable.
				childButton.gameObject.SetActive(false);
			}
			else if (childButton.name == "FinalMissionText") {
				childButton.GetComponent<Text>().text = "DEFEAT";
			}
			else if (childButton.name == "Retry") {
				RectTransform buttonRectTransform = childButton as RectTransform;
				buttonRectTransform.sizeDelta = new Vector2(240, 240);
				// Centres Retry horizontally and places it at Screen.height / 3.5, about 29% up
				// from the bottom, converted to world space through the main camera.
				childButton.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 3.5f, 0)).y, 0f);
			}
		}

		pause.GetComponent<Button>().interactable = false;
		EndMissionUI.SetActive(true);
        Camera.main.GetComponent<DrawLineMouseSE>().enabled=false;
        Camera.main.GetComponent<DrawLineMouseSE>().PlayerDead();
		// Dims only when the screen is clear, so an already dimmed screen is not faded a second
		// time.
		if (screenFaderSE.screenClear)
			screenFaderSE.Fader(0.3f,new Color(0,0,0,0.4f), false);
		// Freezing time comes last so the 0.9 s scaled wait above can finish first.
		Time.timeScale = 0;
	}

	/// <summary>
	/// CallBack to start InGamePauseButton
	/// </summary>
	public void PressButtonPause() {
		AudioContainer.PlaySound(SoundType.ButtonSound);
		AudioContainer.Instance.PauseAll(); //cambio musica
		Camera.main.GetComponent<DrawLineMouseSE>().StopSmoothDecelerationTimeCoroutine();  //bloccare l'animazione di rallentazione ink
		// The button coroutines below yield null, which still runs each frame at time scale 0, so
		// they animate while the game is frozen. Each one takes about 20 frames regardless of
		// frame time.
		Time.timeScale = 0;
		StartCoroutine(PlayButtonExecutor());
		StartCoroutine(RestartButtonExecutor());
		StartCoroutine(MenuButtonExecutor());
		StartCoroutine(SoundSettingsExecutor());
		if (screenFaderSE.screenClear) 
			screenFaderSE.Fader(0.3f, new Color(0, 0, 0, 0.4f), false);
		Camera.main.GetComponent<DrawLineMouseSE>().recharge = true;
		// Hiding pause blocks a second press; PressButtonPlay shows it again.
		pause.SetActive(false);
	}

	/// <summary>
	/// CallBack to start InGamePlayButton
	/// </summary>
	public void PressButtonPlay() {
		AudioContainer.Instance.ResumeAll(); //mi sono ricordato di riavviare la musica
		AudioContainer.PlaySound(SoundType.ButtonSound); //suono del pulsante
		StartCoroutine(MoveUpPlayButton());
		StartCoroutine(MoveUpRestartButton());
		StartCoroutine(MoveUpMenuButton());
		StartCoroutine(MoveUpSoundsettings());
		pause.SetActive(true);
		screenFaderSE.Fader(0.5f, new Color(0, 0, 0, 0.4f), false);
		// Restores normal speed, undoing the 0 set by PressButtonPause.
		Time.timeScale = 1;
		Camera.main.GetComponent<DrawLineMouseSE>().recharge = false;

	}

	public void SoundSettingsButton() {
		Image soundSetting = soundSettings.GetComponent<Image>();
		// Toggles between full volume and silence and stores the choice as 0 or 1 under "Volume".
		// Sprite slot 1 means muted, matching the check in Start.
		if(AudioListener.volume != 0) {
			AudioListener.volume = 0f;
			PlayerPrefs.SetInt("Volume", 0);
			soundSetting.sprite = soundSpriteState[1];
		}
		else {
			AudioListener.volume = 1f;
			PlayerPrefs.SetInt("Volume", 1);
			soundSetting.sprite = soundSpriteState[0];
		}
	}

	/// <summary>
	/// Coroutine used when pause button is pressed, the play button will move down
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayButtonExecutor() {
		// The y position eases from 6 down to 0 along a quarter sine; at i = 0.5 it is 6 −
		// 6·sin(π/4) ≈ 1.76.
		float min = 6;
		float max = 0;

		float xPos = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width / 2f), 0, 0)).x;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.play.transform.position = new Vector2(xPos
				, min + _i * (max - min));

			yield return null;
		}

		// Float steps of 0.05 can stop just short of i = 1, so the play button is snapped to its
		// final spot.
		this.play.transform.position = new Vector2(xPos, max);

	}

	/// <summary>
	/// Coroutine used when pause button is pressed, the restart button will move down
	/// </summary>
	/// <returns></returns>
	IEnumerator RestartButtonExecutor() {
		float min = 6;
		float max = 0;

		// Horizontal slots are fractions of screen width: restart at width / 1.4, play at the
		// centre, menu at width / 3.5 and sound at width / 15.
		float xPos = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width / 1.4f), 0, 0)).x;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.restart.transform.position = new Vector2(xPos
				, min + _i * (max - min));

			yield return null;
		}
	}

	/// <summary>
	/// Coroutine used when pause button is pressed, the menu button will move down
	/// </summary>
	/// <returns></returns>
	IEnumerator MenuButtonExecutor() {
		float min = 6;
		float max = 0;

		float xPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 3.5f, 0, 0)).x;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.backToMenu.transform.position = new Vector2(xPos
				, min + _i * (max - min));

			yield return null;
		}

	}

	/// <summary>
	/// Coroutine used when pause button is pressed, the soundSettings button will move down
	/// </summary>
	/// <returns></returns>
	IEnumerator SoundSettingsExecutor() {
		float min = 6;
		// The sound button ends lower than the others, at −4 instead of 0.
		float max = -4;

		float xPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 15f, 0, 0)).x;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.soundSettings.transform.position = new Vector2(xPos
				, min + _i * (max - min));

			yield return null;
		}

	}

	/// <summary>
	/// coroutine used when play button is pressed
	/// </summary>
	/// <returns></returns>
	IEnumerator MoveUpPlayButton() {
		// Moves the play button up from 0 to 7 while keeping its current x.
		float max = 7;
		float min = 0;

		float xPos = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width / 2f), 0, 0)).x;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.play.transform.position = new Vector2(this.play.transform.position.x
				, min + _i * (max - min));

			yield return null;
		}
	}

	/// <summary>
	/// used when the play button is pressed, the restart button will move up
	/// </summary>
	/// <returns></returns>
	IEnumerator MoveUpRestartButton() {
		float max = 7;
		float min = 0;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.restart.transform.position = new Vector2(this.restart.transform.position.x
				, min + _i * (max - min));

			yield return null;
		}
	}

	/// <summary>
	/// used when the play button is pressed, the menu button will move up
	/// </summary>
	/// <returns></returns>
	IEnumerator MoveUpMenuButton() {
		float max = 7;
		float min = 0;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.backToMenu.transform.position = new Vector2(this.backToMenu.transform.position.x
				, min + _i * (max - min));

			yield return null;
		}

	}

	/// <summary>
	/// Coroutine used when play button is pressed, the soundSettings button will move up
	/// </summary>
	/// <returns></returns>
	IEnumerator MoveUpSoundsettings() {
		float max = 7;
		// Starts from -4, where the sound button slid down to.
		float min = -4;

		for (float i = 0; i <= 1; i += 0.05f) {
			float angle = i * Mathf.PI * 0.5f;
			float _i = Mathf.Sin(angle);

			this.soundSettings.transform.position = new Vector2(this.soundSettings.transform.position.x
				, min + _i * (max - min));

			yield return null;
		}

	}

	public void EndMission_MenuButton() {
		AudioContainer.PlaySound(SoundType.ButtonSound);
		SceneManager.LoadScene("MainMenu");
		// Time.timeScale is global and survives scene loads, so without this reset the loaded
		// scene would start frozen.
		Time.timeScale = 1;
	}

	public void EndMission_RetryButton () {
		AudioContainer.PlaySound(SoundType.ButtonSound);

		int biomeLevel = (int)GameOptions.Instance.GetBiome();
		int missionNumber = GameOptions.Instance.GetMissionNumber();
		// Retrying the tutorial (biome 0, mission 0) loads a scene by the build index held in
		// SubMenuCases.pressToStart; every other mission reloads "TwistedWay".
		if(biomeLevel == 0 && missionNumber == 0) {
			SceneManager.LoadScene((int)SubMenuCases.pressToStart);
		}
		else {
			SceneManager.LoadScene("TwistedWay");
		}

		Time.timeScale = 1;
	}

	public void EndMission_NextMissionButton() {
		AudioContainer.PlaySound(SoundType.ButtonSound);

		int currentLVL = GameOptions.Instance.GetMissionNumber();
		Biome currentBiome = GameOptions.Instance.GetBiome();
		// The mission number is advanced before IsLast is asked about the new number, and it stays
		// advanced even when the game returns to MainMenu.
		GameOptions.Instance.SetMissionNumber(currentLVL + 1);
		if (ManagerScript.IsLast(currentBiome, currentLVL+1)) {
			SceneManager.LoadScene("MainMenu");
			Time.timeScale = 1;
		}
		else {
			SceneManager.LoadScene("TwistedWay");
			Time.timeScale = 1;
		}
	}
}
