/*
 * Shows the player's health as a row of child images, one per hit point. Each frame, children with
 * an index below player.hp get an "on" sprite and the rest get an "off" one, alternating two
 * variants by index parity.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mexe com o painel de coração
/// </summary>
public class PanelHeart : MonoBehaviour
{
    Player player;
    Image[] coracaoImage;
    public Sprite[] CoracaoOff;
    public Sprite[] CoracaoOn;
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        coracaoImage = new Image[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            coracaoImage[i] = transform.GetChild(i).GetComponent<Image>();
        }
    }
    void Update()
    {
        UpdateHeart();
    }
    void UpdateHeart()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Example: hp 3 lights children 0 to 2 with CoracaoOn[0], [1], [0], so both arrays
            // need at least two sprites.
            if (i < player.hp) coracaoImage[i].sprite = CoracaoOn[i % 2];
            else coracaoImage[i].sprite = CoracaoOff[i % 2];
        }
    }
}
