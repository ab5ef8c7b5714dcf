using UnityEngine;
using System.Collections;
using System.Collections.Generic;     

public class FollowWaypointsScript : MonoBehaviour
{
    private static FollowWaypointsScript _Instance;

    public float movementSpeed;

    public DrawLineMouseSE Draw;

    public float maxSpeed;

    public float minSpeed;

    public float acceleration;

    public Animator animPropeller;

    private Rigidbody2D storedRigidbody;

    private GameObject _Line;

    public GameObject Line;

    private static int[] speedChangeOfAngle = { 100, 110, 130 };

    /// <summary>
    /// Grand list for waypoints
    /// </summary>
    public List<List<Vector3>> GrandList;

    /// <summary>
    /// Current velocity of the plane
    /// </summary>
    public Vector3 direction;

    /// <summary>
    /// Turn rate of the plane in degrees per second
    /// </summary>
    private int degreesDelta;


    private const float TRUE_MIN_SPEED = 4f;
    /// <summary>
    /// A waypoint index inside the current line
    /// </summary>
    int row;

    int column;

    private int lastVisititRow = int.MaxValue;


    public bool GotNoPointsToFollow;
    private const float SINGLE_POINT_TIME_LIMIT = 0.4f;
    private float lastPointAssignTime = float.MaxValue;
    private Vector3 lastPoint;
    private const float currentPostionColor = 127.5f;

    #region Speed control

    public static FollowWaypointsScript Instance
    {
        get
        {
            return _Instance;
        }
    }

    /// <summary>
    /// Innings the plane should "gain speed" in the beginning
    /// </summary>
    /// <returns>The acceleration.</returns>
    IEnumerator SpeedAcceleration()
    {
        minSpeed = 0;
        movementSpeed = 0;

        WaitForFixedUpdate waiter = new WaitForFixedUpdate();

        // Ramps minSpeed from 0 to TRUE_MIN_SPEED over about one second of physics time, since
        // each fixed step adds fixedDeltaTime * 4; e.g. at 0.02 s per step it takes 50 steps.
        while ((minSpeed < TRUE_MIN_SPEED))
        {
            minSpeed += Time.fixedDeltaTime * TRUE_MIN_SPEED;
            yield return waiter;
        }

        // Clamps the last step's overshoot so minSpeed ends exactly at TRUE_MIN_SPEED.
        minSpeed = TRUE_MIN_SPEED;
    }

    #endregion

    /// <summary>
    /// До того, как выполняется скрипт Start, кэширум все компоненты
    /// </summary>
    void Awake()
    {
        GrandList = new List<List<Vector3>>();

        storedRigidbody = GetComponent<Rigidbody2D>();
        _Instance = this;
        // Started in Awake so the ramp begins from zero before the first FixedUpdate.
        StartCoroutine(SpeedAcceleration());
    }

    /// <summary>
    /// This loop runs once at scene is begin
    /// </summary>
    void Start()
    {
        Draw = Camera.main.GetComponent<DrawLineMouseSE>();

        // degreesDelta stays 0 when the plane index is out of range, so the plane then never
        // turns.
        if (MenuManager.currentPlane < speedChangeOfAngle.Length)
        {
            degreesDelta = speedChangeOfAngle[MenuManager.currentPlane];
        }
        else
        {
            Debug.LogError("Overflow array" + MenuManager.currentPlane);
        }

    }

    /// <summary>
    /// Hanldes movement of the plane
    /// </summary>
    void FixedUpdate()
    {
        // Maps speed to a propeller rate of 1 at TRUE_MIN_SPEED and 2 at maxSpeed; maxSpeed must
        // differ from 4 or this divides by zero.
        var animationSpeed = 1 + (movementSpeed - TRUE_MIN_SPEED) / (maxSpeed - TRUE_MIN_SPEED);
        animPropeller.SetFloat(speedId, animationSpeed);


        // Past the end border waypoints are ignored and speeds are pinned to the exit constants
        // each step.
        if (MissionManager.playerOutOfTheEndMissionBorder)
        {
            minSpeed = min_speedAtExit;
            movementSpeed = movement_speedAtExit;
        }
        else
            HandleWalkWaypoints();
    }

