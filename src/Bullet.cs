/*
 * Destroys this projectile four seconds after it spawns, or as soon as it collides with a
 * Player-tagged object.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    
    void Start()
    {
        Destroy(this.gameObject, 4f);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Destroy(this.gameObject);
        }
    }



}
