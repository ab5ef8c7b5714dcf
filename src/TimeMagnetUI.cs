/*
 * Keeps a label on screen 1.5 units above the player, showing the magnet time left rounded to one
 * decimal place.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI for time magnet
/// </summary>
public class TimeMagnetUI : MonoBehaviour
{
    private Text txt;

    private Player playerScript;
    private Transform playerPosition;
    private Vector3 camPosition;

	void Start ()
	{
        txt = GetComponent<Text>();
        playerScript = GameObject.Find("Player").GetComponent<Player>();
        playerPosition = GameObject.Find("Player").transform;
	}

	void Update () 
    {
        // Updating stops once the player object is destroyed.
        if (playerPosition)
        {
            camPosition = Camera.main.WorldToScreenPoint(playerPosition.position + new Vector3(0, 1.5f, 0));

            transform.position = camPosition;

            txt.text = System.Math.Round(playerScript.timeLeftMagnet, 1).ToString();

            // Green at 15 or more, orange above 5 and below 15, red at 5 or below.
            txt.color = playerScript.timeLeftMagnet < 15 && playerScript.timeLeftMagnet > 5 ? new Color(1f, .4f, 0f) :
                playerScript.timeLeftMagnet <= 5 ? Color.red : new Color(0f, .8f, .27f);

        }
	}
}
