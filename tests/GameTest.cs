using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from the start (example/'s scenes), with its own PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "planegame-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        PlayerPrefs.FilePath = prefsFile;
    }

    /// <summary>Starts the game at the main menu; prefs set before are what it finds saved.</summary>
    protected static void StartGame()
    {
        GameHost.Start(PlayerPrefs.FilePath);
    }

    /// <summary>Runs the commands as typed in the example; returns what they printed.</summary>
    protected static string Play(params string[] commands)
    {
        var output = new StringBuilder();
        foreach (string command in commands)
            output.Append(GameHost.Execute(command));
        return output.ToString();
    }

    protected static T Get<T>(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }

    /// <summary>In a mission: the only magnet pickup (the mission's own prefab), dx past a coin of
    /// the first block, on the path of a flight through its coins; held still, not bobbing.</summary>
    protected static void PlaceMagnet(string coin, float dx)
    {
        MissionManager.Instance.chanceMagnetSpawn = 0;
        foreach (MagnetDestroyer spawned in UnityEngine.Object.FindObjectsOfType<MagnetDestroyer>())
            UnityEngine.Object.Destroy(spawned.gameObject);
        Transform first = UnityEngine.Object.FindObjectsOfType<Block>().OrderBy(b => b.transform.position.x).First().transform;
        GameObject magnet = UnityEngine.Object.Instantiate(MissionManager.Instance.Magnet, first.Find(coin).position + new Vector3(dx, 0, 0), Quaternion.identity);
        magnet.GetComponent<VerticalWiggling>().enabled = false;
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }
}
