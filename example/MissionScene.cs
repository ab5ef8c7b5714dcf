// The start: scenes 1 "TwistedWay" and 2 "Tutorial", built as the Unity scene files would hold
// them. The tutorial is the mission scene plus TutorialMission, its triggers, and a track laid
// out in the scene itself (MissionManager spawns blocks only in scene 1).
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.ImageEffects;

static class MissionScene
{
    /// <summary>Where the plane starts: on the camera's left line (17.5% of the width).</summary>
    public const float StartX = -5.8f;

    public static void Build(bool tutorial)
    {
        Common.Keepers();
        Common.EventSystem();
        Common.Audio();
        var canvas = Kit.Canvas().transform;
        Kit.Obj("Start position", null, StartX, 0, 0);
        Common.GamePrefs(canvas);

        // ---- Main Camera: the mission's logic, the drawing and the tracking -------------------
        var cam = Common.MainCamera();
        var camT = cam.transform;
        Edge(camT, "Top Edge", 5.9f);
        Edge(camT, "Bottom Edge", -5.9f);

        var missions = cam.gameObject.AddComponent<MissionManager>();
        missions.chanceMagnetSpawn = 0.5f;
        missions.chanceSpawnRotationThing = 0f;
        missions.SimpleBlocks = new GameObject[0];
        missions.Background = new[] { Prefabs.Background("grass"), Prefabs.Background("snow"), Prefabs.Background("lava") };
        missions.Magnet = Prefabs.Magnet();
        missions.endMissionBorder = Engine.MakePrefab(Prefabs.EndBorder()).GetComponent<BoxCollider2D>();

        var draw = cam.gameObject.AddComponent<DrawLineMouseSE>();
        draw.linePrefab = Prefabs.Line();
        draw.maxInkByPlane = new[] { 20f, 25f, 30f };
        draw.minDist = 0.5f;
        draw.rechargingTime = 0.5f;
        draw.rechargeSpeed = 10f;

        cam.gameObject.AddComponent<TrackingCamera>();

        // The ink cells, top left of the view (filled from the last child).
        var inkCells = Kit.Obj("InkStatus", camT, -8f, 4.4f, 10f);
        var inkStatus = inkCells.AddComponent<InkStatus_Script>();
        inkStatus.cellColors = new[] { Kit.Rgb(90, 200, 90), Kit.Rgb(240, 200, 40), Kit.Rgb(230, 60, 40) };
        for (int i = 0; i < 10; i++)
            Kit.SpriteObj("Cell " + i, inkCells.transform, 0.35f * i, 0, 0.3f, 0.3f);

        // ---- fader, HUD and the in-game UI ---------------------------------------------------
        var faderObject = Kit.UI("Screen Fader", canvas, 960, 540, 1920, 1080);
        faderObject.AddComponent<ScreenFaderSE>();

        var score = Kit.UI("Score", canvas, 960, 1020, 400, 80);
        var scoreManager = score.AddComponent<ScoreManager>();
        scoreManager.pointsText = Kit.Tmp("Points", score.transform, "0", 960, 1020);
        scoreManager.bonusText = Kit.Tmp("Bonus", score.transform, "", 960, 900);

        Kit.Text("Ink", canvas, "Ink: 0", 200, 1000, 300, 60).gameObject.AddComponent<Ink>();

        InGameUI(canvas, missions);

        if (tutorial)
            Tutorial(cam, canvas);
    }

    /// <summary>A top or bottom edge: a solid box just outside the view, moving with the
    /// camera. The plane dies on touching it.</summary>
    static void Edge(Transform cam, string name, float y)
    {
        var go = Kit.Obj(name, cam, 0, y, 10f);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(40f, 1f);
        go.AddComponent<Edge>();
    }

