/*
 * Drives a 2D enemy that walks sideways each frame, turns back when a short ray hits an untagged
 * collider, and is replaced by the boum prefab once hp reaches zero or below. Each Update reads
 * the object named "Albus", taking its x position for sens and copying its OnAttack and OnAttack0
 * flags. OnTriggerEnter2D uses those copies to apply contact damage. Hurt and Hurt0 share speed
 * and AttackReady: they push the monster away from Albus at double speed for a moment and block
 * further hits until speed is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Monstre1Script : MonoBehaviour
{
    /// <summary>
    /// The sign carries direction: positive moves left because Update translates along
    /// Vector2.left, and FlipCharacter negates it.
    /// </summary>
    [SerializeField] private float speed = 3f; // vitesse de déplacement du monstre en unités par seconde
    private float distance;
    /// <summary>
    /// Sets the wall ray's direction and must stay in step with the sign of speed.
    /// </summary>
    private bool lookLeft = true; // monstre à gauche ?
    private SpriteRenderer sp; // pour flipX
    private Rigidbody2D rb; // pour le mettre dynamique quand il tombe
    [SerializeField] private LayerMask Robot;  // pour se taper comtre les murs
    [SerializeField] private bool shoot;
    private Animator anim;
    public float hp = 30f;
    /// <summary>
    /// False while a Hurt coroutine runs, so contact cannot deal damage again until it ends.
    /// </summary>
    private bool AttackReady = true;

    [SerializeField] private float shootDistance = 3f; // une bonne distance pour un monstre normal :D
    [SerializeField] private bool grounded;
    [SerializeField] private float groundRadius = .2f;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask theGround;

    [SerializeField] private bool PlayerOnLadder;
    [SerializeField] private bool PlayerOnAttack;
    [SerializeField] private bool PlayerOnAttack0;

    private float sens;
    private float posAlbus;
    private float PositionX;
    [SerializeField] private GameObject boum;

    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {


        PositionX = GetComponent<Transform>().position.x;
        posAlbus = GameObject.Find("Albus").GetComponent<Transform>().position.x;
        // Gives -1 when Albus is to the left, else +1.
        sens = Mathf.Sign(posAlbus - PositionX);

        // These are copies taken once per frame, so OnTriggerEnter2D sees the flags as they were
        // at the last Update.
        PlayerOnAttack = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack;
        PlayerOnAttack0 = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack0;

        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, theGround);

        Vector2 dir = (lookLeft == false) ? Vector2.right : Vector2.left;
        // The wall probe is only 0.4 units long; the debug ray drawn below uses shootDistance and
        // only affects the scene view.
        RaycastHit2D hitInfo = Physics2D.Raycast(gameObject.transform.position, dir, .4f, Robot);
        Debug.DrawRay(gameObject.transform.position, dir * shootDistance);

        // With speed 3 at 60 frames per second this moves 0.05 units left per frame; with -3 it
        // moves right.
        transform.Translate(Vector2.left * Time.deltaTime * speed); // Bouge le monstre !

        if (grounded == true)
        {
            // On the ground the body is zeroed and frozen, so movement comes only from Translate,
            // which sets the transform directly.
            rb.velocity = new Vector2(0, 0);
            rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
            GetComponent<Rigidbody2D>().gravityScale = 0f;
        }
        else
        {
            // In the air the position is unfrozen and gravity pulls it down until groundCheck
            // touches theGround.
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            GetComponent<Rigidbody2D>().gravityScale = 2.4f;
        }

        if (hitInfo.collider != null)
        {
            if (hitInfo.collider.CompareTag("Untagged"))
            {
                FlipCharacter();
            }
        }



        // Checked every frame, so damage dealt in a trigger takes effect at the next Update.
        if (hp <= 0)
        {
            Instantiate(boum, transform.position, Quaternion.identity);
            DestroyGameObject();
        }



    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("DestroyAll"))
        {
            // Takes any hp up to 1000 to zero or below, e.g. 30 - 1000 = -970.
            hp = hp - 1000;
        }

        if(collision.gameObject .CompareTag ("Player") && AttackReady == true) 
        {
            // OnAttack wins over OnAttack0 when both are set.
            if(PlayerOnAttack == true) 
               {
                hp = hp - 10;
                StartCoroutine(Hurt());
            }
           else if(PlayerOnAttack0 == true) 
            {
                hp = hp - 3;
                StartCoroutine(Hurt0());
            }
        }
    }

    private void DestroyGameObject()
    {
        Destroy(gameObject);

    }
    private void FlipCharacter()
        {
            sp.flipX = !sp.flipX;
            speed = -speed; // -3f ou 3f
            lookLeft = !lookLeft; // true ou false
        }



    /// <summary>
    /// A positive sens * speed means moving away from Albus, so speed is just doubled; a negative
    /// one means moving toward him, so -2 reverses it. Example: speed 3 with Albus to the left
    /// gives -3, so speed becomes -6 and moves right, then -0.5 * -6 = 3 after 0.5 s. If speed is 0
    /// nothing happens.
    /// </summary>
    IEnumerator Hurt()
    {
        if (sens * speed > 0)
        {
            AttackReady = false;
            speed = 2 * speed;
            yield return new WaitForSeconds(.5f);
            speed = .5f * speed;
            AttackReady = true;
         }
        else if (sens * speed < 0)
        {
            AttackReady = false;
            speed = -2 * speed;
            yield return new WaitForSeconds(.5f);
            speed = -.5f * speed;
            AttackReady = true;

        }

    }

    /// <summary>
    /// Same push as Hurt, but the push and the block on hits last 0.25 s.
    /// </summary>
    IEnumerator Hurt0()
    {
        if (sens * speed > 0)
        {
            AttackReady = false;
            speed = 2 * speed;
            yield return new WaitForSeconds(.25f);
            speed = .5f * speed;
            AttackReady = true;
        }
        else if (sens * speed < 0)
        {
            AttackReady = false;
            speed = -2 * speed;
            yield return new WaitForSeconds(.25f);
            speed = -.5f * speed;
            AttackReady = true;

        }

    }


}
