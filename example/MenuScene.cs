// The start: scene 0 "MainMenu", built as the Unity scene file would hold it.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

static class MenuScene
{
    /// <summary>
    /// Five lines split by \n; handed to the menu as infoText below.
    /// </summary>
    public const string Credits =
        "CREDITS\nA plane, a finger and some ink.\nCode: the team\nArt and sound: placeholders\nTap to close";

    public static void Build()
    {
        Common.Keepers();
        var cam = Common.MainCamera();
        var fader = cam.gameObject.AddComponent<ScreenFaderSE>();
        Common.EventSystem();
        Common.Audio();

        var canvas = Kit.Canvas().transform;
        var prefs = Common.GamePrefs(canvas);

        var menu = Kit.Obj("MenuManager").AddComponent<MenuManager>();

        // Planes on show: plane 0 in view, the others waiting off screen to the right. Child 5
        // is the picture that the credits hide.
        menu.planesArray = new GameObject[3];
        // Keep this order: it fixes each part's child index.
        string[] parts = { "Body", "Wing", "Tail", "Propeller", "Shadow", "Picture" };
        for (int i = 0; i < 3; i++)
        {
            var plane = Kit.Obj("Menu Plane " + i, null, i == 0 ? 0 : 15, 0.5f);
            foreach (string part in parts)
                Kit.SpriteObj(part, plane.transform, 0, 0, 3f, 1.5f);
            menu.planesArray[i] = plane;
        }

        // World backgrounds; Initiation puts the saved world in view and parks the others.
        string[] worlds = { "grass", "snow", "lava" };
        menu.biomesArray = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var world = Kit.Obj("Menu World " + worlds[i], null, 0, 120, 1);
            Kit.SpriteObj("Land", world.transform, 0, -4f, 18f, 2f);
            Kit.SpriteObj("Sky", world.transform, 0, 1f, 18f, 8f);
            menu.biomesArray[i] = world;
        }

        // Three prices here and three text and outline colours below, one entry for each of the
        // three worlds and planes built above.
        menu.priceArray = new[] { 0, 1000, 3000 };
        // Two values against three worlds: one fewer than biomesArray holds.
        menu.requiredMissionsToOpenWorld = new[] { 8, 20 };
        menu.enabledAudio = Sprite.Blank("sound on", 1, 1);
        menu.disabledAudio = Sprite.Blank("sound off", 1, 1);
        menu.textColors = new[] { Kit.Rgb(255, 230, 150), Kit.Rgb(230, 240, 255), Kit.Rgb(255, 200, 120) };
        menu.outLineColors = new[] { Kit.Rgb(90, 60, 20), Kit.Rgb(60, 80, 120), Kit.Rgb(120, 30, 10) };
        menu.spritesClosedWorld = Kit.Sprites("closed world", 2);
        menu.spritesOpenWorld = Kit.Sprites("open world", 2);
        menu.infoText = Credits;

        // ---- main menu buttons (names are looked up by MenuManager) --------------------------
        var main = new List<GameObject>();
        main.Add(Kit.Button("Left", canvas, menu.Left, 100, 540, 120, 120).gameObject);
        main.Add(Kit.Button("Right", canvas, menu.Right, 1820, 540, 120, 120).gameObject);
        main.Add(Kit.Button("Sound Settings", canvas, menu.AudioSettings, 100, 980, 100, 100).gameObject);

        var lockButton = Kit.Button("Lock", canvas, menu.PurchaseButton, 960, 560, 300, 300);
        // This text, the Small Lock and the button's own image all start at alpha 0, so the lock
        // shows nothing until a colour with alpha above 0 is set.
        var notEnough = Kit.Text("Not Enough Coins", lockButton.transform, "", 960, 760, 600, 80);
        notEnough.color = new Color(1, 0.3f, 0.3f, 0);
        var smallLock = Kit.Image("Small Lock", lockButton.transform, 960, 560, 80, 80);
        smallLock.color = new Color(1, 1, 1, 0);
        lockButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        main.Add(lockButton.gameObject);

