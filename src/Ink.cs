using UnityEngine;
using UnityEngine.UI;

public class Ink : MonoBehaviour
{
    private Text        text;
    private DrawLineMouseSE comDrawLineMouseSE;

    void Awake()
    {
        this.text = this.GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        // Fetched in Start, after every Awake has run.
        this.comDrawLineMouseSE = Camera.main.GetComponent<DrawLineMouseSE>();
    }

    // Update is called once per frame
    void Update()
    {
        // The cast truncates toward zero, so 12.9 ink displays as 12.
        int ink = (int)this.comDrawLineMouseSE.ink;
        this.text.text = "Ink: " + ink;
    }
}
