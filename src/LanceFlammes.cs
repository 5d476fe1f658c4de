/*
 * When the player enters its trigger, it switches off its own collider, shows the first child,
 * adds the second child after 0.5 s, hides both 4.7 s later and turns the collider back on so it
 * can fire again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanceFlammes : MonoBehaviour
{
    void Start()
    {
        // Applies to the whole physics world, so no layer 13 objects collide with each other.
        Physics2D.IgnoreLayerCollision(13, 13);
    }
    private void Update()
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            StartCoroutine(LF());
        }
    }
    IEnumerator LF() 
    {
        // Keeps further trigger entries from starting overlapping cycles during the 5.2 s run.
        GetComponent<Collider2D>().enabled = false;
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        gameObject.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(4.7f);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        GetComponent<Collider2D>().enabled = true;
    }
}
