/*
 * Each frame writes "have/need" for three resources against the house's cost at its current level,
 * coloured green when affordable and black when not. When onHit is set (Player sets it on a failed
 * upgrade), the resources that fall short blink red for two seconds. Update counts that window and
 * then clears onHit. UpdateTexts skips its colouring while onHit is set, so the blink is not
 * overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pega o valor de recursos do jogador e atualiza o Painel de recursos com os valores de recursos necesários para o Upgrade de Casa
/// <para>Também tem uma animação de recursos insuficientes </para>
/// </summary>
public class PanelRecursos : MonoBehaviour
{
    RecursosPlayer player;
    public Casa casa;
    Text[] textsRecursos;
    // Cor e tempo para a animação de recursos insuficientes
    public bool onHit;
    private float cdKnockback = 2f;
    private float timeKnockback;
    private float timeOnHit;
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<RecursosPlayer>();
        textsRecursos = new Text[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            // Text comes from each child's first grandchild, with children expected in the order
            // wood, meat, stone.
            textsRecursos[i] = transform.GetChild(i).GetChild(0).GetComponent<Text>();
        }
    }
    void Update()
    {
        if(onHit)
        {
            timeOnHit+= Time.deltaTime;
            if(timeOnHit >= cdKnockback)
            {
                onHit = false;
                timeOnHit = 0;
            }
        }
        UpdateTexts();
        AnimationOnHit();
    }
    void UpdateTexts()
    {
        if(casa.nivel != casa.maxNivel)
        {
            if(!onHit)
            {
                // Costs are indexed at nivel - 1, so nivel must be at least 1 whenever this branch
                // runs.
                if(player.madeira >= casa.madeira[casa.nivel - 1 ])
                    textsRecursos[0].color = Color.green;
                else
                    textsRecursos[0].color = Color.black;

                // carne is checked against the casa.banana cost array.
                if(player.carne >= casa.banana[casa.nivel - 1])
                    textsRecursos[1].color = Color.green;
                else
                    textsRecursos[1].color = Color.black;

                if(player.pedra >= casa.pedra[casa.nivel - 1])
                    textsRecursos[2].color = Color.green;
                else
                    textsRecursos[2].color = Color.black;
            }
            
            // Both numbers are clamped to 0..99 and padded to two digits; for example, having 7 of
            // a 150 cost shows "07/99".
            textsRecursos[0].text = Mathf.Clamp(player.madeira,0,99).ToString("00") + "/" + Mathf.Clamp(casa.madeira[casa.nivel - 1],0,99).ToString("00");
            textsRecursos[1].text = Mathf.Clamp(player.carne,0,99).ToString("00") + "/" + Mathf.Clamp(casa.banana[casa.nivel - 1],0,99).ToString("00");
            textsRecursos[2].text = Mathf.Clamp(player.pedra,0,99).ToString("00") + "/" + Mathf.Clamp(casa.pedra[casa.nivel - 1],0,99).ToString("00");
        }
        else // Valor máximo de upgrade na casa
        {
            textsRecursos[0].text = "MAX";
            textsRecursos[1].text = "MAX";
            textsRecursos[2].text = "MAX";
        }
    }
    private void AnimationOnHit()
    {
        if(onHit)
        {
            if(timeKnockback == 0)
            {
                if(player.madeira < casa.madeira[casa.nivel - 1 ])
                    textsRecursos[0].color = textsRecursos[0].color == Color.red ? Color.black : Color.red;

                if(player.carne < casa.banana[casa.nivel - 1])
                    textsRecursos[1].color = textsRecursos[1].color == Color.red ? Color.black :Color.red;

                if(player.pedra < casa.pedra[casa.nivel - 1])
                    textsRecursos[2].color = textsRecursos[2].color == Color.red ? Color.black : Color.red;
            }

            timeKnockback += Time.deltaTime;
            // The red/black toggle happens whenever timeKnockback is 0, so a line flips about
            // every 2/11 ≈ 0.18 s. Once onHit ends, the next UpdateTexts restores green or black.
            float cdFlashes = cdKnockback / 11f;
            if(timeKnockback >= cdFlashes) 
            {
                timeKnockback = 0;
            }
        }
    }
}
