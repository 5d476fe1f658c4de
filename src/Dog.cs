/*
 * A ground enemy that patrols, turns back at obstacles, charges and leaps at the player when its
 * raycasts see it, and takes knockback and damage from the player's two attack states. FixedUpdate
 * copies the player's OnAttack and OnAttack0 flags each physics step, and the trigger and
 * collision handlers later act on those copies. The Hurt, Hurt0 and vlan coroutines set and clear
 * aie, AttackReady and Attack, which gate both FixedUpdate and the handlers. The term speed /
 * Mathf.Abs(speed) is +1 or -1 and scales rays and knockback by the facing direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dog : MonoBehaviour {
    [SerializeField]
    private bool grounded;
    [SerializeField]
    private Transform groundCheck;
    [SerializeField]
    private LayerMask theGround;
    [SerializeField]
    private float groundRadius = 0.2f;
    private bool Run;
    private bool Attack;
    /// <summary>
    /// True during a Hurt or Hurt0 stun, which blocks starting a charge.
    /// </summary>
    private bool aie;
    private bool hurt;
    private bool hurt0;
    private bool coup;
    [SerializeField]
    private float HitDistance = 1f;
    /// <summary>
    /// Cleared for the 0.7 s of a stun, so trigger hits landing in that window neither restart the
    /// stun nor deal damage.
    /// </summary>
    private bool AttackReady = true;
    [SerializeField]
    private float JumpForce = 1000f;
    [SerializeField]
    private float speed = 3f;
    /// <summary>
    /// Multiplier on speed: 1 while patrolling and 2.5 while charging.
    /// </summary>
    [SerializeField]
    private float speedRun = 1f;
    /// <summary>
    /// Hurt removes 15 and Hurt0 removes 5, so 300 takes 20 heavy hits or 60 light ones.
    /// </summary>
    [SerializeField]
    private float HP = 300f;
    private AudioSource AudioS;
    private Rigidbody2D rb;
    private Animator Anim;
    [SerializeField]
    private LayerMask Himself;
    private SpriteRenderer sp;
    /// <summary>
    /// Optional object that is destroyed, with explode spawned at its position, when the dog dies.
    /// </summary>
    public GameObject Porte;
    public GameObject explode;
    [SerializeField]
    private bool PlayerOnAttack;
    [SerializeField]
    private bool PlayerOnAttack0;

    private void Start() {
        Anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        AudioS = GetComponent<AudioSource>();
        sp = GetComponent<SpriteRenderer>();
        // Objects on layer 16 do not collide with each other.
        Physics2D.IgnoreLayerCollision(16, 16);
    }

    private void FixedUpdate() {
        // Albus is looked up by name every step. These flags are cached for OnTriggerEnter2D and
        // OnCollisionEnter2D.
        PlayerOnAttack = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack;
        PlayerOnAttack0 = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack0;
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, theGround);
        Anim.SetBool("Grounded", grounded);
        Vector2 currentDir = Vector2.right;
        Vector2 direction = Vector2.right;
        // hitA is a short ray used to find obstacles ahead. hitB, 0.35 higher and 15 long, is used
        // to spot the player.
        RaycastHit2D hitA = Physics2D.Raycast(transform.position, currentDir, 2.4f * (speed / Mathf.Abs(speed)), Himself);
        Debug.DrawRay(transform.position, currentDir * 2.4f * (speed / Mathf.Abs(speed)));
        RaycastHit2D hitB = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 0.35f), direction, 15f * (speed / Mathf.Abs(speed)), Himself);
        Debug.DrawRay(new Vector2(transform.position.x, transform.position.y + 0.35f), currentDir * 15f * (speed / Mathf.Abs(speed)));
        // A charge needs ground, no counter-attack, no stun and HP left. With speed 3 it moves 3 ×
        // 2.5 = 7.5 units per second.
        if(hitB.collider != null && hitB.collider.CompareTag("Player") && grounded && !Attack && !aie && HP > 0f) {
            Run = true;
            speedRun = 2.5f;
            Anim.SetBool("Run", Run);
        }

        // The scale sign mirrors the sprite. A 10-unit diagonal ray looks for the player, and if
        // it hits, velocity is zeroed and the dog leaps: with JumpForce 1000 the force is (4000,
        // 6000).
        if(speed > 0f) {
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Vector2 direction2 = new Vector2(1f, 1f);
            RaycastHit2D hitC = Physics2D.Raycast(transform.position, direction2, speed / Mathf.Abs(speed) * 10f, Himself);
            Debug.DrawRay(transform.position, direction2 * (speed / Mathf.Abs(speed) * 10f));
            if(hitC.collider != null && hitC.collider.CompareTag("Player") && grounded && HP > 0f) {
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(new Vector2(JumpForce * 4f, JumpForce * 6f));
            }
        }

        // Mirror of the branch above for leftward motion, with the horizontal force negated.
        if(speed < 0f) {
            transform.localScale = new Vector3(-0.5f, 0.5f, 0.5f);
            Vector2 direction2 = new Vector2(1f, -1f);
            RaycastHit2D hitC = Physics2D.Raycast(transform.position, direction2, speed / Mathf.Abs(speed) * 10f, Himself);
            Debug.DrawRay(transform.position, direction2 * (speed / Mathf.Abs(speed) * 10f));
            if(hitC.collider != null && hitC.collider.CompareTag("Player") && grounded && HP > 0f) {
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(new Vector2(-JumpForce * 4f, JumpForce * 6f));
            }
        }

        // Death is only processed once grounded, so a dog killed in the air lands first. It turns
        // its collider into a trigger, hides child 1 and freezes Y so it stays in place. Porte is
        // checked for null because it is optional and is destroyed here.
        if(HP <= 0f && grounded) {
            rb.velocity = new Vector2(0, 0);
            speed = 0f;
            Anim.SetTrigger("Dead");
            gameObject.GetComponent<Collider2D>().isTrigger = true;
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
            rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            if(this.Porte != null) {
                Instantiate(explode, this.Porte.transform.position, Quaternion.identity);
                DestroyPorte();
            }

        }

        // Walking uses translation only on the ground, so airborne motion comes from rigidbody
        // forces. With speed 3, speedRun 1 and a 0.02 s step, it moves 0.06 units.
        if(grounded) {
            transform.Translate(Vector2.right * Time.fixedDeltaTime * speed * speedRun);
        }
        // An Untagged collider ahead reverses direction and ends any charge.
        if(hitA.collider != null && HP > 0f && hitA.collider.CompareTag("Untagged") && grounded) {
            speed = -speed;
            Run = false;
            speedRun = 1f;
            Anim.SetBool("Run", Run);
        }

    }

    /// <summary>
    /// Plays Vlan and stops motion after 0.2 s. Attack clears 0.9 s after the start, which allows a
    /// charge again.
    /// </summary>
    private IEnumerator vlan() {
        Anim.SetTrigger("Vlan");
        yield return new WaitForSeconds(0.2f);
        rb.velocity = new Vector2(0, 0);
        yield return new WaitForSeconds(0.7f);
        Attack = false;
    }

    /// <summary>
    /// Scaling speed by 0.001 rather than zeroing it keeps its sign, so facing and the sign-based
    /// rays still work. For example 3 becomes 0.003, then 3 again. Damage is applied only after the
    /// stun ends.
    /// </summary>
    private IEnumerator Hurt() {
        Anim.SetBool("Idle", true);
        aie = true;
        AttackReady = false;
        speed = 0.001f * speed;
        yield return new WaitForSeconds(0.7f);
        speed = 1000f * speed;
        HP = HP - 15f;
        Anim.SetBool("Idle", false);
        aie = false;
        AttackReady = true;
    }

    /// <summary>
    /// Lighter stun: same timing, 5 damage.
    /// </summary>
    private IEnumerator Hurt0() {
        AttackReady = false;
        Anim.SetBool("Idle", true);
        aie = true;
        speed = 0.001f * speed;
        yield return new WaitForSeconds(0.7f);
        speed = 1000f * speed;
        HP = HP - 5f;
        Anim.SetBool("Idle", false);
        aie = false;
        AttackReady = true;
    }


    private void DestroyPorte() {
        Destroy(this.Porte);
    }

    /// <summary>
    /// A grounded heavy hit knocks the dog up and away from its facing at 340 per axis, and a light
    /// hit at 222. An airborne heavy hit drives it down with -400 instead.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Player") && grounded && HP > 0f && AttackReady) {
            if(PlayerOnAttack) {
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(new Vector2((speed / Mathf.Abs(speed)) * -340f, 340f));
                StartCoroutine(Hurt());
            } else if(PlayerOnAttack0) {
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(new Vector2((speed / Mathf.Abs(speed)) * -222f, 222f));
                StartCoroutine(Hurt0());
            }
        }
        if(collision.gameObject.CompareTag("Player") && !grounded && HP > 0f && AttackReady && PlayerOnAttack) {
            rb.velocity = new Vector2(0, 0);
            rb.AddForce(new Vector2((speed / Mathf.Abs(speed)) * 0f, -400f));
            StartCoroutine(Hurt());
        }
    }

    /// <summary>
    /// Solid contact with the player starts the counter-attack, while damage arrives through
    /// OnTriggerEnter2D.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.gameObject.CompareTag("Player") && grounded && HP > 0f) {
            // Only a hero who is in neither attack gets the counter-attack.
            if(!PlayerOnAttack && !PlayerOnAttack0) {
                Attack = true;
                StartCoroutine(vlan());
            }
        }
    }
}
