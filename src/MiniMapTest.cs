/*
 * Scrolls the minimap by moving each child rect's anchors opposite to the player's world position,
 * so the map slides while the panel stays still. Init caches every child's RectTransform and
 * starting anchors, and it must run before Update, which reads those arrays each frame.
 */
using UnityEngine;

/// <summary>
/// Transforma o minimapa de acordo com a posição do player
/// </summary>
public class MiniMapTest : MonoBehaviour
{
    public Player player;
    public RectTransform pMP;
    public RectTransform[] rts; // RectTransform dos racks
    public Vector2[] anchorMinsInit;
    public Vector2[] anchorMaxsInit;
    public void Init()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        rts = new RectTransform[transform.childCount];
        anchorMaxsInit = new Vector2[transform.childCount];
        anchorMinsInit = new Vector2[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            rts[i] = transform.GetChild(i).GetComponent<RectTransform>();
            anchorMinsInit[i] = rts[i].anchorMin;
            anchorMaxsInit[i] = rts[i].anchorMax;
        }
    }
    void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Example: a player at (32, 19) gives (32, 18), which scales to (0.2, 0.2), so every
            // anchor pair shifts by -0.2 of the parent rect. Zero offsets then make each rect span
            // exactly its anchors.
            Vector2 playerP = player.transform.position - new Vector3(0, 1, 0);
            playerP.x *= 1f / 160;
            playerP.y *= 1f / 90;
            rts[i].anchorMin = anchorMinsInit[i] - playerP;
            rts[i].anchorMax = anchorMaxsInit[i] - playerP;
            rts[i].offsetMin = Vector2.zero;
            rts[i].offsetMax = Vector2.zero;
        }
    }
}
