/// <summary>
/// The seven worlds, in the order of ManagerScript's missions and GamePrefsManager's progress keys.
/// The aliases name the same values: they are not extra worlds.
/// </summary>
public enum Biome
{
    EpisodeI = 0,
    EpisodeII = 1,
    EpisodeIII = 2,
    Easy = 3,
    Normal = 4,
    Hard = 5,
    Extreme = 6,

    // The tutorial's world (world 0, mission 0 opens the tutorial scene).
    SeaBiome = EpisodeI,

    // Explorer's tiers: tier n + 1 is world n completed.
    adMedium = EpisodeI,
    advanced = EpisodeII,
    expert = EpisodeIII
}
