/// <summary>
/// The game's inputs.
/// </summary>
public enum AXIS
{
    HORIZONTAL, VERTICAL, ATK, ESPECIAL, TRIGGER
}

/// <summary>
/// Names of the game's inputs in the input manager.
/// </summary>
public static class Inputs
{
    static readonly string[] names = { "Horizontal", "Vertical", "Fire1", "Fire2", "Submit" };

    /// <summary>
    /// The input manager's name for an axis or button.
    /// </summary>
    public static string AxisToInput(AXIS axis)
    {
        return names[(int)axis];
    }
}
