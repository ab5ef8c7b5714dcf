/*
 * Destroys a block once it lies more than twice the block's dist to the left of the main camera's
 * left screen edge.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

    Block block;
    Vector3 leftPoint = Vector3.zero;

    void Start () {
        block = GetComponent<Block>();
	}
	
	void Update () {
        float dist = block.dist;
        // Screen point (0,0) is the bottom-left corner, so only its x value is used.
        Vector3 leftPointOfCam = Camera.main.ScreenToWorldPoint(leftPoint);

        if (gameObject != null)
        {
            if (leftPointOfCam.x - dist * 2 > transform.position.x)
            {
                Destroy(gameObject);
            }
        }
    }
}
