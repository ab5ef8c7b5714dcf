/*
 * Scrolls one parallax layer and recycles its child sprites so the layer appears endless. Move
 * shifts the layer by a delta divided by ratio, and LoopBackgroundParts moves a part that has left
 * the view to the far end of the row. Ground layers stay in place. The left-to-right order built
 * in Awake is kept as parts are moved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScrollingScriptSE : MonoBehaviour {
    public float ratio;
    public bool ground;
    public bool directionRight;
    public bool isLinkedToCamera;
    public bool isLooping;

    List<Transform> backgroundPart;
    TrackingCamera camera;

    void Awake() {
        if (isLooping) {
            // Get all the children of layer that have Renderer
            backgroundPart = new List<Transform>();

            for (int i = 0; i < transform.childCount; i++) {
                Transform child = transform.GetChild(i);

                if (child.GetComponent<Renderer>() != null) {
                    backgroundPart.Add(child);
                }
            }

            // Sort by position.
            // Note: Get the children from left to right.
            // We would need to add a few conditions to handle
            // all the possible scrolling directions.
            backgroundPart = backgroundPart.OrderBy(
              t => t.position.x).ToList();
        }
    }

    void Start() {
        camera = Camera.main.GetComponent<TrackingCamera>();
    }

    /// <summary>
    /// The sign of delta sets the direction. For example, ratio 4 moves the layer a quarter of
    /// delta.
    /// </summary>
    public void Move(float delta) {
        directionRight = delta > 0;
        if (ground) {
            delta = 0;
        }
        else {
            delta /= ratio;
        }

        Vector3 vector = new Vector3(delta, 0);

        transform.Translate(vector);
        LoopBackgroundParts();
    }
    /// <summary>
    /// This variant moves per second by the tracking camera's speed divided by ratio and can drag
    /// the main camera along with it.
    /// </summary>
    void FixedUpdate2() {
        directionRight = camera.direction > 0;
        float delta;
        if (ground) {
            delta = 0;
        }
        else {
            delta = camera.cameraSpeed / ratio;
        }

        Vector3 vector = new Vector3(delta, 0);
        vector *= Time.deltaTime;

        transform.Translate(vector);

        if (isLinkedToCamera) {
            Camera.main.transform.Translate(vector);
        }

        LoopBackgroundParts();
    }

    /// <summary>
    /// Needs at least two parts, because it reads the second and second-to-last entries.
    /// </summary>
    void LoopBackgroundParts() {
        // Check if the child is already above the left edge
        if (isLooping) {
            Transform firstChild = backgroundPart.FirstOrDefault();

            Transform nextFirstChild = backgroundPart[1];
            Transform preLastChild = backgroundPart[backgroundPart.Count - 2];
            Transform lastChild = backgroundPart.Last();

            if (directionRight) {

                if (firstChild != null) {
                    // Once the second part is left of the camera and out of view, the first part,
                    // which lies further left, is off screen too. It moves just past the last
                    // part's right side; for example, a last part at x 20 with width 10 puts it at
                    // 30. Moving it to the end of the list keeps the order left to right.
                    if (nextFirstChild.position.x < Camera.main.transform.position.x) {
                        // Check if the child is already
                        // out of both edges
                        if (!nextFirstChild.GetComponent<Renderer>().IsVisibleFrom(Camera.main)) {
                            // Get the last child position.
                            Vector3 lastPosition =
                              lastChild.transform.position;

                            // Get the last child width.
                            Vector3 lastSize = lastChild.GetComponent<Renderer>().bounds.max -
                              lastChild.GetComponent<Renderer>().bounds.min;

                            firstChild.position = new Vector3(lastPosition.x + lastSize.x,
                              firstChild.position.y,
                              firstChild.position.z);

                            backgroundPart.Remove(firstChild);
                            backgroundPart.Add(firstChild);
                        }
                    }
                }


            }
            else {
                // Mirror case: the last part moves left of the first part by the first part's
                // width and becomes the new head.
                if (preLastChild.position.x > Camera.main.transform.position.x) {
                    if (!preLastChild.GetComponent<Renderer>().IsVisibleFrom(Camera.main)) {
                        Vector3 position = firstChild.transform.position;
                        Vector3 size = firstChild.GetComponent<Renderer>().bounds.max - firstChild.GetComponent<Renderer>().bounds.min;

                        lastChild.position = new Vector3(position.x - size.x,
                              lastChild.position.y,
                              lastChild.position.z);

                        backgroundPart.Remove(lastChild);
                        backgroundPart.Insert(0, lastChild);
                    }
                }
            }
        }
    }
}
