/*
 * Shows ": " followed by the best score from GamePrefsManager, read again every frame; bestScore
 * keeps only the value read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBestScore : MonoBehaviour {

	public int bestScore;

	private Text text;

	void Awake ()
	{
		text = this.GetComponent<Text>();

		bestScore = GamePrefsManager.Instance.BestScore();
	}

	void Update()
	{
		text.text = ": " + GamePrefsManager.Instance.BestScore();
	}

}
