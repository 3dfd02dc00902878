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

    /// <summary>
    /// RuleTile, specialized for handling different neighbor RuleTiles for Isometric Rule Tiles
    /// </summary>
    public class IsometricRuleTile<T> : IsometricRuleTile
    {
        /// <summary>
        /// Neighbor rules compare against tiles of type T.
        /// </summary>
        public sealed override Type m_NeighborType { get { return typeof(T); } }
    }
}
