/*
 * Moves the camera along x on each physics step. At the mission end border it stops the running
 * coroutine and adds no movement. While the player is dead it scrolls right at a fixed speed.
 * Otherwise FollowPLayer hands the movement to a Returner and passes the resulting x shift to the
 * parallax script, so the background moves with the camera.
 */
using UnityEngine;

public class TrackingCamera : MonoBehaviour
{
    public delegate void MethodContainer();
    public event MethodContainer PlayerDeathEvent;

    public FollowWaypointsScript waypointScript;
    GameObject player;
    public float acceleration;
    public float cameraSpeed;
    public float direction;

    /// <summary>
    /// These screen-space points lie at 5% and 17.5% of the screen width. They are read when the
    /// component is created and are turned into world points on every step.
    /// </summary>
    Vector3 rightLine = new Vector3(0.5f * (Screen.width / 10f), 0f, 0f);
    Vector3 leftLine = new Vector3(1.75f * (Screen.width / 10f), 0f, 0f);

    Vector2 rightPointCamera = new Vector2(Screen.width, 0);
    Vector2 leftPointCamera = new Vector2(0,0);

    Coroutine coroutineContainer;

    const float leftBorderDistance = 1.75f;
    const float rightBorderDistance = 0.5f;
    SortingParallaxScript sortingParallaxScript;

    Returner returner;

    private bool doing_1;
    private bool doing_2;
    private bool doing_3;

    private bool gotNoPointsToFollow;

    private Vector3 lastFollowPoint;
    private Vector3 oldPos;

    // Start is called before the first frame update
    void Start()
    {
        sortingParallaxScript = GameObject.FindObjectOfType<SortingParallaxScript>();
        player = GameObject.Find("Player");
        waypointScript = player.GetComponent<FollowWaypointsScript>();
        // The starting speed is 0.04 below the waypoint script's minSpeed.
        cameraSpeed = waypointScript.minSpeed - 0.04f;
        // The Returner shares this transform and the player's transform, so it moves the camera
        // directly.
        returner = new Returner(waypointScript, transform, player.transform, leftLine);
        oldPos = transform.position;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // The mission end case is checked first, so it takes priority over the player's death.
        if (MissionManager.playerOutOfTheEndMissionBorder)
        {
            if (coroutineContainer != null)
            { 
                StopCoroutine(coroutineContainer);
            }
            
            cameraSpeed = 0;
            transform.position += new Vector3(cameraSpeed, 0) * Time.deltaTime;
            direction = 0f;
        }
        else
        {
            if (InGameUIManagerScript.playerDead)
            {
                // After death the camera drifts right at 2 units per second, and the return skips
                // following and parallax.
                cameraSpeed = 2f;
                transform.position += new Vector3(cameraSpeed, 0) * Time.deltaTime;
                direction = 0f;
                return;
            }
            FollowPLayer();
        }
    }


    void FollowPLayer()
    {
        // These locals hide the screen-space fields with their world-space positions for this
        // step.
        Vector3 rightLine = Camera.main.ScreenToWorldPoint(this.rightLine);
        Vector3 leftLine = Camera.main.ScreenToWorldPoint(this.leftLine);

        if (player)
        {
            float distance = player.transform.position.x - rightLine.x;
            float distanceRef = waypointScript.GetLastPoint().x - leftLine.x;

            //Проценты границ
            Vector2 worldRightPCamera = Camera.main.ScreenToWorldPoint(rightPointCamera);
            Vector2 worldLeftPCamera = Camera.main.ScreenToWorldPoint(leftPointCamera);
            float maxR = worldRightPCamera.x - rightLine.x;
            float distance_pR = distance / maxR;

            float maxL = leftLine.x - worldLeftPCamera.x;
            float distance_pL = distanceRef / maxL;

            float step = 0;
            // gotNoPointsToFollow mirrors the waypoint script's flag. On each change the Returner
            // is stopped once before it is given its new target mode.
            if(gotNoPointsToFollow != waypointScript.GotNoPointsToFollow)
            {
                returner.Stop();
                gotNoPointsToFollow = !gotNoPointsToFollow;
            }

            float distanceRefAbs = Mathf.Abs(distanceRef);
            if (waypointScript.GotNoPointsToFollow)
            {

                // With no waypoints left, the Returner follows the player transform itself, using
                // 1.5 rather than the 4 used in the waypoint case.
                returner.SetFollowTransform(player.transform);
                returner.Init(1.5f);
                returner.Update();

                // The camera's x change since the last step is passed to the parallax script, and
                // oldPos is reset on both paths so each shift is counted once.
                sortingParallaxScript.Move(transform.position.x - oldPos.x);
                oldPos = transform.position;
                return;
            }

            returner.SetFollowTransform(null);
            // Otherwise the target is a fixed point 5 units to the player's left, re-set on every
            // step.
            returner.SetDestination(player.transform.position - new Vector3(5,0));
            returner.Init(4);
            returner.Update();

            sortingParallaxScript.Move(transform.position.x - oldPos.x);
            oldPos = transform.position;
        }
    }
}
