/*
 * Controls the player character: reads input, moves the Rigidbody2D in FixedUpdate, tracks the map
 * room it stands in, and handles hits, attacks, the house upgrade and the end screens. Gameplay
 * steps in Update run only while neither morreu nor ganhou is set. After that, only the win timer
 * and the return-to-menu button remain. Other components read hp, mapCoord and the item flags
 * every frame, and a failed upgrade sets onHit on PanelRecursos to start its blink.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public AudioClip slash;
    Animator _animator;
    Rigidbody2D _rigidbody;
    public Vector2 inputAxis;
    public Casa casa;
    public float speed;
    public bool attacking;
    float cd = .6f, time;
    SpriteRenderer _spriteRenderer;
    Vector2 dirKnockback;
    public float velocityX // +Right | -Left
    {
        get => _rigidbody.velocity.x;
        set => _rigidbody.velocity = new Vector2(value, _rigidbody.velocity.y);
    }
    public float velocityY // +Up | -Down
    {
        get => _rigidbody.velocity.y;
        set => _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, value);
    }
    public float velocityKnockback = 3;
    private bool onHit;
    public float timeKnockback;
    /// <summary>
    /// While onHit is set, no further hp is lost. The state lasts cdKnockback seconds, and the
    /// flash toggles every cdKnockback / timesFlashing seconds.
    /// </summary>
    private float cdKnockback = 1f;
    private float timeOnHit = 0;
    private int timesFlashing = 11;
    [HideInInspector]public int hp = 6;
    public Vector2Int mapCoord;
    [HideInInspector] public bool cachorro;
    public GameObject prefabCachorro;
    public int items;
    public GameObject win;
    public GameObject lose;
    private bool morreu;
    public Animator animatorMensage;
    private float cdWin = 5;
    private float timeWin;
    private bool ganhou;
    public PanelRecursos pr;
    public bool cachorroItem;
    public bool panelaItem;
    public bool radioItem;
    public bool psItem;
    public GameObject fumaca;
    public bool boss;
    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }
    private void Update()
    {
        // The win screen appears cdWin seconds after ganhou is set.
        if(ganhou)
        {
            timeWin += Time.deltaTime;
            if(timeWin >= cdWin)
            {
                win.SetActive(true);
            }
        }
        if(win.activeInHierarchy || lose.activeInHierarchy)
        {
            if(Input.GetButtonDown(Inputs.AxisToInput(AXIS.TRIGGER)))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
            }
        }
        if(!morreu && !ganhou)
        {
            if(items >= 4 && casa.nivel == casa.maxNivel && !ganhou) 
            {
                ganhou = true;
            }
            // cachorro is a one-shot request: it is cleared before spawning, so each time it is
            // set exactly one prefabCachorro appears at the player's position.
            if(cachorro) 
            {
                cachorro = false;
                InstanciaCachorro();
            }
            InputsPlayer();
            CalculateMapCoordinate();
            AnimationPlayer();
            AnimationOnHit();

            if(onHit)
            {
                timeOnHit += Time.deltaTime;
                if(timeOnHit >= cdKnockback)
                {
                    timeOnHit = 0;
                    onHit = false;
                }
            }
            CheckDeath();
        }
        
    }
    private void InstanciaCachorro()
    {
        Instantiate(prefabCachorro, transform.position, Quaternion.identity);
    }
    private void CheckDeath()
    {
        if(hp <= 0)
        {
            lose.SetActive(true);
            morreu = true;
        }
        // Runs on the frame morreu or ganhou is first set, because Update skips CheckDeath
        // afterwards. The body stops and the sprite becomes fully transparent.
        if(morreu || ganhou)
        {
            _rigidbody.velocity = Vector2.zero;
            _spriteRenderer.color = new Color(1,1,1,0);
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"), onHit);
        }
    }
    private void AnimationPlayer()
    {
        // Vertical input takes priority over horizontal for facing. With no input, the direction
        // flags keep their last values, so the idle pose faces the last direction.
        _animator.SetBool("run", !(_rigidbody.velocity.magnitude == 0));

        if (inputAxis.y > 0)
        {
            _animator.SetBool("down", false);
            _animator.SetBool("left", false);
            _animator.SetBool("top", true);
            _animator.SetBool("right", false);
        }
        else if (inputAxis.y < 0)
        {
            _animator.SetBool("down", true);
            _animator.SetBool("left", false);
            _animator.SetBool("top", false);
            _animator.SetBool("right", false);
        }
        else if (inputAxis.x > 0)
        {
            _animator.SetBool("down", false);
            _animator.SetBool("left", false);
            _animator.SetBool("top", false);
            _animator.SetBool("right", true);
        }
        else if (inputAxis.x < 0)
        {
            _animator.SetBool("down", false);
            _animator.SetBool("left", true);
            _animator.SetBool("top", false);
            _animator.SetBool("right", false);
        }


        if (attacking)
        {
            
            // The slash sound plays only on the first attack frame, while time is still 0. After
            // cd (0.6 s), the attack ends and Atk is cleared.
            if(time == 0)
            {
                GetComponent<AudioSource>().PlayOneShot(slash);
            }
            time += Time.deltaTime;
            if (time >= cd)
            {
                time = 0;
                attacking = false;
                _animator.SetBool("Atk", false);
            }
        }
    }
    private void CalculateMapCoordinate()
    {
        // Coordenadas do mapa funcionam da seguinte forma, -1 x 64 = mapa a esquerda ,1 x 64 = mapa a direita
        // >>>> 32, 96, 160, 224, 288, 352, 416, 480 |Inicial x = 32| |Final x = 480|
        // y = 18,54,90,126,162,198,234,270 |Inicial y = 18| |Final y = 270|

        mapCoord = new Vector2Int((int)((transform.position.x - (transform.position.x < 0 ? 32 : - 32)) / (2 * 32) ) , (int) ((transform.position.y - (transform.position.y < 0 ? 18 : - 18)) / (2 * 18)) );
    }
    #region INPUTS
    void InputsPlayer()
    {
        inputAxis = new Vector2(Input.GetAxisRaw(Inputs.AxisToInput(AXIS.HORIZONTAL)),
            Input.GetAxisRaw(Inputs.AxisToInput(AXIS.VERTICAL)));

        if (Input.GetButtonDown(Inputs.AxisToInput(AXIS.ATK)))
        {
            attacking = true;
            _animator.SetBool("Atk", true);
        }
        // The upgrade works only in room (0,0) with the house below maxNivel. All three costs at
        // nivel - 1 are checked before any is deducted, with carne paying the banana cost. On
        // success, the level rises and smoke spawns at the house's first child. Otherwise, the
        // resources panel blinks.
        if (mapCoord == Vector2Int.zero && Input.GetButtonDown(Inputs.AxisToInput(AXIS.ESPECIAL)) && casa.nivel != casa.maxNivel)
        {
            if(GetComponent<RecursosPlayer>().madeira >= casa.madeira[casa.nivel - 1] && 
            GetComponent<RecursosPlayer>().pedra >= casa.pedra[casa.nivel - 1] && 
            GetComponent<RecursosPlayer>().carne >= casa.banana[casa.nivel - 1])
            {
                GetComponent<RecursosPlayer>().madeira -= casa.madeira[casa.nivel - 1];
                GetComponent<RecursosPlayer>().pedra -= casa.pedra[casa.nivel - 1];
                GetComponent<RecursosPlayer>().carne -= casa.banana[casa.nivel - 1];
                print("Aumenta Nivel");
                casa.AddNivel();
                Instantiate(fumaca, casa.transform.GetChild(0).position, Quaternion.identity);
            }
            else
            {
                if(!pr.onHit)
                    pr.onHit = true;
            }
            
        }
    }
#endregion
    private void FixedUpdate()
    {
        // Movement stops after death or a win.
        if(!morreu && !ganhou)
            MovementPhysics();
    }
    #region MOVEMENT
    void MovementPhysics()
    {
        velocityX = inputAxis.x * speed;
        velocityY = inputAxis.y * speed;
    }
#endregion
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy" && !onHit)
        {
            // The knockback direction points from the enemy to the player. A hit counts only while
            // onHit is clear, so contacts during the window are ignored.
            dirKnockback = ((Vector2)transform.position - (Vector2)collision.transform.position).normalized;
            onHit = true;
            hp--;
            
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        print(collision.gameObject);
        if (collision.gameObject.tag == "Bullet" && !onHit)
        {
            dirKnockback = ((Vector2)transform.position - (Vector2)collision.transform.position).normalized;
            onHit = true;
            hp--;
        }
        // boss is false while inside a Boss trigger and becomes true again on leaving it.
        if(collision.gameObject.tag == "Boss")
        {
            boss = false;
        }
        if(collision.gameObject.tag == "Casa")
        {
            // Child index 4 is shown inside a Casa trigger and hidden on exit, so the player needs
            // at least five children.
            transform.GetChild(4).gameObject.SetActive(true);
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "casa")
        {
            transform.GetChild(4).gameObject.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        if(other.gameObject.tag == "Boss")
        {
            boss = true;
        }
        if(other.gameObject.tag == "Casa")
        {
            transform.GetChild(4).gameObject.SetActive(false);
        }
        
    }
    private void AnimationOnHit()
    {
        if(onHit)
        {
            // The _White material value flips at each restart of timeKnockback, about every 1/11 ≈
            // 0.09 s, and is forced to 0 once onHit ends.
            if(timeKnockback == 0)
                _spriteRenderer.material.SetFloat("_White",_spriteRenderer.material.GetFloat("_White") == 0 ? 1 : 0);

            timeKnockback += Time.deltaTime;
            float cdFlashes = cdKnockback / timesFlashing;
            if(timeKnockback >= cdFlashes) 
            {
                timeKnockback = 0; // Apaga o personagem
            }
        }
        else
            _spriteRenderer.material.SetFloat("_White",0);

        // Player–Enemy layer collisions are ignored while onHit is set and restored once it
        // clears.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"), onHit);
    }
}
