using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen of the menu (GamePrefsManager.loadingSpecialView): shown while a mission scene
/// loads.
/// </summary>
public class LoadingSpecialView : MonoBehaviour
{
    public void LoadScene(int buildIndex)
    {
        gameObject.SetActive(true);
        SceneManager.LoadScene(buildIndex);
    }
}