    /// <summary>
    /// "UI Manager" with its buttons. pause is on screen; play, restart, menu and sound wait
    /// above the view (y = 7) and slide down when paused. The end panel is hidden until the end:
    /// its title, score, the three propellers (stars), Next, Retry and Menu.
    /// </summary>
    static void InGameUI(Transform canvas, MissionManager missions)
    {
        var go = Kit.Obj("UI Manager");
        var ui = go.AddComponent<InGameUIManagerScript>();

        ui.pause = Kit.Button("pause", canvas, ui.PressButtonPause, 1840, 1000, 100, 100).gameObject;
        ui.play = Offscreen(Kit.Button("play", canvas, ui.PressButtonPlay), 0f);
        ui.restart = Offscreen(Kit.Button("restart", canvas, ui.EndMission_RetryButton), 4f);
        ui.backToMenu = Offscreen(Kit.Button("menu", canvas, ui.EndMission_MenuButton), -4f);
        ui.soundSettings = Offscreen(Kit.Button("sound", canvas, ui.SoundSettingsButton), -8f);
        ui.image = Kit.Image("HUD", canvas, 960, 1040, 1920, 80).gameObject;
        ui.image.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
        ui.image.SetActive(false);

        var title = Kit.Text("Title", canvas, "", 960, 700, 1200, 200, outline: true);
        ui.title = title.gameObject;
        ui.soundSpriteState = new[] { Sprite.Blank("sound on", 1, 1), Sprite.Blank("sound off", 1, 1) };
        ui.titlesColors = new[] { Kit.Rgb(255, 230, 150), Kit.Rgb(230, 240, 255), Kit.Rgb(255, 200, 120) };
        ui.outlineColors = new[] { Kit.Rgb(90, 60, 20), Kit.Rgb(60, 80, 120), Kit.Rgb(120, 30, 10) };

        var end = Kit.UI("EndMissionUI", canvas, 960, 540, 1200, 800);
        end.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        Kit.Text("FinalMissionText", end.transform, "", 960, 860, 800, 160);
        missions.finalScore = Kit.Text("FinalScore", end.transform, "0", 960, 700, 400, 100);
        missions.propellersInTheEnd = new GameObject[3];
        missions.animProp = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            var prop = Kit.Image("Propeller " + (i + 1), end.transform, 760 + 200 * i, 520, 160, 160);
            missions.animProp[i] = prop.gameObject.AddComponent<Animator>();
            prop.gameObject.SetActive(false);
            missions.propellersInTheEnd[i] = prop.gameObject;
        }
        Kit.Button("Menu", end.transform, ui.EndMission_MenuButton, 660, 250, 160, 160);
        Kit.Button("Retry", end.transform, ui.EndMission_RetryButton, 960, 250, 160, 160);
        Kit.Button("NextMission", end.transform, ui.EndMission_NextMissionButton, 1260, 250, 160, 160);
        end.SetActive(false);
        ui.EndMissionUI = end;
    }

    static GameObject Offscreen(Button b, float x)
    {
        b.transform.position = new Vector3(x, 7f, 0);
        return b.gameObject;
    }

    // ---- the tutorial ---------------------------------------------------------------------------

    /// <summary>Tutorial track (world units): start trigger, two blocks, end trigger, border.</summary>
    public const float TutorialStartX = 2f, TutorialEndX = 38f, TutorialBorderX = 44f;

    static void Tutorial(Camera cam, Transform canvas)
    {
        var tutorial = cam.gameObject.AddComponent<TutorialMission>();
        tutorial.startOfTutorial = Trigger("Start Of Tutorial", true, TutorialStartX);
        tutorial.endOfTutuorial = Trigger("End Of Tutorial", false, TutorialEndX);

        var hand = Kit.UI("Tutorial Hand", canvas, 700, 600, 300, 300);
        var handImage = Kit.Image("Hand", hand.transform, 700, 600, 150, 150);
        handImage.gameObject.AddComponent<Animator>();
        Kit.Text("Tutorial Hint", hand.transform, "Draw a path through the coins", 960, 300, 1000, 80);
        hand.SetActive(false);
        tutorial.tutorialAnim = hand;

        var status = Kit.Obj("Status Camera", null, 0, 0, -10);
        var statusCam = status.AddComponent<Camera>();
        statusCam.orthographic = true;
        statusCam.orthographicSize = 5f;
        statusCam.depth = 1;
        tutorial.statusCamera = statusCam;

        var vignette = Kit.Obj("Vignette", cam.transform);
        tutorial.vignetteScript = vignette.AddComponent<VignetteAndChromaticAberration>();
        tutorial.vignetteScript.intensity = 0f;
        vignette.SetActive(false);

        // The tutorial's own track: two easy blocks and the end border, laid out in the scene.
        Prefabs.Block(Block.Difficult.EASY, 0).transform.position = new Vector3(10f, 0, 0.03f);
        Prefabs.Block(Block.Difficult.EASY, 1).transform.position = new Vector3(24f, 0, 0.03f);
        Prefabs.EndBorder(TutorialBorderX);
    }

    static GameObject Trigger(string name, bool isStart, float x)
    {
        var go = Kit.Obj(name, null, x, 0, 0);
        go.AddComponent<TutorialTrigger>().isStart = isStart;
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1f, 12f);
        return Engine.MakePrefab(go);
    }
}
