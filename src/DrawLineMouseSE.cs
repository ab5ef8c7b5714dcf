/*
 * Lets one finger draw lines that the player follows, paying for each line in ink by distance. A
 * touch that begins spawns a line from the prefab, gives it to the player's waypoint follower and
 * eases time down to 0.5; moves add points at least minDist apart while ink covers them; lifting
 * the finger or running dry eases time back to 1. Once rechargingTime passes with no new point,
 * Update refills ink linearly from its level at that moment, at rechargeSpeed per second, up to
 * the current plane's maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawLineMouseSE : MonoBehaviour {

    // Игрок
    public GameObject player;
    public FollowWaypointsScript pointsToFollow;

    // Префаб линии
    public GameObject linePrefab;

    public float minDist = 0.5f;

    public bool isMousePressed;

    [Space(10.0f)]
    [Header("Ink settings")]
    public double ink;
    /// <summary>
    /// Indexed by MenuManager.currentPlane. If that index is out of range, an error is logged and
    /// maximumInk stays 0, so ink starts at 0.
    /// </summary>
    public float[] maxInkByPlane;

    public bool recharge;
    public float rechargingTime = 0.5f;
    public float rechargeSpeed = 10.0f;

    public bool isPainted;

    /// <summary>
    /// Time of the last point added. The recharge delay counts from this moment.
    /// </summary>
    float lastPointTime = 0f;
    /// <summary>
    /// startInk and rechargeStartTime record the state when a recharge begins.
    /// </summary>
    float startInk;
    float rechargeStartTime;
    float dist;
    float maximumInk;
    

    GameObject[] Line;

    /// <summary>
    /// Set only when exactly one finger is down; with two or more it is null and nothing is drawn.
    /// </summary>
    private Touch? currentTouch;

    public bool isCharinging = false;

    private Vector3 firstPos;

    private GameObject currentLine;

    private DrawingLine currentDrawingLine;

    private Vector2 lastPaintedPoint;

    private AudioSource paintingSound;

    private List<DrawingLine> drawingLineList = new List<DrawingLine>();

    void Start ()
    {
        player = GameObject.Find("Player");
        pointsToFollow = player.GetComponent<FollowWaypointsScript>();

        if (MenuManager.currentPlane < maxInkByPlane.Length)
        {
            maximumInk = maxInkByPlane[MenuManager.currentPlane];
        }
        else
        {
            Debug.LogError("Overflow array" + MenuManager.currentPlane);
        }

        ink = maximumInk;
    }

    Touch? getCurrentTouch()
    {
        if (Input.touchCount == 1)
            return Input.GetTouch(0);
        return null;
    }

    bool getDown()
    {
        return (currentTouch.HasValue && currentTouch.Value.phase == TouchPhase.Began);
    }

    bool getMoved()
    {
        return (currentTouch.HasValue && currentTouch.Value.phase == TouchPhase.Moved);
    }

    bool getUp()
    {
        return (currentTouch.HasValue && (currentTouch.Value.phase == TouchPhase.Ended || currentTouch.Value.phase == TouchPhase.Canceled));
    }

    Vector3 getPosition()
    {
        if (currentTouch.HasValue)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(currentTouch.Value.position);
            position.z = 0.0f;
            return position;
        }

        // With no touch it returns the origin.
        return Vector2.zero;
    }
    
    void Update ()
    {
        if (recharge)
            return;

        // Drawing needs at least 1 ink.
        if (ink >= 1 && !MissionManager.playerOutOfTheEndMissionBorder)
            Painting();
        
        // Time.time follows timeScale, so while time is slowed the real wait before recharging is
        // longer.
        var isNotPaintingForRechargingTime = Time.time > lastPointTime + rechargingTime;
        isCharinging = isNotPaintingForRechargingTime;

        if (isNotPaintingForRechargingTime)
        {
            // The snapshot is taken once per pause. With 3 ink at the snapshot and rechargeSpeed
            // 10, ink reads 5 after 0.2 s.
            if (isPainted)
            {
                rechargeStartTime = Time.time;
                startInk = (float)ink;
                isPainted = false;
            }

            ink = startInk + (Time.time - rechargeStartTime) * rechargeSpeed;

            if (ink > maximumInk)
            {
                ink = maximumInk;
            }
        }
    }

    /// <summary>
    /// index is the line's position in drawing order, counted from the first line drawn.
    /// </summary>
    public void SetCurrentLineProgress(int index, float value)
    {
        drawingLineList[index].SetProgress(value);
    }

    void Painting()
    {
        currentTouch = getCurrentTouch();

        // A touch over a UI element is ignored.
        if (currentTouch.HasValue && EventSystem.current.IsPointerOverGameObject(currentTouch.Value.fingerId))
            return;

        if (getDown())
        {
            firstPos = getPosition();
            lastPaintedPoint = firstPos;

            //Создаем объект с линией из префаба
            currentLine = Instantiate(linePrefab);

            currentDrawingLine = currentLine.GetComponent<DrawingLine>();

            currentDrawingLine.AddMousePos(firstPos);

            drawingLineList.Add(currentDrawingLine);
            
            pointsToFollow.Line = currentLine;

            lastPointTime = Time.time;
            isPainted = true;

            // Cleared so that the painting sound starts once on each new stroke.
            paintingSound = null;

            StartCoroutine(SmoothDecelerationTime(true, 0.5f, 1f, 0.05f));
        }

        else if (getMoved())
        {
            Vector3 position = getPosition();

            isMousePressed = true;

            // Measured from the last accepted point, not the last frame, so small moves add up
            // until they reach minDist.
            dist = Vector2.Distance(lastPaintedPoint, position);

            if (paintingSound == null)
            {
                paintingSound = AudioContainer.PlaySound(SoundType.PaintingLineSound);
            }

            if (dist < minDist)
                return;

            // A segment longer than the remaining ink is not drawn and uses no ink.
            if (dist < ink)
            {
                lastPaintedPoint = position;
                ink -= dist;

                currentDrawingLine.AddDistance(dist);
                currentDrawingLine.AddMousePos(position);
                
                lastPointTime = Time.time;
                isPainted = true;
            }

            // Below 1 ink Update stops calling Painting, so ink is zeroed and time is eased back
            // here.
            if (ink <= 1)
            {
                ink = 0;
                StartCoroutine(SmoothDecelerationTime(false, 0.5f, 1f, 0.05f));
            }
        }

        else if (getUp())
        {
            isMousePressed = false;
            StartCoroutine(SmoothDecelerationTime(false, 0.5f, 1f, 0.05f));
        }
    }


    /// <summary>
    /// Eases timeScale along a sine curve, stepping i by deltaTimeSlowed each frame; 0.05 takes
    /// about 20 frames. Slowing from 1 to 0.5 at i = 0.5 gives sin(π/4) ≈ 0.707, so the scale is
    /// about 0.646.
    /// </summary>
    public IEnumerator SmoothDecelerationTime(bool isTimeSlowed, float slowedTimeScale, float normalTimeScale, float deltaTimeSlowed)
    {
        if(isTimeSlowed)
        {
            for (float i = 0.0f; i <= 1.0f; i += deltaTimeSlowed)
            {
                float angle = i * Mathf.PI / 2.0f;
                float _i = Mathf.Sin(angle);

                Time.timeScale = normalTimeScale + _i * (slowedTimeScale - normalTimeScale);

                if (Time.timeScale <= slowedTimeScale)
                {
                    Time.timeScale = slowedTimeScale;
                }

                yield return null;
            }
        }
        else
        {
            for (float i = 0.0f; i <= 1.0f; i += deltaTimeSlowed)
            {
                float angle = i * Mathf.PI / 2.0f;
                float _i = Mathf.Sin(angle);

                Time.timeScale = slowedTimeScale + _i * (normalTimeScale - slowedTimeScale);

                if (Time.timeScale >= normalTimeScale)
                {
                    Time.timeScale = normalTimeScale;
                }

                yield return null;
            }
        }

        // The float steps rarely land on 1 exactly, so the last step is snapped to the target.
        Time.timeScale = isTimeSlowed ? slowedTimeScale : normalTimeScale;
    }

    /// <summary>
    /// Stops every coroutine on this component, so the time scale stays at whatever value it had.
    /// </summary>
    public void StopSmoothDecelerationTimeCoroutine()
    {
        StopAllCoroutines();
    }
    
    public void PlayerDead()
    {
        // Finds every object tagged "Line" in the scene, not only those in drawingLineList.
        Line = GameObject.FindGameObjectsWithTag("Line");

        for (int i = 0; i < Line.Length; i++)
        {
            Destroy(Line[i]);
        }
    }
}
