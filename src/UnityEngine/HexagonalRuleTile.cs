using System;

namespace UnityEngine {
    /// <summary>
    /// RuleTile specialized for handling different neighbor RuleTiles for Hexagonal Rule Tile
    /// </summary>
    /// <typeparam name="T">Type of RuleTile to handle as neighbors</typeparam>
    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        /// <summary>
        /// Neighbor rules compare against tiles of type T.
        /// </summary>
        public sealed override Type m_NeighborType { get { return typeof(T); } }
    }

}
