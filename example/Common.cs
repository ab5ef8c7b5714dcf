// The start: objects that every scene holds (as each Unity scene file would carry its own copy).
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Common
{
    /// <summary>
    /// GameOptions and BlocksController. Both keep themselves across scene loads and a later
    /// copy destroys itself, so the first scene's copies (made first here, so that they wake
    /// before anything reads them) live on; a mission scene loaded on its own still has them.
    /// </summary>
    public static void Keepers()
    {
        Kit.Obj("GameOptions").AddComponent<GameOptions>();
        var blocks = Kit.Obj("BlocksController").AddComponent<BlocksController>();
        blocks.Blocks = Prefabs.Blocks();
    }

    public static Camera MainCamera()
    {
        var go = Kit.Obj("Main Camera", null, 0, 0, -10);
        go.tag = "MainCamera";
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        return cam;
    }

    public static void EventSystem()
    {
        Kit.Obj("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>Clip lengths in seconds per SoundType, and the pause between two plays of a
    /// type (sounds whose AudioSource the game keeps and loops have none).</summary>
    static readonly float[] clipSeconds = { 0.2f, 2f, 1f, 1f, 1.5f, 0.6f, 0.6f, 0.6f, 0.3f, 0.3f, 0.3f, 0.5f, 0.5f, 1f, 1f, 0.8f, 0.5f };
    static readonly float[] delays = { 0.1f, 0, 0, 0.5f, 0, 0, 0, 0, 0.03f, 0.03f, 0.03f, 0, 0, 0, 0, 0.2f, 0 };

    /// <summary>AudioContainer: one clip list per SoundType (three coin clips per world, which
    /// the last coin of a block starts over), four background clips, the source prefab.</summary>
    public static void Audio()
    {
        var go = Kit.Obj("AudioContainer");
        var audio = go.AddComponent<AudioContainer>();
        string[] names = Enum.GetNames(typeof(SoundType));
        audio.soundTypeByName = new MyAudioList[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var list = new MyAudioList { delayTime = delays[i] };
            bool coin = names[i].EndsWith("CoinSound");
            for (int k = 0; k < (coin ? 3 : 1); k++)
            {
                list.list.Add(new MyAudioClip
                {
                    audioClip = AudioClip.Create(names[i] + (coin ? " " + k : ""), (int)(clipSeconds[i] * 44100), 1, 44100, false),
                    volume = 1f,
                    pitch = 1f + 0.1f * k,
                });
            }
            audio.soundTypeByName[i] = list;
        }
        string[] music = { "Menu music", "Grass music", "Snow music", "Lava music" };
        for (int i = 0; i < music.Length; i++)
            Kit.Set(audio, "backgroundClip_" + i, AudioClip.Create(music[i], 30 * 44100, 1, 44100, false));
        audio.AudioSource = Prefabs.AudioSource();
    }

    /// <summary>
    /// "GamePrefsManager": GamePrefsManager (the three plane prefabs, the loading view) and
    /// AchievementManager (the 40 achievement sprites and its popup, hidden at start).
    /// </summary>
    public static GamePrefsManager GamePrefs(Transform canvas)
    {
        var go = Kit.Obj("GamePrefsManager");
        var prefs = go.AddComponent<GamePrefsManager>();
        prefs.plane = Prefabs.Planes();

        var loading = Kit.UI("Loading", canvas, 960, 540, 1920, 1080);
        loading.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        Kit.Text("Loading text", loading.transform, "LOADING...");
        prefs.loadingSpecialView = loading.AddComponent<LoadingSpecialView>();
        loading.SetActive(false);

        var achievements = go.AddComponent<AchievementManager>();
        achievements.achievementSprites = Kit.Sprites("achievement", 40);
        achievements.achievementText = Kit.Text("Achievement Text", canvas, "", 960, 700, 600, 200, outline: true);
        achievements.achievementImage = Kit.Image("Achievement Image", canvas, 960, 450, 200, 200);
        achievements.achievementText.gameObject.SetActive(false);
        achievements.achievementImage.gameObject.SetActive(false);
        return prefs;
    }
}
