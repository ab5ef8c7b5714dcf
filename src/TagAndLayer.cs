/// <summary>
/// Layer numbers used by the game; the magnet pickup sits on layer 14.
/// </summary>
public enum TagAndLayer
{
    Magnet = 14
}
