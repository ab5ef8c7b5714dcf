using UnityEngine;

public class sylaro_UVScroller : MonoBehaviour {
	public float speedY = 0.5f;
	public float speedX;
	public int targetMaterialSlot;
	private Renderer myrender;
	
	private float timeWentX;
	private float timeWentY;
	
	// Use this for initialization
	void Start () {
		myrender = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		timeWentY += Time.deltaTime *speedY;
		timeWentX += Time.deltaTime *speedX;
		// Renderer.material gives this renderer its own copy, so other objects sharing the
		// material do not scroll. Both offsets grow without limit.
		myrender.material.SetTextureOffset ("_MainTex", new Vector2(timeWentX, timeWentY));
	}
}
