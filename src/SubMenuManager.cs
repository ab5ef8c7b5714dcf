/*
 * Sets up one mission-select button for a chosen biome. It picks the button sprite from a
 * three-by-three sheet, unlocks the button only when the previous mission in that biome has
 * progress, tints text and status icons to match, and shows one filled propeller per step of
 * stored progress. The button's GameObject name gives its mission number, less one in every biome
 * but 0. Clicking stores that number in the static missionNum and starts the game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SubMenuManager : MonoBehaviour
{
	public GameObject prefab_MisStatus;

	[HideInInspector]
	public static int missionNum = 0;

	private int currentBiome;

	/// <summary>
	/// Loaded from Resources on first use; Awake needs at least nine sprites, at indices 0 to 8.
	/// </summary>
	private Sprite[] _biomeButtons;
	private Sprite[] biomeButtons
	{
		get
		{
			if (_biomeButtons == null)
			{
				_biomeButtons = Resources.LoadAll<Sprite> ("sub_buttons");
			}

			return _biomeButtons;
		}
	}

	private Sprite[] _propellerSprites;
	private Sprite[] propellerSprites
	{
		get
		{
			if (_propellerSprites == null)
			{
				_propellerSprites = new Sprite[]
				{
					Resources.Load<Sprite>("propler_01"),
					Resources.Load<Sprite>("propler_02"),
					Resources.Load<Sprite>("propler_03")
				};
			}

			return _propellerSprites;
		}
	}


	private Image _defaultButtonSprite;
	private Image defaultButtonSprite
	{
		get
		{
			if (_defaultButtonSprite == null)
			{
				_defaultButtonSprite = this.GetComponent<Image>();
			}

			return _defaultButtonSprite;
		}
	}

	/// <summary>
	/// Static, so every button shares one counter: each SwitchingButtons call takes the next of
	/// three sprites, cycling 0, 1, 2, 0, so neighbouring buttons look different.
	/// </summary>
	private static int currentButton;
	private Sprite[][] sortedButtons;

	void Awake()
	{
		// Regroups the loaded sheet into one row per biome set: row 1 uses sprites 6 to 8 and row
		// 2 uses sprites 3 to 5.
		sortedButtons = new Sprite[][]
		{
			new Sprite[]{biomeButtons[0], biomeButtons[1], biomeButtons[2]},
			new Sprite[]{biomeButtons[6], biomeButtons[7], biomeButtons[8]},
			new Sprite[]{biomeButtons[3], biomeButtons[4], biomeButtons[5]}
		};
	}

	private bool active;

	public void SwitchingButtons(int numBiome)
	{
		currentBiome = numBiome;

		// Biomes above 2 share set 2 for sprites and colors. Progress is read for currentBiome,
		// which keeps the unclamped value.
		if (numBiome > 2) numBiome = 2; //for Osuke Roca

		defaultButtonSprite.sprite = sortedButtons[numBiome][currentButton];

		currentButton = currentButton >= 2 ? 0 : currentButton + 1;

		// A button named "3" is mission 3 in biome 0 but mission 2 in any other biome.
		int serial = numBiome == 0 ? int.Parse(this.name) : int.Parse(this.name) - 1;

		// Mission 0 is always open; any other mission needs nonzero progress on the one before it.
		active = serial == 0 || (GamePrefsManager.GetPlayerProgress(currentBiome, serial - 1) != 0);

        Color outlineColor = MenuManager.Instance.outLineColors[numBiome];

        // Text on a locked button is the outline colour lightened a little in each channel.
        Color textDoesNotActive = new Color(outlineColor.r + 30 / 255f, outlineColor.g + 30 / 255f, outlineColor.b + 5 / 255f);

        if (active == false)
        {
            this.GetComponent<Button>().interactable = false;
            this.GetComponentInChildren<Text>().color = textDoesNotActive;
        }
        else
        {
            this.GetComponent<Button>().interactable = true;
            this.GetComponentInChildren<Text>().color = MenuManager.Instance.textColors[numBiome];
        }
		
		MissionStatus(currentBiome, serial);
	}

	private void MissionStatus(int numBiome, int missNum)
	{
		GameObject missionStatus;

		// Reuses a status object already cloned under this button, so repeated calls do not add
		// more.
		if (transform.FindChild("Mission_Status(Clone)") == null)
		{
			missionStatus = Instantiate(prefab_MisStatus);
			missionStatus.transform.SetParent(transform, false);
		}
		else
		{
			Transform statusTransform = transform.FindChild("Mission_Status(Clone)");
			missionStatus = statusTransform.gameObject;
		}

		int playerStatus = GamePrefsManager.GetPlayerProgress(numBiome, missNum);

		for (int i = 0; i < missionStatus.transform.childCount; i++)
		{
			Transform child = missionStatus.transform.GetChild(i);

			if (active == false)
			{
				child.GetComponent<Image>().color = new Color(170f / 255, 170f / 255, 170f / 255);
			}
			else
			{
				child.GetComponent<Image>().color = new Color(255f / 255, 255f / 255, 255f / 255);
			}

			//set greed propeller

			if (currentBiome < 2) child.GetComponent<Image>().sprite = propellerSprites[1];
			else child.GetComponent<Image>().sprite = propellerSprites[2];

            child.gameObject.SetActive(true);

			// Icons below playerStatus get the first sprite; with playerStatus 2, children 0 and 1
			// are marked and the rest keep the biome sprite.
			if (playerStatus > i) child.GetComponent<Image>().sprite = propellerSprites[0];
			
		}
	}

	public void MissionsButtons()  //This function runs from button events
	{
		//sound
		AudioContainer.PlaySound(SoundType.ButtonSound);

        //set missionNum
        missionNum = currentBiome == 0 ? int.Parse(this.gameObject.name) : int.Parse(this.gameObject.name) - 1;

		//start game
		GamePrefsManager.Instance.StartGame();
    }    
}
