/*
 * Asks through the shared ModalPanel whether to delete all saved data. Yes needs a second
 * confirmation before PlayerPrefs is cleared and scene 0 reloads. No only plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DisplayModalPanel : MonoBehaviour
{
    private UnityEngine.Events.UnityAction myYesAction;
    private UnityEngine.Events.UnityAction myNoAction;
    private UnityEngine.Events.UnityAction myCancelAction;
    private ModalPanel modalPanel;

    void Awake()
    {
        // Both the panel and the callbacks are cached here, so OnLoad works only after Awake has
        // run.
        modalPanel = ModalPanel.Instance();
        myYesAction = new UnityEngine.Events.UnityAction(YesFunction);
        myNoAction = new UnityEngine.Events.UnityAction(NoFunction);
    }

    public void OnLoad()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        modalPanel.Choice("Do you want to delete all data?", myYesAction, myNoAction);
    }

    private void YesFunction()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        // Nothing is deleted unless ChangeText returns true.
        if (modalPanel.ChangeText("Are you sure?"))
        {
            // The panel is closed before the prefs are wiped and the first build scene is loaded.
            modalPanel.ClosePanel();
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene(0);
        }

    }

    private void NoFunction()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
    }
}
