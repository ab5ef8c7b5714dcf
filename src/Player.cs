/*
 * Handles the player plane's own behaviour: the magnet pickup timer and its shrinking field,
 * steering back below the top of the view once waypoints run out, a nosedive sound, and raising
 * EndMissionEvent on touching an object tagged EndMission. Start subscribes
 * MissionManager.CountMonets and then the UI's EndMissionGUI, and the event invokes them in that
 * order.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
    private const float defoultValue_TimeLeftMagnet = 7f;

    /// <summary>
    /// It is static, so Awake resets it for each new scene.
    /// </summary>
    public static bool magnetOn;
    public FollowWaypointsScript waypointScript;
    public float timeLeftMagnet = defoultValue_TimeLeftMagnet;
    public int pickUpMagnet;

    private int idMagnetAnim = Animator.StringToHash("StartPulseAnim");

    private GameObject magnetField;
    private Animator magnetAnim;
    private Rigidbody2D storedRigidbody;

    private InGameUIManagerScript InGameUIManager_Script;
    private MissionManager MissionManager_Script;
    private AchievementManager achievementManager_Script;

    private AudioSource plainSound;
    private AudioSource audioSource;

    private bool isOnce = true;
    private bool isNosedivePlayed;

    public delegate void EndMissionAction();
    public event EndMissionAction EndMissionEvent;

    private Quaternion diveRot = Quaternion.Euler(0, 0, -30);
    private Quaternion levelRot = Quaternion.Euler(0, 0, 0);

    void Awake() {
        magnetOn = false;
        name = "Player";
        storedRigidbody = GetComponent<Rigidbody2D>();
        achievementManager_Script = GameObject.Find("GamePrefsManager").GetComponent<AchievementManager>();
        achievementManager_Script.SetPlayer_Script(this);
    }
    void Start() {
        InGameUIManager_Script = GameObject.Find("UI Manager").GetComponent<InGameUIManagerScript>();
        MissionManager_Script = Camera.main.GetComponent<MissionManager>();
        magnetField = transform.FindChild("Magnet Field").gameObject;
        magnetAnim = magnetField.transform.GetChild(0).GetComponent<Animator>();
        EndMissionEvent += MissionManager_Script.CountMonets;
        EndMissionEvent += InGameUIManager_Script.EndMissionGUI;
        plainSound = AudioContainer.PlaySound(SoundType.PlainSound);
        plainSound.loop = true;
    }

    void FixedUpdate() {
        if (magnetOn) {
            LaunchPullCoins();
        }
        ReturnPlayerToCamera();
        Nosedive();
        // Once the mission is over, the collider becomes a trigger, a single time, so the plane
        // passes through colliders instead of striking them.
        if (isOnce && MissionManager.playerOutOfTheEndMissionBorder) {
            gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
            isOnce = false;
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.layer == (int)TagAndLayer.Magnet) {
            pickUpMagnet++;
            if (!magnetOn) {
                audioSource = AudioContainer.PlaySound(SoundType.WorkMagnetSound);
                audioSource.loop = true;
                magnetField.SetActive(true);
            }
            // A running timer, detected because it differs from the 7 s default, gains 7 s more;
            // for example, 3 s left becomes 10 s. At exactly the default the timer stays as it is.
            if (timeLeftMagnet != defoultValue_TimeLeftMagnet) {
                timeLeftMagnet += defoultValue_TimeLeftMagnet;
            }
        }
        if (coll.gameObject.tag == "EndMission") {
            AudioContainer.Instance.StopAll();
            AudioContainer.Instance.StopBackgroundSound();
            EndMissionEvent.Invoke();
        }
    }

    /// <summary>
    /// Counts down each physics step, and the field pulses below 40% of 7 s, which is 2.8 s. On
    /// expiry DisableMagnet clears magnetOn before its first yield, so this branch does not fire
    /// again on the next step.
    /// </summary>
    private void LaunchPullCoins() {
        timeLeftMagnet -= Time.deltaTime;
        float magnetTimeShare = timeLeftMagnet / defoultValue_TimeLeftMagnet;

        if (magnetTimeShare < 0.4f) {
            magnetAnim.SetBool(idMagnetAnim, true);
        }
        else {
            magnetAnim.SetBool(idMagnetAnim, false);
        }
        
        if (timeLeftMagnet < 0) {
            timeLeftMagnet = 0;
            StartCoroutine(DisableMagnet(1.5f));
        }
    }

    /// <summary>
    /// Resets the timer, hides the field sprite, then shrinks the collider radius linearly until it
    /// is at most 0.1. For example, a radius of 6.5 over 1.5 s shrinks by about 4.3 units per
    /// second. The sprite and the 6.5 radius are then restored for the next pickup.
    /// </summary>
    IEnumerator DisableMagnet(float time) {
        audioSource.Stop();
        magnetOn = false;
        timeLeftMagnet = defoultValue_TimeLeftMagnet;
        magnetField.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        CircleCollider2D circle = magnetField.GetComponent<CircleCollider2D>();
        float speed = circle.radius / time;
        while (true) {
            circle.radius -= speed * Time.deltaTime;
            yield return null;
            if (circle.radius <= 0.1f) {
                break;
            }
        }
        magnetAnim.SetBool(idMagnetAnim, false);
        magnetField.SetActive(false);
        magnetField.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        circle.radius = 6.5f;
    }

    void ReturnPlayerToCamera() {

        // orthographicSize is half the view height, so with the camera at y 0 this line sits 0.3
        // below the top edge.
        float posY = Camera.main.orthographicSize - 0.3f;

        // This applies only when no waypoints remain. Above the line, the plane turns toward -30
        // degrees at 50 degrees per second; otherwise it levels out at 100 degrees per second.
        if (waypointScript.GotNoPointsToFollow) {

            if (transform.position.y >= posY) {
                MoveAtAngle(diveRot, 50);
            }
            else {
                MoveAtAngle(levelRot, 100);
            }
        }
    }

    /// <summary>
    /// Flies along the current z angle at the waypoint script's speed, setting both the rigidbody
    /// velocity and the position. Speed drops by acceleration per second down to minSpeed.
    /// </summary>
    void MoveAtAngle(Quaternion angle, float rotationSpeed) {
        transform.rotation = Quaternion.RotateTowards(transform.rotation, angle, rotationSpeed * Time.deltaTime);
        float radAngle = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        Vector3 dir = new Vector3(Mathf.Cos(radAngle), Mathf.Sin(radAngle));
        Vector3 _translate = dir * waypointScript.movementSpeed;

        storedRigidbody.velocity = _translate;
        transform.position += _translate * Time.deltaTime;

        waypointScript.movementSpeed -= Time.deltaTime * waypointScript.acceleration;

        if (waypointScript.movementSpeed <= waypointScript.minSpeed) {
            waypointScript.movementSpeed = waypointScript.minSpeed;
        }
    }

    void Nosedive() {
        // Angles between 45 and 315 mean more than 45 degrees from level either way. The sound
        // rearms only within 35 degrees of level, so hovering near 45 does not replay it.
        float rotation = transform.rotation.eulerAngles.z;
        if (!isNosedivePlayed && rotation > 45 && rotation < 315) {
            AudioContainer.PlaySound(SoundType.NosediveSound);
            isNosedivePlayed = true;
        }
        if (rotation < 35 || rotation > 325) {
            isNosedivePlayed = false;
        }
    }

    public void Destroy() {
        AudioContainer.Instance.StopAll();
        AudioContainer.PlaySound(SoundType.ExplosionSound);
        AudioContainer.Instance.StopBackgroundSound();
        GetComponent<Animator>().SetTrigger("Death");
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        enabled = false;
        magnetOn = false;
        magnetField.SetActive(false);
        waypointScript.enabled = false;
        GameObject.Find("UI Manager").GetComponent<InGameUIManagerScript>().position = new Vector3(transform.position.x, 0, -9.5f);
    }

    void DestroyPlayer() {
        Destroy(gameObject);
    }
}
