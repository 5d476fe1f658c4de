using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy that appears when the target comes within range, then slides toward the target's x and
/// strikes by raycast. It recoils after contact or a hit and spawns an effect and a gem when hp
/// reaches zero.
/// </summary>
public class Ghost2 : MonoBehaviour
{
    public GameObject target;
    private Rigidbody2D rb;
    [SerializeField] private float distance;
    [SerializeField] private bool apparition;
    private Animator Anim;
    [SerializeField] private bool PlayerOnLadder, PlayerOnAttack, PlayerOnAttack0;
    private bool Là, Vlan;
    private float sens,posAlbus,PositionX;
    [SerializeField] private bool grounded;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask theGround;
    [SerializeField] private AudioClip sndApparition;
    private AudioSource AudioS;
    [SerializeField] GameObject boum;
    [SerializeField] GameObject gem;
    [SerializeField] LayerMask Himself;
    public float attack = 5, hp = 30;
    [SerializeField] float speed = 3;
    bool AttackReady = true;
    [SerializeField] float groundRadius=0.2f, HitDistance=1f;

    void Start()
    {
        Anim=GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        AudioS = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        // Récupère la position actuelle du gameObject en fonction de son axe des abscisses (X)
        PositionX = GetComponent<Transform>().position.x;
        // Récupère l'abscisse du joueur
        posAlbus = GameObject.Find("Albus").GetComponent<Transform>().position.x;
        // Si l'abscisse du joueur est plus petite que celle du gameObject alors j'inverse le signe
        // Ce qui me renvoie un chiffre de -1
        // Si le contraire j'inverse le signe pour me renvoyer un chiffre de 1
        sens = Mathf.Sign(posAlbus - PositionX);
        // Compared against attack, so attack is both the wake-up range in units and, by name only,
        // the strike value. With attack = 5, the ghost appears once the target is closer than 5
        // units.
        distance = Vector2.Distance(transform.position, target.transform.position);
        PlayerOnAttack = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack;
        PlayerOnAttack0 = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack0;

        //boolean de collision avec le sol
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, theGround);

        //si distance < attack alert sinon nothing
        if (distance < attack && apparition == false)
        {
            //son joué une seule fois tant que Là est false
            if (!Là)
            {
                // Là stays true after the first pass, so the sound plays once even though the
                // trigger and Pause restart every frame while in range and not yet appeared.
                AudioS.PlayOneShot(sndApparition);
            }
             //Animator
            Anim.SetTrigger("Apparition");
            //false sound
            Là = true;
            //coroutine attente de l'animation
            StartCoroutine(Pause());
        }