        var price = Kit.Text("Price", canvas, "", 960, 400, 300, 80);
        main.Add(price.gameObject);
        var exit = Kit.Text("Attention Exit", canvas, "", 960, 80, 900, 80);
        exit.color = new Color(1, 1, 1, 0);
        main.Add(exit.gameObject);
        // Full-screen black at alpha 0, so it draws nothing until its alpha is raised.
        var shadow = Kit.Image("Shadow", canvas, 960, 540, 1920, 1080);
        shadow.color = new Color(0, 0, 0, 0);
        main.Add(shadow.gameObject);

        // The seven world buttons, in Biome order, each with its "opened/total" text (child 0)
        // and a frame (child 1) that a closed world hides.
        UnityEngine.Events.UnityAction[] worldHandlers =
        {
            menu.FirstBiomeButton, menu.SecondBiomeButton, menu.ThirdBiomeButton,
            menu.EasyBiome, menu.NormalBiome, menu.HardBiome, menu.ExtremeBiome
        };
        // Button i calls worldHandlers[i], so the handler order must follow the buttons.
        for (int i = 0; i < 7; i++)
        {
            // Left edges step by 220 for a 180-wide button, leaving 40 between: x runs 300, 520
            // ... 1620.
            float x = 300 + 220 * i;
            var world = Kit.Button("biome " + i, canvas, worldHandlers[i], x, 200, 180, 180);
            // Text before frame: creation order makes the text child 0 and the frame child 1.
            Kit.Text("biome " + i + " count", world.transform, "", x, 150, 160, 50);
            Kit.Image("biome " + i + " frame", world.transform, x, 200, 180, 180);
            main.Add(world.gameObject);
        }
        menu.mainMenuButtons = main.ToArray();

        // ---- the world's mission buttons "0".."20", then Home (last) ------------------------
        var subMenu = Kit.UI("SubMenu", canvas, 960, 540, 1920, 1080);
        var status = Prefabs.MissionStatus();
        var sub = new List<GameObject>();
        // Inclusive bound: 21 mission buttons, exactly the 7 by 3 grid set below; Home makes 22
        // entries.
        for (int i = 0; i <= 20; i++)
        {
            // No handler at creation: MissionsButtons can only be bound once the SubMenuManager
            // exists on this button.
            var b = Kit.Button(i.ToString(), subMenu.transform, null, 960, 540, 200, 200);
            var subManager = b.gameObject.AddComponent<SubMenuManager>();
            // All 21 buttons share the one status object built above.
            subManager.prefab_MisStatus = status;
            b.onClick.AddListener(subManager.MissionsButtons);
            Kit.Text(i + " text", b.transform, i.ToString(), outline: true);
            b.gameObject.SetActive(false);
            sub.Add(b.gameObject);
        }
        var home = Kit.Button("Home", subMenu.transform, menu.BackToHomeButton, 100, 980, 120, 120);
        home.gameObject.SetActive(false);
        sub.Add(home.gameObject);
        menu.subMenuButtons = sub.ToArray();
        menu.subMenu = subMenu;
        var subPositioner = subMenu.AddComponent<MissionsButtersPositioner>();
        subPositioner.buttonsX = 7;
        subPositioner.buttonsY = 3;
        subPositioner.d = 50;
        // Home is last: in a world other than the first, the first and last are left out.
        subPositioner.buttons = sub.ConvertAll(g => (RectTransform)g.transform).ToArray();

        menu.achievementButton = Kit.Button("achievements", canvas, menu.ShowAchievements, 1700, 980, 100, 100).gameObject;
        menu.infoButton = Kit.Button("info", canvas, menu.InfoButton, 1820, 980, 100, 100);