    private const float min_speedAtExit = 3.0f;
    private const float movement_speedAtExit = 4.0f;
    private int speedId = Animator.StringToHash("speed");

    float sqr(float x) { return x * x; }

    float dist2(Vector2 v, Vector2 w)
    {
        return sqr(v.x - w.x) + sqr(v.y - w.y);
    }

    /// <summary>
    /// Returns true when p projects before v on the segment v-w, i.e. the plane has not reached v
    /// yet; a zero-length segment also counts as not reached.
    /// </summary>
    bool isBeforeSegmentStart(Vector2 p, Vector2 v, Vector2 w)
    {
        float l2 = dist2(v, w);
        if (l2 == 0) return true;
        float t = ((p.x - v.x) * (w.x - v.x) + (p.y - v.y) * (w.y - v.y)) / l2;
        if (t < 0) return true;
        else return false;
    }

    void HandleWalkWaypoints()
    {
        var list = GrandList;

        // The assignment stores the result in GotNoPointsToFollow on every check, so the flag
        // tracks the latest state.
        if (GotNoPointsToFollow = CheckPointToFollow(list))
        {
            return;
        }

        SpeedUp();

        var targetAngle = 0f;
        // Skips at most 30 waypoints per physics step, bounding the work when many points are
        // already reached.
        for (var i = 0; i++ < 30;)
        {      

            if (GotNoPointsToFollow = CheckPointToFollow(list))
            {
                return;
            }


            if (SkipPoints(list, out targetAngle))
            {
                break;
            }
        }

        // The last pass may have moved past the last line.
        if (GotNoPointsToFollow = CheckPointToFollow(list))
        {
            return;
        }






        // Editor-only debug line from the plane to its current target.
        Debug.DrawLine(transform.position, list[column][row], Color.blue);

        MoveTo(targetAngle);
    }

    /// <summary>
    /// Checks next point
    /// </summary>
    /// <returns>if true => no more points in the mission</returns>
    /// <param name="list">source of points (GrandList)</param>
    bool CheckPointToFollow(List<List<Vector3>> list)
    {
        if (list.Count < 0)
        {
            return true;
        }

        // Indices point past the current line or past all lines: either return to the previous
        // line's remembered row or advance to the next valid point.
        if ((list.Count <= column) || list[column].Count <= row)
        {
            // Resumes a row in the previous line when it has since grown beyond the row where the
            // plane left it.
            if (column > 0 && list[column - 1].Count > lastVisititRow)
            {
                row = lastVisititRow;
                --column;
                // Resets the marker so this resume happens only once.
                lastVisititRow = int.MaxValue;
                return false;
            }

            var nextColumn = column;
            var nextRow = row;
            if (GetNextPoint(GrandList, ref nextColumn, ref nextRow))
            {
                column = nextColumn;
                row = nextRow;
                return false;
            }

            return true;
        }

        return false;
    }

    void SpeedUp()
    {
        movementSpeed = movementSpeed + Time.deltaTime * acceleration;
        if (movementSpeed >= maxSpeed)
        {
            movementSpeed = maxSpeed;
        }
    }


