using System;

namespace UnityEngine {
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
