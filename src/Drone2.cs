/*
 * A walking robot enemy that patrols, turns at obstacles, fires bullets at the player or at
 * DestroyAll objects in its line, and takes damage from the player's two attack states. Update
 * reads the player's position and attack flags each frame and stores the side the player is on in
 * sens, which Hurt and Tir use to aim retreat and bullets. Shooting is gated by ShootReady: Tir
 * and the hurt coroutines clear it, and it only returns after more than 1.6 s of the player in the
 * ray. It explodes and is removed once hp drops to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drone2 : MonoBehaviour {
    private float distance;
    private SpriteRenderer sp;
    private Rigidbody2D rb;
    [SerializeField]
    private LayerMask Robot;
    [SerializeField]
    private bool shoot;
    private Animator anim;
    [SerializeField]
    private bool grounded;
    [SerializeField]
    private Transform groundCheck;
    [SerializeField]
    private LayerMask theGround;
    [SerializeField]
    private bool PlayerOnLadder;
    [SerializeField]
    private bool PlayerOnAttack;
    [SerializeField]
    private bool PlayerOnAttack0;
    private float sens;

    private float posAlbus;
    private float PositionX;

    [SerializeField]
    private float speed = 3f;
    [SerializeField]
    private float shootForce = 50f;
    /// <summary>
    /// Ray direction. FlipCharacter toggles it together with flipX and the sign of speed so the
    /// three stay consistent.
    /// </summary>
    private bool lookLeft = true;
    private bool AttackReady = true;
    /// <summary>
    /// Seconds the player has spent in the shooting ray since the last shot or hit.
    /// </summary>
    private float chargerShoot;
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private GameObject boum;
    [SerializeField]
    private AudioClip sndShoot;
    private AudioSource AudioS;
    /// <summary>
    /// With 30, three heavy hits (10) or ten light hits (3) destroy it. DestroyAll triggers remove
    /// 1000.
    /// </summary>
    public float hp = 30f;
    [SerializeField]
    private float shootDistance = 4f;
    [SerializeField]
    private float groundRadius = 0.2f;
    private bool ShootReady = true;

    private void Start() {
        AudioS = GetComponent<AudioSource>();
        sp = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update() {
        PositionX = GetComponent<Transform>().position.x;
        posAlbus = GameObject.Find("Albus").GetComponent<Transform>().position.x;
        // Sign of the horizontal offset to Albus: -1 when Albus is to the left, else +1.
        sens = Mathf.Sign(posAlbus - PositionX);
        PlayerOnAttack = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack;
        PlayerOnAttack0 = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack0;
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, theGround);
        Vector2 direction = lookLeft ? Vector2.left : Vector2.right;
        RaycastHit2D hitA = Physics2D.Raycast(transform.position, direction, 0.4f, Robot);
        RaycastHit2D hitB = Physics2D.Raycast(transform.position, direction, shootDistance, Robot);
        Debug.DrawRay(transform.position, direction * shootDistance);
        // A positive speed moves left, matching the initial lookLeft, so flipping negates speed.
        transform.Translate(Vector2.left * Time.deltaTime * speed);
        // On the ground, velocity is zeroed each frame, Y is frozen and gravity is removed, so
        // only Translate moves it. In the air, gravity 2.4 makes it fall.
        if(grounded) {
            rb.velocity = new Vector2(0, 0);
            rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            GetComponent<Rigidbody2D>().gravityScale = 0f;
        } else {
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            GetComponent<Rigidbody2D>().gravityScale = 2.4f;
        }
        // chargerShoot grows by the frame's time while the player is in the ray, so it passes 1.6
        // after 1.6 s whatever the frame rate.
        if(chargerShoot > 1.6f) {
            ShootReady = true;
        }

        if(hitB.collider != null) {
            if(hitB.collider.CompareTag("Player")) {
                chargerShoot += Time.deltaTime;
            }
            // Once a shot starts, the meter is reset and Tir clears ShootReady, so the next shot
            // needs another 1.6 s of the player in view.
            if(hitB.collider.CompareTag("Player") && ShootReady) {
                StartCoroutine(Tir());
                anim.SetTrigger("shoot");
                chargerShoot = 0f;
            }
            // DestroyAll targets also draw fire but never fill the meter.
            if(hitB.collider.CompareTag("DestroyAll") && ShootReady) {
                StartCoroutine(Tir());
                anim.SetTrigger("shoot");
                chargerShoot = 0f;
            }
        }

        // An Untagged collider within 0.4 ahead turns the drone around.
        if(hitA.collider != null && hitA.collider.CompareTag("Untagged")) {
            FlipCharacter();
        }

        if(hp <= 0f) {
            Instantiate(boum, transform.position, Quaternion.identity);
            DestroyGameObject();
        }
    }

    /// <summary>
    /// Each damaging hit resets the meter, delaying the next shot.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("DestroyAll")) {
            hp = hp - 1000f;
        }
        if(collision.gameObject.CompareTag("Player")) {
            if(PlayerOnAttack && AttackReady) {
                chargerShoot = 0f;
                hp = hp - 10f;
                StartCoroutine(Hurt());
            } else if(PlayerOnAttack0 && AttackReady) {
                chargerShoot = 0f;
                hp = hp - 3f;
                StartCoroutine(Hurt0());
            }
        }
    }

    private void DestroyGameObject() {
        Destroy(this.gameObject);
    }

    private void FlipCharacter() {
        sp.flipX = !sp.flipX;
        speed = -speed;
        lookLeft = !lookLeft;
    }

    /// <summary>
    /// sens * speed &gt; 0 means it is moving away from Albus, because positive speed is leftward.
    /// It then doubles speed. Otherwise -2 reverses it: speed 3 with Albus on the left gives -6, a
    /// retreat to the right, restored to 3 after 0.6 s. If speed is 0, as during Tir, neither
    /// branch runs.
    /// </summary>
    private IEnumerator Hurt() {
        if(sens * speed > 0f) {
            AttackReady = false;
            ShootReady = false;
            speed = 2f * speed;
            yield return new WaitForSeconds(0.6f);
            speed = 0.5f * speed;
            AttackReady = true;
        } else if(sens * speed < 0f) {
            AttackReady = false;
            ShootReady = false;
            speed = -2f * speed;
            yield return new WaitForSeconds(0.6f);
            speed = -0.5f * speed;
            AttackReady = true;
        }
    }

    /// <summary>
    /// Same retreat as Hurt, lasting 0.3 s.
    /// </summary>
    private IEnumerator Hurt0() {
        if(sens * speed > 0f) {
            AttackReady = false;
            ShootReady = false;
            speed = 2f * speed;
            yield return new WaitForSeconds(0.3f);
            speed = 0.5f * speed;
            AttackReady = true;
        } else if(sens * speed < 0f) {
            AttackReady = false;
            ShootReady = false;
            speed = -2f * speed;
            yield return new WaitForSeconds(0.3f);
            speed = -0.5f * speed;
            AttackReady = true;
        }
    }

    /// <summary>
    /// Halts the drone for a one-second wind-up, then fires along x with shootForce times the sens
    /// captured at the start, so 50 becomes ±50. Afterwards the saved speed is restored.
    /// </summary>
    private IEnumerator Tir() {
        float vitesse = speed;
        speed = 0f;
        ShootReady = false;
        float sensTir = sens;
        yield return new WaitForSeconds(1f);
        AudioS.PlayOneShot(sndShoot);
        GameObject b = Instantiate(bullet, this.transform.position, Quaternion.identity);
        b.GetComponent<Rigidbody2D>().AddForce(Vector2.right * shootForce * sensTir);
        speed = vitesse;
    }

}