        // Hurt, Hurt0 and the collision handler clear apparition, so chasing stops after each hit
        // until the target re-enters range and Pause sets it again.
        if (apparition && AttackReady == true)
        {
            Attack();
        }
        //Knockback
        if(AttackReady == false)
        {
            // Knockback runs while AttackReady is false and moves away from the player at 2.5
            // times the chase speed. With speed 3 that is 7.5 units per second.
            transform.Translate(Vector2.left * sens * 2.5f * speed * Time.fixedDeltaTime);
        }
        //Rotation du GameObject
        if (transform.position.x < target.transform.position.x )
        {
            GetComponent<SpriteRenderer>().flipX = false;
            // The child collider is mirrored with the sprite so its offset stays on the facing
            // side.
            transform.Find("Collider").transform.localScale = new Vector3(1, 1, 1);
            //Raycast qui permet l'attaque
            Vector2 R2 = (Vector2.right);
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 0.4f), R2, HitDistance, Himself);
            Debug.DrawRay(new Vector2(transform.position.x, transform.position.y + 0.4f), R2 * HitDistance);
            // Si l'objet est touché
            if (hit.collider != null && hit.collider.CompareTag("Player") && PlayerOnAttack == false && PlayerOnAttack0 == false)
            {
                // Strikes only when the player is not attacking, so a swing from the player wins
                // over the ghost's hit in the same frame.
                Anim.SetTrigger("Vlan2");
                StartCoroutine(Vlan2());
                Debug.Log("Touché");
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = true;
            transform.Find("Collider").transform.localScale = new Vector3(-1, 1, 1);
            //Raycast qui permet l'attaque
            Vector2 R2 = (Vector2.left);
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 0.4f), R2, HitDistance, Himself);
            Debug.DrawRay(new Vector2(transform.position.x, transform.position.y + 0.4f), R2 * HitDistance);
            // Si l'objet est touché
            if (hit.collider != null && hit.collider.CompareTag("Player") && PlayerOnAttack == false && PlayerOnAttack0 == false)
            {
                Anim.SetTrigger("Vlan2");
                StartCoroutine(Vlan2());
                Debug.Log("Touché");
            }
        }
        //Se détuit si hp = 0
        if (hp <= 0)
        {
            // Runs in FixedUpdate after hp drops, so damage from triggers takes effect on the next
            // physics step. Destroy waits for the end of the frame, so the script is disabled to
            // spawn the effect and the gem once even when a frame runs several physics steps.
            Instantiate(boum, this.transform.position, Quaternion.identity);
            Instantiate(gem, this.transform.position, Quaternion.identity);
            DestroyGameObject();
            enabled = false;
        }
        if (Vlan == true)
        {
            Anim.SetTrigger("Vlan");
        }
    }

    // Fonction détruisant le ghost
    void DestroyGameObject()
    {
        Destroy(this.gameObject);
    }
    //Fonction pour le mouvement afin de l'abscisse du joueur
    void Attack()
    {
        // The Lerp factor is speed/distance, so the step per frame stays near speed*dt units
        // whatever the gap. At distance 0 the factor becomes infinite.
        transform.position = Vector2.Lerp(transform.position, new Vector2(target.transform.position.x, transform.position.y), speed/distance * Time.fixedDeltaTime);
        
        if(grounded == true)
        {
            rb.velocity = new Vector2(0, 0);
            // Freezing Y on the ground stops the body sliding or bouncing while the chase moves it
            // by transform.
            rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
        else
        {
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Si je touche le trigger destroy all alors hp - 1000
        if (collision.CompareTag("DestroyAll")) 
        {
            // A large subtraction that takes any starting hp to zero or below in one hit.
            hp = hp - 1000;
        }
        //Si tag player et attaque = true
        if (collision.gameObject.CompareTag("Player") && AttackReady == true)
        {
            //Si le joueur attaque en attack
            if (PlayerOnAttack == true)
            {
                StartCoroutine(Hurt());
            }
            //si non attaque en attack0
            else if (PlayerOnAttack0 == true)
            {
                StartCoroutine(Hurt0());
            }
        }
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Vlan = true;
            apparition = false;
            rb.velocity = new Vector2(0f, 0f);
            rb.AddForce(Vector2.right * sens * -10f);
            StartCoroutine(vlan());
        } 
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Vlan = false;
        }
    }

    IEnumerator Pause()
    {
        yield return new WaitForSeconds(0.7f);
        apparition = true;
    }

    IEnumerator Hurt()
    {
        rb.velocity = new Vector2(0f, 0f);
        apparition = false;
        hp = hp - 8;
        AttackReady = false;
        yield return new WaitForSeconds(0.25f);
        AttackReady = true;
    }
    IEnumerator Hurt0()
    {
        rb.velocity = new Vector2(0f, 0f);
        apparition = false;
        hp = hp - 3;
        AttackReady = false;
        yield return new WaitForSeconds(0.15f);
        AttackReady = true;
    }
    IEnumerator vlan()
    {
        AttackReady = false;
        yield return new WaitForSeconds(0.1f);
        AttackReady = true;
    }

    IEnumerator Vlan2()
    {
        // Scaling the ray length down and back up disables strikes for 0.5 s. Overlapping runs
        // restore it in order, because each multiply has a matching divide.
        HitDistance = HitDistance * 0.001f;
        yield return new WaitForSeconds(0.5f);
        HitDistance = HitDistance * 1000f;
    }
}
