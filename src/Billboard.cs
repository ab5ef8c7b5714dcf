using UnityEngine;


public class BillBoard : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the camera's rotation rather than looking at it, so the object stays parallel to
		// the view plane.
		transform.rotation = Camera.main.transform.rotation;
	}
}
