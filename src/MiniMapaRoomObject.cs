/*
 * Draws one minimap room cell. On Start it picks the cell sprite from the four door flags and an
 * icon for its child image, and each frame it sets their transparency from whether the player has
 * been in this room. MPactive latches true the first time the player's map coordinate equals
 * coordinateMap and is never cleared here, so a seen room stays on the map. Before that the cell
 * is hidden at alpha 0, it shows at full alpha while the player is inside, and at half alpha after
 * the player leaves.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class MiniMapaRoomObject : MonoBehaviour
{  // 0-U, 1-D, 2-R, 3-L
    private GameObject[] Door;
    /// <summary>
    /// doorActive needs at least four entries, in the order given above, because PickSprite reads
    /// indices 0 to 3.
    /// </summary>
    public bool[] doorActive;
    public Vector2Int coordinateMap;
    public TYPE type;
    public MAP_ENEMY_TYPE enemy_type;
    public Player player;
    Image rend;
    public Sprite spU, spD,
     spR, spL, spUD, spRL,
     spUR, spUL, spDR, spDL,
     spULD, spRUL, spDRU,
     spLDR, spUDRL, spNone;
    public bool MPactive;
    Image icon;
    public Sprite[] icons;
    /// <summary>
    /// Needs a child at index 0 with an Image, and needs doorActive, type and enemy_type set
    /// beforehand, because the sprite and icon are chosen once here and not picked again.
    /// </summary>
    public void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        icon = transform.GetChild(0).GetComponent<Image>();
        rend = GetComponent<Image>();
        PickSprite();
        PickIcon();
    }
    void PickIcon()
    {
        // The start-room icon takes precedence over the enemy type. Rooms that are neither
        // mini-boss nor boss get their icon disabled, though Update still changes its colour.
        if(type == TYPE.INICIAL) icon.sprite = icons[0];
        else if(enemy_type == MAP_ENEMY_TYPE.MINIBOSS) icon.sprite = icons[1];
        else if(enemy_type == MAP_ENEMY_TYPE.BOSS) icon.sprite = icons[2];
        else icon.enabled = false;
    }
    public void Update()
    {
        if (!MPactive)
        {
            if(player.mapCoord == coordinateMap) MPactive = true; // player passa a sala
        }
        if (!MPactive)
        {
            rend.color = new Color(1, 1, 1, 0); // Se não passou, muda a alpha pra 0
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
            return;
        }
        if (player.mapCoord == coordinateMap)
        {
            rend.color = new Color(1, 1, 1, 1); // Se passou, muda a alpha pra 1
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            rend.color = new Color(1, 1, 1, .5f); // Se passou, muda a alpha pra .5
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, .5f);
            }
        }
    }
    /// <summary>
    /// Works as a decision tree that tests up, then down, then left, then right, so each of the 16
    /// flag combinations ends at exactly one sprite field, and all false gives spNone. Example:
    /// with only doors 0 and 1 active, the path is u, d, no l, no r, which ends at spUD.
    /// </summary>
    void PickSprite()
    {
        bool u = doorActive[0];
        bool d = doorActive[1];
        bool r = doorActive[2];
        bool l = doorActive[3];
        if (!u && !d && !r && !l)
        {
            rend.sprite = spNone;
            return;
        }
        if(u)
        {
            if(d)
            {
                if(l)
                {
                    if(r)
                    {
                        rend.sprite = spUDRL;
                        return;
                    }
                    rend.sprite = spDRU;
                    return;
                }
                if(r)
                {
                    rend.sprite = spULD;
                    return;
                }
                rend.sprite = spUD;
                return;
            }
            if(l)
            {
                if(r)
                {
                    rend.sprite = spRUL;
                    return;
                }
                rend.sprite = spUR;
                return;
            }
            if(r)
            {
                rend.sprite = spUL;
                return;
            }
            rend.sprite = spU;
            return;
        }
        if(d)
        {
            if(l)
            {
                if(r)
                {
                    rend.sprite = spLDR;
                    return;
                }
                rend.sprite = spDR;
                return;
            }
            if(r)
            {
                rend.sprite = spDL;
                return;
            }
            rend.sprite = spD;
            return;
        }
        if(l)
        {
            if(r)
            {
                rend.sprite = spRL;
                return;
            }
            rend.sprite = spR;
            return;
        }
        rend.sprite = spL;
    }
}
