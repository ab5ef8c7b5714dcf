/// <summary>
/// Build indexes of the mission scenes that the menu loads.
/// </summary>
public enum SubMenuCases
{
    // "TwistedWay", where MissionManager spawns the blocks.
    plane = 1,
    // The tutorial scene (world 0, mission 0).
    pressToStart = 2
}
