using UnityEngine;

/// <summary>
/// The house in the starting room that the player upgrades with resources.
/// </summary>
public class Casa : MonoBehaviour
{
    /// <summary>
    /// Current level, from 1 up to maxNivel.
    /// </summary>
    public int nivel = 1;
    public int maxNivel;
    /// <summary>
    /// Costs of the next upgrade, indexed by nivel - 1.
    /// </summary>
    public int[] madeira, banana, pedra;

    /// <summary>
    /// Raises the house one level.
    /// </summary>
    public void AddNivel()
    {
        nivel++;
    }
}
