using UnityEngine;

public class Edge : MonoBehaviour {
    public delegate void MethodContainer(); // 여러 함수를 hold 하는 container

    private bool once = true;

    public event MethodContainer PlayerDeadEvent;
    public event MethodContainer SaveScoreEvent;

    // Start is called before the first frame update
    void Start () {
        PlayerDeadEvent += new MethodContainer (InGameUIManagerScript.Instance.PlayerDead);
        SaveScoreEvent += new MethodContainer (GamePrefsManager.Instance.SaveScore);
    }

    public void OnCollisionEnter2D (Collision2D coll) {
        // Only the first contact by a "Player"-tagged object counts; once is cleared below, so
        // later contacts do nothing.
        if (coll.gameObject.tag == "Player" && once) {
            // Both events fire before the player object is removed.
            PlayerDeadEvent.Invoke (); // 여러 함수 동시에 실행 
            SaveScoreEvent.Invoke ();
            coll.gameObject.GetComponent<Player> ().Destroy ();
            once = false;
        }
    }
}
