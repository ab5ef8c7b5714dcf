/*
 * Serves a fixed table of mission definitions through static methods, with one array per biome.
 * The table lives on a single lazily created instance: the first static call builds it through
 * Instance, and later calls reuse the same object. GetMissionsPrivate turns a Biome value into the
 * matching array, which GetMission indexes, MissionCount measures and IsLast compares against.
 * GamePrefsManager.Cheats loops over MissionCount for each biome, so the sizes here decide which
 * progress keys it writes.
 */
using UnityEngine;

public class ManagerScript
{
    /// <summary>
    /// Backing field for Instance; it stays null until the first static call creates the object.
    /// </summary>
    private static ManagerScript _Instance;

    /// <summary>
    /// Seven groups of Mission entries, which GetMissionsPrivate selects in the order EpisodeI,
    /// EpisodeII, EpisodeIII, Easy, Normal, Hard, Extreme. The groups hold 11, 15, 20, 16, 18, 19
    /// and 4 missions. Each entry passes nine integers to the Mission constructor; the first is 15
    /// in every entry except the last Easy one, which uses 12. Mission numbers are zero-based
    /// positions in these arrays, so adding or removing an entry shifts later missions and changes
    /// MissionCount for that group.
    /// </summary>
    private Mission[][] mission = new Mission[][]
    {
        new Mission[]
        { /*Level 1*/
            new Mission(15, 0, 0, 0, 0, 0, 0, 0, 0), /*Mission 11*/
            new Mission(15, 2, 0, 0, 0, 0, 0, 0, 0), /*Mission 12*/
            new Mission(15, 1, 0, 0, 0, 2, 0, 0, 0), /*Mission 13*/
            new Mission(15, 1, 1, 0, 0, 2, 0, 0, 0),
            new Mission(15, 1, 1, 0, 0, 2, 1, 0, 0),
            new Mission(15, 1, 2, 0, 0, 3, 1, 0, 0),
            new Mission(15, 1, 1, 0, 0, 3, 2, 0, 0),
            new Mission(15, 1, 2, 0, 0, 2, 2, 0, 0),
            new Mission(15, 0, 2, 0, 0, 3, 3, 0, 0),
            new Mission(15, 0, 1, 0, 0, 2, 5, 0, 0),
            new Mission(15, 1, 2, 0, 0, 1, 5, 0, 0) /*Mission 111*/
        },

        /// <summary>
        /// Level 2
        /// </summary>
        new Mission[]
        { /*Level 2*/
            new Mission(15, 1, 1, 0, 0, 2, 1, 0, 0), /*Mission 21*/
            new Mission(15, 1, 1, 0, 0, 1, 2, 0, 0), /*Mission 22*/
            new Mission(15, 0, 1, 1, 0, 2, 1, 0, 0),
            new Mission(15, 0, 1, 1, 0, 2, 2, 0, 0),
            new Mission(15, 1, 0, 1, 0, 1, 2, 1, 0),
            new Mission(15, 0, 0, 1, 0, 2, 3, 1, 0),
            new Mission(15, 0, 0, 1, 0, 2, 3, 2, 0),
            new Mission(15, 0, 1, 1, 0, 1, 2, 2, 0),
            new Mission(15, 0, 0, 0, 0, 1, 4, 3, 0),
            new Mission(15, 0, 0, 1, 0, 2, 3, 2, 0),
            new Mission(15, 0, 0, 1, 0, 1, 4, 2, 0),
            new Mission(15, 0, 0, 0, 0, 1, 3, 3, 0),
            new Mission(15, 0, 1, 0, 0, 0, 2, 4, 0),
            new Mission(15, 0, 0, 1, 0, 1, 3, 3, 0),
            new Mission(15, 0, 0, 1, 0, 0, 3, 4, 0) /*Mission 215*/
        },

        new Mission[]
        { /*Level 3*/
            new Mission(15, 0, 0, 1, 0, 2, 1, 0, 0), /*Mission 31*/
            new Mission(15, 0, 0, 1, 0, 1, 1, 2, 0), /*Mission 32*/
            new Mission(15, 0, 0, 1, 0, 1, 2, 2, 0),
            new Mission(15, 0, 0, 1, 0, 0, 2, 3, 0),
            new Mission(15, 0, 0, 1, 0, 0, 2, 4, 0),
            new Mission(15, 0, 0, 0, 0, 0, 2, 5, 0),
            new Mission(15, 0, 0, 0, 1, 0, 3, 4, 0),
            new Mission(15, 0, 0, 0, 0, 0, 2, 5, 0),
            new Mission(15, 0, 0, 0, 1, 1, 2, 4, 0),
            new Mission(15, 0, 0, 1, 0, 0, 2, 6, 0),
            new Mission(15, 0, 0, 0, 0, 0, 3, 6, 0),
            new Mission(15, 0, 0, 0, 1, 0, 3, 5, 0),
            new Mission(15, 0, 0, 0, 0, 0, 4, 6, 0),
            new Mission(15, 0, 0, 1, 0, 0, 3, 4, 1),
            new Mission(15, 0, 0, 0, 0, 1, 3, 6, 0),
            new Mission(15, 0, 0, 0, 0, 0, 3, 5, 1),
            new Mission(15, 0, 0, 1, 0, 0, 3, 6, 0),
            new Mission(15, 0, 0, 0, 0, 1, 1, 6, 1),
            new Mission(15, 0, 0, 0, 1, 1, 1, 7, 0),
            new Mission(15, 0, 0, 1, 0, 0, 1, 9, 2) /*Mission 320*/
        },

        new Mission[]
        {
            /*Easy*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 41*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 42*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 43*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 44*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 45*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 46*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 47*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 48*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 49*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 410*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 411*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 412*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 413*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 414*/
            new Mission(15, 1, 0, 0, 0, 0, 0, 0, 0), /*Mission 415*/
            new Mission(12, 0, 0, 0, 0, 0, 0, 0, 0) /*Mission 416*/
        },

        new Mission[]
        {
            /*Normal*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 51*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 52*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 53*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 54*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 55*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 56*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 57*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 58*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 59*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 510*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 511*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 512*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 513*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 514*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 515*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 516*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0), /*Mission 517*/
            new Mission(15, 0, 1, 0, 0, 0, 0, 0, 0) /*Mission 518*/
        },

        new Mission[]
        {
            /*Hard*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 61*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 62*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 63*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 64*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 65*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 66*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 67*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 68*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 69*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 610*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 611*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 612*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 613*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 614*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 615*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 616*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 617*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0), /*Mission 618*/
            new Mission(15, 0, 0, 1, 0, 0, 0, 0, 0) /*Mission 619*/
        },

        new Mission[]
        {
            /*Extreme*/
            new Mission(15, 0, 0, 0, 1, 0, 0, 0, 0), /*Mission 71*/
            new Mission(15, 0, 0, 0, 1, 0, 0, 0, 0), /*Mission 72*/
            new Mission(15, 0, 0, 0, 1, 0, 0, 0, 0), /*Mission 73*/
            new Mission(15, 0, 0, 0, 1, 0, 0, 0, 0) /*Mission 74*/
        }
    };

