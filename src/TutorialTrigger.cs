/*
 * When a Player-tagged collider enters this 2D trigger, it tells the TutorialMission instance the
 * tutorial has started or finished, depending on isStart.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    [Header("Start or End Tutorial")]
    public bool isStart;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            if (isStart)
            {
                // This needs a TutorialMission to have run Awake, since Instance is null before
                // then.
                TutorialMission.Instance.TutorialStarted();
            }
            else
            {
                TutorialMission.Instance.TutorialFinished();
            }
        }
    }
}
