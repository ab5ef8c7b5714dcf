/*
 * Moves a transform, kept at y 0 and z -10, so a destination point lands under the screen column
 * of leftLine. Init measures the gap, MoveToLine eases across it over timeToReturn seconds with
 * SmoothStep, and StayOnLine then holds the offset while reporting camera speed. Init must run
 * before Update, because MoveToLine divides by timeToReturn.
 */
using UnityEngine;

public class Returner {

    FollowWaypointsScript waypointScript;
    Transform transform;
    Transform playerTransform;

    Vector3 leftLine;

    float cameraSpeed;
    float timeToReturn;
    float timeLeft;
    float deltaCameraPoints;
    float dist3;
    float deltaPostion;
    float t0;
    float t1;

    bool started;
    bool onLine;

    Vector3 _destinationPosition;
    /// <summary>
    /// A followed transform takes priority over the stored point for as long as it exists.
    /// </summary>
    Vector3 destinationPosition {
        get {
            if (playerTransform) {
                return playerTransform.position;
            }
            else {
                return _destinationPosition;
            }
        }
    }

    public void SetDestination(Vector3 dest) {
        _destinationPosition = dest;
    }

    public void SetFollowTransform(Transform transf) {
        playerTransform = transf;
    }

    public float GetCameraSpeed() {
        return cameraSpeed;
    }

    public void Init(float timeToReturn) {
        // Repeated calls are ignored until Stop is called.
        if (started) {
            return;
        }

        this.timeToReturn = timeToReturn;
        timeLeft = timeToReturn;
        deltaCameraPoints = transform.position.x - Camera.main.ScreenToWorldPoint(leftLine).x;
        float backParts = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0)).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        float dist2 = Camera.main.ScreenToWorldPoint(leftLine).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        // dist3 is the world distance from leftLine to the screen centre, so a camera x of
        // destination.x + dist3 puts the destination under leftLine.
        dist3 = -dist2 + backParts;
        deltaPostion = destinationPosition.x + dist3 - transform.position.x;
        t0 = 0;
        t1 = 1;
        onLine = false;
        started = true;
    }

    public void Stop() {
        started = false;
    }

    public Returner(FollowWaypointsScript waypointScript, Transform transform, Transform playerTransform, Vector3 leftLine) {

        this.waypointScript = waypointScript;
        this.transform = transform;
        this.playerTransform = playerTransform;
        this.leftLine = leftLine;
    }

    public void Update() {

        if (!onLine) {
            MoveToLine();
        }
        else {
            StayOnLine();
        }
    }

    private void MoveToLine() {
        timeLeft -= Time.deltaTime;
        float p = 1 - (timeLeft / timeToReturn);
        float t = Mathf.SmoothStep(1, 0, p);
        t0 = t;
        float percent = (t1 - t0);
        // t falls from 1 to 0. The step t1 - t0 divided by deltaTime gives the easing speed, which
        // is added to the plane's speed. For example, with 2 s to return, after 1 s t is 0.5 and
        // half of deltaPostion remains.
        float deltaSpeed = percent * deltaPostion / Time.deltaTime;
        cameraSpeed = deltaSpeed + waypointScript.movementSpeed;
        if (timeLeft < 0) {
            transform.position = new Vector3(destinationPosition.x + dist3, 0, -10);
            cameraSpeed = waypointScript.movementSpeed;
            onLine = true;
        }
        else {
            transform.position = new Vector3(destinationPosition.x + dist3 - deltaPostion * t, 0, -10);
        }

        t1 = t0;
    }

    private void StayOnLine() {
        transform.position = new Vector3(destinationPosition.x + dist3, 0, -10);
        cameraSpeed = waypointScript.movementSpeed;
    }
}
