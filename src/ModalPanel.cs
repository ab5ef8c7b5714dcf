/*
 * Provides a scene's single yes/no dialog. Instance finds the panel once and caches it, Choice
 * shows it and rebinds both buttons to the given actions, and ClosePanel hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModalPanel : MonoBehaviour {
	public Text question;
	public Button yesButton;
	public Button noButton;
	public GameObject modalPanelObject;

	private static ModalPanel modalPanel;

	public static ModalPanel Instance() {
		if (!modalPanel) {
			modalPanel = FindObjectOfType(typeof(ModalPanel)) as ModalPanel;
			if (!modalPanel)
				Debug.LogError("There needs to be one active ModalPanel script on a GameObject in your scene.");
		}

		return modalPanel;
	}

	/// <summary>
	/// Returns true and changes nothing when the text already matches; otherwise it updates the
	/// text and returns false.
	/// </summary>
	public bool ChangeText(string question) {
		if (this.question.text == question)
			return true;
		
		this.question.text = question;
		return false;
	}

	public void Choice(string question, UnityEngine.Events.UnityAction yesEvent, UnityEngine.Events.UnityAction noEvent) {
		modalPanelObject.SetActive(true);

		this.question.text = question;
		// Clearing first stops callbacks from earlier Choice calls from stacking up.
		yesButton.onClick.RemoveAllListeners();
		yesButton.onClick.AddListener(yesEvent);
		noButton.onClick.RemoveAllListeners();
		noButton.onClick.AddListener(noEvent);
		// Only the no button closes the panel here; a yes action must close it itself if needed.
		noButton.onClick.AddListener(ClosePanel);
	}

	public void ClosePanel() {
		modalPanelObject.SetActive(false);
	}
}
