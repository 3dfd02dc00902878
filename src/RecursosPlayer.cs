/*
 * Holds three integer resource counters for the player: madeira, pedra and carne.
 */
using UnityEngine;

public class RecursosPlayer : MonoBehaviour
{
    public int madeira, pedra, carne;
}
