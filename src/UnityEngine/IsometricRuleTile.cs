using UnityEngine;
using UnityEngine.Tilemaps;
using System;

namespace UnityEngine {
    /// <summary>
    /// Extension of the RuleTile to work with Isometric Tilemaps
    /// </summary>
    [Serializable]
    [CreateAssetMenu(fileName = "New Isometric Rule Tile", menuName = "Tiles/Isometric Rule Tile")]
    public class IsometricRuleTile : RuleTile {}
}
