/*
 * On each physics step, copies the two attack flags from the object named Albus. When a
 * Player-tagged collider enters its trigger while either flag is set, it spawns the potion and
 * explosion prefabs at its own position and destroys itself.
 */
using UnityEngine;

public class Caisse : MonoBehaviour
{
    [SerializeField]
    bool PlayerOnAttack;
    [SerializeField]
    bool PlayerOnAttack0;
    [SerializeField]
    GameObject potion;
    [SerializeField]
    GameObject explosion;
    private void FixedUpdate()
    {
        // The flags are copied only once per physics step, so a trigger entry can see values that
        // are up to one step old.
        PlayerOnAttack = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack;
        PlayerOnAttack0 = GameObject.Find("Albus").GetComponent<AlbusScript>().OnAttack0;
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (PlayerOnAttack || PlayerOnAttack0)
            {
                Instantiate(potion, transform.position, Quaternion.identity);
                Instantiate(explosion, transform.position, Quaternion.identity);
                DestroyGameObject();
            }
        }
    }
    private void DestroyGameObject()
    {
        Destroy(this.gameObject);
    }
}