    /// <summary>
    /// Move to specified angle.
    /// </summary>
    /// <param name="targetAngle">The target angle.</param>
    void MoveTo(float targetAngle)
    {
        var currentAngle = transform.rotation.eulerAngles.z;
        direction = new Vector3(Mathf.Cos(currentAngle * Mathf.Deg2Rad),
                                Mathf.Sin(currentAngle * Mathf.Deg2Rad)) * movementSpeed;
        storedRigidbody.velocity = direction;
        transform.position += direction * Time.deltaTime;

        //Change angle
        var targetQuaternion = Quaternion.Euler(0, 0, targetAngle);
        // Turns at most degreesDelta degrees per second toward the target angle, giving a limited
        // turn rate.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetQuaternion,
            degreesDelta * Time.deltaTime
        );
    }

    public Vector3 GetLastPoint()
    {
        return lastPoint;
    }

    bool SkipPoints(List<List<Vector3>> list, out float targetAngle)
    {
        lastPoint = list[column][row];

        Vector2 moveToPoint = list[column][row] - transform.position;
        var distance = moveToPoint.sqrMagnitude;
        targetAngle = Mathf.Atan2(moveToPoint.y, moveToPoint.x) * Mathf.Rad2Deg;

        // A point is passed when closer than sqrt(2) units, already behind the plane, or its time
        // window has expired.
        if (distance < 2
            || !checkPoint(list)
            || lastPointAssignTime < Time.time)
        {
            // Moving past the end of a line remembers the row count, marks the line fully done and
            // starts the next line at row 0.
            if (list[column].Count <= ++row)
            {
                lastVisititRow = row;
                row = 0;
                Draw.SetCurrentLineProgress(column, 1f);
                ++column;
            }
            if (list.Count > column)
            {
                // Progress is the fraction of points passed, e.g. row 5 of 20 gives 0.25.
                Draw.SetCurrentLineProgress(column, (float)row / list[column].Count);
            }
            // Gives the next point SINGLE_POINT_TIME_LIMIT seconds; a point not passed by then is
            // skipped.
            lastPointAssignTime = Time.time + SINGLE_POINT_TIME_LIMIT;

            return false;
        }

        return true;


    }

    /// <summary>
    /// Advances the ref indices to the next existing point, stepping over empty lines; returns
    /// false once all lines are used up.
    /// </summary>
    bool GetNextPoint(List<List<Vector3>> list, ref int checkedColumn, ref int checkedRow)
    {
        if (list.Count <= checkedColumn)
        {
            return false;
        }


        while (true)
        {
            if (list[checkedColumn].Count <= ++checkedRow)
            {
                checkedRow = 0;
                checkedColumn++;
            }

            if (list.Count <= checkedColumn)
            {
                return false;
            }

            if ((list.Count > checkedColumn) && (list[checkedColumn].Count > checkedRow))
            {
                break;
            }
        }

        return true;
    }

    /// <summary>
    /// Searches ahead with doubling steps (1, 2, 4, ...) for the first point more than 1 unit away,
    /// then returns true while the plane has not reached the current point in that direction.
    /// </summary>
    bool checkPoint(List<List<Vector3>> list)
    {
        Vector3 currentPoint = list[column][row];

        var distance = 1f;
        float nextPointDistance;
        var localColumnIndex = column;
        var localRowIndex = row;
        var rowIncrement = 1;

        while (true)
        {
            localRowIndex += rowIncrement;

            if (list[localColumnIndex].Count <= localRowIndex)
            {
                localColumnIndex++;
                localRowIndex = 0;
            }


            // Reaching the end of all lines counts as not yet passed via this test.
            if (list.Count <= localColumnIndex)
            {
                return true;
            }

            if ((list.Count > localColumnIndex) && (list[localColumnIndex].Count > localRowIndex))
            {
                nextPointDistance = Vector2.Distance(currentPoint, list[localColumnIndex][localRowIndex]);
                rowIncrement *= 2;
            }
            else
            {
                nextPointDistance = 0;
            }

            if (distance < nextPointDistance)
            {
                break;
            }
        }


        return isBeforeSegmentStart(transform.position, currentPoint,
                                     list[localColumnIndex][localRowIndex]);
    }

    void GetColorAtPath(ref float start, ref float end, float x)
    {
        if (x > 0)
        {
            start = 0;
            // For positive x the end value is 127.5 / x, e.g. x = 0.5 gives 255.
            end = currentPostionColor / x;
        }
        else
        {
            end = 255;
            // For x <= 0 end is 255 and start is (127.5 - 255x) / (1 - x); e.g. x = -1 gives
            // 191.25.
            start = (currentPostionColor - end * x) / (1 - x);
        }

    }

}