        // ---- achievements screen: 4 rows of 8 ------------------------------------------------
        var list = Kit.UI("Achievements", canvas, 960, 540, 1920, 1080);
        menu.achievementListObj = list;
        // 32 slots fill the 8 by 4 grid exactly.
        menu.achievementsList = new GameObject[32];
        var slots = new RectTransform[32];
        for (int k = 0; k < 32; k++)
        {
            var slot = Kit.Image("Achievement " + k, list.transform, 960, 540, 160, 160);
            Kit.Text("Achievement " + k + " text", slot.transform, "", 960, 540, 160, 80, outline: true);
            slot.gameObject.SetActive(false);
            menu.achievementsList[k] = slot.gameObject;
            slots[k] = (RectTransform)slot.transform;
        }
        var listPositioner = list.AddComponent<MissionsButtersPositioner>();
        listPositioner.buttonsX = 8;
        listPositioner.buttonsY = 4;
        listPositioner.d = 50;
        listPositioner.buttons = slots;
        // Both positioners get the same slots array, so a change to it shows in both.
        var gridPositioner = list.AddComponent<AchievementsPositioner>();
        gridPositioner.buttonsX = 8;
        gridPositioner.buttonsY = 4;
        gridPositioner.buttons = slots;

        // ---- the popup of a newly opened world (children 0..4; child 1 the title) ------------
        var popup = Kit.UI("Popup", canvas, 960, 540, 1920, 1080);
        Kit.Image("Popup Back", popup.transform, 960, 540, 1920, 1080).color = new Color(0, 0, 0, 0.8f);
        // Made second, so the title is child 1 of the popup.
        var popupTitle = Kit.Text("Popup Title", popup.transform, "", 960, 900, 1200, 200, outline: true);
        Kit.Image("Popup Frame", popup.transform, 960, 500, 500, 500);
        Kit.Image("Popup Rays", popup.transform, 960, 500, 800, 800);
        Kit.Text("Popup Tap", popup.transform, "Tap to continue", 960, 120, 600, 80);
        popup.SetActive(false);
        menu.achievement = popup;
        // No parent: the picture is a world sprite outside the canvas, hidden until shown.
        var pic = Kit.SpriteObj("Popup Picture", null, 0, 0, 4, 4);
        pic.gameObject.SetActive(false);
        menu.achievementPic = pic.gameObject;

        // ---- the rest of the menu -------------------------------------------------------------
        Kit.Tmp("Credits", canvas, "");
        Kit.Obj("SwipeDetector").AddComponent<SwipeDetector>();

        Kit.Text("Best Score Label", canvas, "Largest score", 1500, 80, 300, 60);
        Kit.Text("TextBestScore", canvas, "", 1700, 80, 200, 60).gameObject.AddComponent<TextBestScore>();

        // Zero-size root; only the child panel has an Image, and it starts inactive.
        var modalRoot = Kit.UI("ModalPanel", canvas, 960, 540, 0, 0);
        var modal = modalRoot.AddComponent<ModalPanel>();
        var modalObject = Kit.UI("Modal Panel Object", modalRoot.transform, 960, 540, 900, 500);
        modalObject.AddComponent<Image>();
        modal.question = Kit.Text("Question", modalObject.transform, "", 960, 650, 800, 120);
        modal.yesButton = Kit.Button("Yes", modalObject.transform, null, 760, 400, 200, 100);
        modal.noButton = Kit.Button("No", modalObject.transform, null, 1160, 400, 200, 100);
        modal.modalPanelObject = modalObject;
        modalObject.SetActive(false);

        // Bound after the DisplayModalPanel is added, as OnLoad lives on it.
        var delete = Kit.Button("Delete data", canvas, null, 300, 980, 160, 80);
        var display = delete.gameObject.AddComponent<DisplayModalPanel>();
        delete.onClick.AddListener(display.OnLoad);

        Kit.Button("Cheats", canvas, prefs.Cheats, 500, 980, 160, 80);
    }
}