    /// <summary>
    /// Returns the entry at zero-based position number in the biome's array. A number outside 0 to
    /// count minus one throws IndexOutOfRangeException, and a Biome value with no case reaches a
    /// null array and throws NullReferenceException.
    /// </summary>
    public static Mission GetMission(Biome b, int number)
    {
        return Instance.GetMissionsPrivate(b)[number];
    }

    /// <summary>
    /// True only when number equals the biome's mission count, for example 11 for EpisodeI, which
    /// is one past the highest index GetMission accepts.
    /// </summary>
    public static bool IsLast(Biome b, int number)
    {
        return Instance.GetMissionsPrivate(b).Length == number;
    }

    /// <summary>
    /// Length of the biome's array, for example 4 for Extreme; GamePrefsManager.Cheats uses it as
    /// the loop bound for each biome.
    /// </summary>
    public static int MissionCount(Biome b)
    {
        return Instance.GetMissionsPrivate(b).Length;
    }

    /// <summary>
    /// Maps each named Biome value to its row in mission, so the row order must match the table.
    /// Any other value returns null instead of throwing, and callers fail only when they index or
    /// measure the result.
    /// </summary>
    private Mission[] GetMissionsPrivate(Biome b)
    {
        switch (b)
        {
            case Biome.EpisodeI: return mission[0];
            case Biome.EpisodeII: return mission[1];
            case Biome.EpisodeIII: return mission[2];
            case Biome.Easy: return mission[3];
            case Biome.Normal: return mission[4];
            case Biome.Hard: return mission[5];
            case Biome.Extreme: return mission[6];
            default: return null;
        }
    }

    /// <summary>
    /// Creates the shared instance on first access through the null-coalescing assignment and
    /// returns the same object afterwards, so the table is built once and then reused.
    /// </summary>
    private static ManagerScript Instance
    {
        get
        {
            return _Instance ?? (_Instance = ManagerScript.Init());
        }
    }

    /// <summary>
    /// The only factory used by Instance; the field initializer of mission fills the table during
    /// this construction.
    /// </summary>
    private static ManagerScript Init()
    {
        return new ManagerScript();
    }
}
