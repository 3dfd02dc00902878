// Stand-in for the Unity engine's tiles and its 2D Tilemap Extras package: not their code, only what the
// game's scripts build on, written from their use.
using System;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A tile whose look follows rules on its neighbours, which are tiles of m_NeighborType.
    /// </summary>
    public class RuleTile : Tilemaps.TileBase
    {
        public virtual Type m_NeighborType => typeof(RuleTile);
    }

    /// <summary>
    /// A rule tile for hexagonal tilemaps.
    /// </summary>
    public class HexagonalRuleTile : RuleTile
    {
    }
}
