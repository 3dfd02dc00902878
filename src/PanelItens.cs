/*
 * Each frame tints four child images, in child order radio, ps, panela and cachorro: white when
 * the player holds that item, dark grey (0.25) otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Muda a cor dos itens para mostrar se o player pegou ou não
/// </summary>
public class PanelItens : MonoBehaviour
{
    Player player;
    Image[] itensImage;
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        itensImage = new Image[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            itensImage[i] = transform.GetChild(i).GetComponent<Image>();
        }
    }
    void Update()
    {
        UpdateHeart();
    }
    void UpdateHeart()
    {

        // Needs at least four children; any extra children are left untouched.
        itensImage[0].color = player.radioItem ? Color.white : new Color(.25f, .25f, .25f, 1);
        itensImage[1].color = player.psItem ? Color.white : new Color(.25f, .25f, .25f, 1);
        itensImage[2].color = player.panelaItem ? Color.white : new Color(.25f, .25f, .25f, 1);
        itensImage[3].color = player.cachorroItem ? Color.white : new Color(.25f, .25f, .25f, 1);
    }
}
