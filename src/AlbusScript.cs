/*
 * Drives a 2D player character from cross-platform input on each physics step: walking, ladder
 * climbing, jumping and a hold-to-charge attack, with its state fed to an Animator. Walking and
 * climbing are two modes switched by OnLadder. Climb mode removes gravity and velocity, freezes X
 * and makes every Echelle-tagged collider a trigger; walking mode restores gravity and solid
 * colliders. Collision and trigger callbacks apply knockback, subtract from pb.Val, handle pickups
 * and show CanvasGameOver, then start short coroutines that reset boost and the charge. OnAttack
 * and OnAttack0 are public so that other scripts, such as Caisse, can tell when an attack is
 * running.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AlbusScript : MonoBehaviour
{
    CharacterController controller;
    [SerializeField]
    float chargerAttack;
    Rigidbody2D rb;
    BoxCollider2D bc;
    Animator anim;
    /// <summary>
    /// True from the start of a heavy attack until Attacking ends 0.37 s later. While it is true,
    /// touching a Character only stops the player and deals no damage.
    /// </summary>
    public bool OnAttack=false;
    /// <summary>
    /// Same as OnAttack, but for the light attack, which lasts 0.16 s.
    /// </summary>
    public bool OnAttack0 = false;

    float move;
    float moveV;
    [SerializeField]
    private float speed = 4f;
    [SerializeField]
    private float climbSpeed = 4f;
    [SerializeField]
    private float jumpForce = 500f;
    private bool lookRight = true;
    [SerializeField]
    bool hurt = false;
    public float gems = 0;
    /// <summary>
    /// Adds fixedDeltaTime on every physics step and is never reset here.
    /// </summary>
    public float temps = 0;
    [SerializeField]
    private bool grounded = false;
    [SerializeField]
    private Transform groundCheck;
    /// <summary>
    /// Multiplies the charge rate. It is clamped to 1..5 on every physics step, rises by 1 per
    /// Booster and is set back to 1 whenever the player is hurt.
    /// </summary>
    public float boost = 1;
    [SerializeField]
    private float groundRadius = 0.2f;
    [SerializeField]
    private LayerMask theGround;
    [SerializeField]
    private float groundLadderRadius = 0.2f;
    [SerializeField]
    private bool groundedLadder = false;
    [SerializeField]
    private Transform LadderCheck;
    [SerializeField]
    private LayerMask theLadderGround;
    public bool OnLadder = false;
    /// <summary>
    /// Gathered once in Start, so Echelle objects spawned later are not included. Each one needs a
    /// BoxCollider2D, because FixedUpdate toggles that collider.
    /// </summary>
    GameObject[] Echelle;
    int NxtLevel;
    [SerializeField]
    private PowerCharge powerCharge;
    [SerializeField]
    ProgressBar pb;
    [SerializeField]
    GameObject CanvasGameOver;
    [SerializeField]
    AudioClip sndAttack0;
    [SerializeField]
    AudioClip sndAttack;
    [SerializeField]
    AudioClip sndGem;
    [SerializeField]
    AudioClip sndPotion;
    [SerializeField]
    AudioClip sndJump;
    [SerializeField]
    AudioClip sndHurt;
    AudioSource AudioS;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        AudioS = GetComponent<AudioSource>();
        Echelle = GameObject.FindGameObjectsWithTag("Echelle");
        
        // Needs an object named Door with a Porte component. When its nextLevel is 2, boost starts
        // at 1. Otherwise it comes from the Boost PlayerPrefs key, which reads 0 if it was never
        // saved, and the clamp lifts that to 1.
        NxtLevel = GameObject.Find("Door").GetComponent < Porte > ().nextLevel;
        if (NxtLevel != 2)
        {
            boost = PlayerPrefs.GetFloat("Boost");
        }
        else { boost = 1; }
        
    }

    void FixedUpdate()
    {
        moveV = CrossPlatformInputManager.GetAxisRaw("Vertical");
        // From 5, one more Booster makes 6, which is clamped back to 5 here.
        boost = Mathf.Clamp(boost, 1, 5);
        temps += Time.fixedDeltaTime;
        if (!OnLadder)
        {
            rb.gravityScale = 2.4f;
            move = CrossPlatformInputManager.GetAxisRaw("Horizontal");
            // Walking moves the transform directly, so the Rigidbody's velocity carries only
            // gravity, jumps and knockback.
            transform.Translate(Vector2.right * move * speed * Time.fixedDeltaTime);
            anim.SetFloat("speed", Mathf.Abs(move));
            anim.SetFloat("Vspeed", rb.velocity.y);
            // Resetting the constraints to FreezeRotation alone clears the FreezePositionX that
            // climb mode sets.
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            foreach (GameObject echelle in Echelle)
            {
                echelle.GetComponent<BoxCollider2D>().isTrigger = false;
            }
        }
        anim.SetBool("Hurt", hurt);
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, theGround);
        anim.SetBool("Grounded",grounded);

        groundedLadder = Physics2D.OverlapCircle(LadderCheck.position, groundLadderRadius, theLadderGround);
        anim.SetBool("OnLadder", OnLadder);
        anim.SetBool("GroundedLadder", groundedLadder);
        // Up or down input beyond 0.2 while LadderCheck overlaps theLadderGround enters climb
        // mode. Input near centre on that layer leaves it. Away from that layer, OnLadder keeps
        // its value.
        if (moveV >= 0.2 || moveV <=-0.2)
        {
            if (groundedLadder) {
                OnLadder = true; }
        }
        else if(moveV < 0.2 || moveV > -0.2)
        {
            if(groundedLadder){
                OnLadder = false; }
        }
        if (OnLadder){
            // Velocity is zeroed on every step so that gravity and earlier momentum never carry
            // into the climb. At full input and the default 0.02 s step, the player climbs 1 × 4 ×
            // 0.02 = 0.08 units per step.
            rb.velocity = new Vector2(0, 0);
            rb.gravityScale = 0f;
            moveV = CrossPlatformInputManager.GetAxisRaw("Vertical");
            anim.SetFloat("climbSpeed", Mathf.Abs(moveV));
            transform.Translate(Vector2.up * moveV * climbSpeed * Time.deltaTime);
            rb.constraints = RigidbodyConstraints2D.FreezeRotation| RigidbodyConstraints2D.FreezePositionX;
            foreach (GameObject echelle in Echelle)
            {
                echelle.GetComponent<BoxCollider2D>().isTrigger = true;
            }
        }
        // move is only read in walking mode, so the facing stays fixed while climbing.
        if (move > 0 && !lookRight){
            Flip();
        }else if (move < 0 && lookRight) {
            Flip();
        }
        if (CrossPlatformInputManager.GetButton("Attack"))
        {
            // At boost 1 the charge reaches 0.8 after 0.8 s of holding; at boost 4 it takes 0.2 s.
            // The 1.25 factor makes 0.8 show as 1.0 on powerCharge.
            chargerAttack += Time.fixedDeltaTime*boost;
            powerCharge.Valeur = chargerAttack*1.25f;
        }

        // Releasing while airborne or during an attack falls through to the last branch, which
        // discards the charge.
        if (!CrossPlatformInputManager.GetButton("Attack") && grounded && !OnAttack && !OnAttack0 && chargerAttack >= 0.8f)
        {
            chargerAttack = 0;
            StartCoroutine(Attacking());
            OnAttack = true;

                anim.SetTrigger("Vlan");
            
        }
        else if (!CrossPlatformInputManager.GetButton("Attack") && grounded && !OnAttack && !OnAttack0 && chargerAttack>0 && chargerAttack < 0.8f)
        {
            chargerAttack = 0;
            StartCoroutine(Attacking0());
            OnAttack0 = true;

            anim.SetTrigger("Slash");

        }
        else if (!CrossPlatformInputManager.GetButton("Attack"))
        {
            chargerAttack = 0;
            powerCharge.Valeur = 0;
        }

        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            // Velocity is zeroed before the force is added, so every jump reaches the same height
            // however fast the player was falling. The jump also leaves climb mode.
            if (grounded || OnLadder)
            {
                AudioS.PlayOneShot(sndJump);
                OnLadder = false;
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(new Vector2(0, jumpForce));
            }
        }
    }
   /// <summary>
   /// Negating localScale.x mirrors the sprite together with its children and colliders.
   /// </summary>
   private void Flip()
    {
        lookRight = !lookRight;
        Vector2 scaller = transform.localScale;
        scaller.x *= -1;
        transform.localScale = scaller;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Character"))
        {
            if (OnAttack)
            {
                rb.velocity = new Vector2(0, 0);
            }
            if (!OnAttack)
            {
                // The direction from the player to the other object is negated, so the 700 force
                // pushes the player away.
                Vector2 knockback = collision.transform.position - transform.position;
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(knockback.normalized * -700);
                Hurt();
                OnLadder = false;
                StartCoroutine(huurt());
            }
        }
        if (collision.gameObject.CompareTag("Piège"))
        {
            rb.velocity = new Vector2(0, 0);
            Vector2 knockback = collision.transform.position - transform.position;
            rb.AddForce(knockback.normalized *-500);
            HurtPiège();
            StartCoroutine(huurt());
        }
        // Acid deals 30 and moves the player to the Acid object's first child, with no knockback.
        if (collision.gameObject.CompareTag("Acid"))
        {
            pb.Val -= 30;
            transform.position = collision.gameObject.transform.GetChild(0).position;
            if (pb.Val <= 0)
            {
                CanvasGameOver.SetActive(true);
            }
            StartCoroutine(huurt());
        }
        if (collision.gameObject.CompareTag("Bullet"))
        {
            rb.velocity = new Vector2(0, 0);
            Vector2 knockback = collision.transform.position - transform.position;
            rb.AddForce(knockback.normalized * -500);
            HurtBullet();
            StartCoroutine(huurt());
        }
        if (collision.gameObject.CompareTag("Potion"))
        {
            AudioS.PlayOneShot(sndPotion);
            // Adds the Potion's Valeur to pb.Val with no upper bound applied here.
            pb.Val += collision.gameObject.GetComponent<Potion>().Valeur;
            Destroy(collision.gameObject);
        }
        if (collision.gameObject.CompareTag("Booster"))
        {
            AudioS.PlayOneShot(sndPotion);
            boost += 1;
            Destroy(collision.gameObject);
        }
        if (collision.gameObject.CompareTag("AuraDestruction"))
        {
            AudioS.PlayOneShot(sndPotion);
            // Turns on the player's first child for 20 s. A second pickup during that time starts
            // another timer, and whichever timer finishes first turns the child off.
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            Destroy(collision.gameObject);
            StartCoroutine(AuraDestruction());
        }
        if (collision.gameObject.CompareTag("Gem"))
        {
            Destroy(collision.gameObject);
            gems += 1;
            AudioS.PlayOneShot(sndGem);
        }
    }
    /// <summary>
    /// Each of the Hurt methods subtracts a fixed amount (4, 3, 13, 0.5 or 11) and shows
    /// CanvasGameOver once pb.Val is zero or below.
    /// </summary>
    public void Hurt()
    {
       
        pb.Val -= 4;
        if (pb.Val <= 0)
        {
            CanvasGameOver.SetActive(true);
        }
    }
    public void HurtPiège()
    {

        pb.Val -= 3;
        if (pb.Val <= 0)
        {
            CanvasGameOver.SetActive(true);
        }
    }
    public void HurtBullet()
    {

        pb.Val -= 13;
        if (pb.Val <= 0)
        {
            CanvasGameOver.SetActive(true);
        }

    }
    public void HurtLF()
    {
        pb.Val -= 0.5f;
        if (pb.Val <= 0)
        {
            CanvasGameOver.SetActive(true);
        }
       
    }
    public void HurtLave()
    {
        pb.Val -= 11f;
        if (pb.Val <= 0)
        {
            CanvasGameOver.SetActive(true);
        }

    }
    /// <summary>
    /// Runs on every physics step while the player is inside LanceFlamme. At 0.5 per step and the
    /// default 0.02 s step, that is 25 per second.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.CompareTag("LanceFlamme"))
        {
            HurtLF();
            StartCoroutine(huurtLF());
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Lave"))
        {
            HurtLave();
            rb.velocity = new Vector2(0, 0);
            Vector2 knockback = collision.transform.position - transform.position;
            rb.AddForce(knockback.normalized * -500);
            StartCoroutine(huurt());
        }
        if (collision.CompareTag("Fusion"))
        {
            // Fusion removes 111 in one hit, with no knockback.
            pb.Val -= 111;
            if (pb.Val <= 0)
        {
            CanvasGameOver.SetActive(true);
        }
        }
    }
    /// <summary>
    /// Boost and the charge are cleared at once. hurt drives the Hurt animator bool for 0.1 s, and
    /// the sound plays at the end of that delay. Overlapping hits each start their own copy.
    /// </summary>
    IEnumerator huurt()
    {
        boost = 1;
        hurt = true;
        chargerAttack = 0;
        yield return new WaitForSeconds(0.1f);
        AudioS.PlayOneShot(sndHurt);
        hurt = false;
    }
    /// <summary>
    /// Same as huurt but plays no sound. It is used for the per-step flame damage.
    /// </summary>
    IEnumerator huurtLF()
    {
        boost = 1;
        hurt = true;
        chargerAttack = 0;
        yield return new WaitForSeconds(0.1f);
        hurt = false;
    }
    IEnumerator AuraDestruction()
    {
        yield return new WaitForSeconds(20);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }
    IEnumerator Attacking()
    {
        AudioS.PlayOneShot(sndAttack);
        // Setting speed to 0 stops walking during the attack. Afterwards it is restored to the
        // literal 4, not to the Inspector value.
        speed = 0;
        yield return new WaitForSeconds(0.37f);
        speed = 4;
        OnAttack = false;
    }
    IEnumerator Attacking0()
    {
        AudioS.PlayOneShot(sndAttack0);
        speed = 0;
        yield return new WaitForSeconds(0.16f);
        speed = 4;
        OnAttack0 = false;
    }
}
