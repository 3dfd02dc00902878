/// <summary>
/// Kind of a room; the starting room is INICIAL, dead ends are PRAIA.
/// </summary>
public enum TYPE
{
    INICIAL, FLORESTA, PRAIA, PEDRA, CARNE
}

/// <summary>
/// Whether a room holds a boss.
/// </summary>
public enum MAP_ENEMY_TYPE
{
    NORMAL, MINIBOSS, BOSS
}

/// <summary>
/// Kind of an enemy; its value indexes RoomObject.enemies.
/// </summary>
public enum TYPE_ENEMY
{
    BAT_GALHO, BAT_PEDRA, BAT_BANANA
}

/// <summary>
/// Door index in a room's door flags: 0-U, 1-D, 2-R, 3-L.
/// </summary>
public enum ROOMDIRECTION
{
    UP, DOWN, RIGHT, LEFT
}
