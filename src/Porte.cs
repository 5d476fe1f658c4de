/*
 * A level door that unlocks once the player's gem count reaches Objectif. Touching it afterwards
 * plays Open, saves the boost and loads scene 0 after 0.35 s. The gem count read in Update is the
 * value OnTriggerEnter2D compares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Porte : MonoBehaviour {
    private float NombreGems;
    private float NbBoost;
    private float NbHp;
    public float Objectif;
    private Animator anim;

    public int nextLevel;

    private void Start() {
        anim = GetComponent<Animator>();
    }

    private void Update() {
        NombreGems = GameObject.Find("Albus").GetComponent<AlbusScript>().gems;
        NbBoost = GameObject.Find("Albus").GetComponent<AlbusScript>().boost;
        // Fires the Unlocked trigger again every frame while the target is met.
        if(NombreGems >= Objectif) {
            anim.SetTrigger("Unlocked");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("Player") && NombreGems >= Objectif) {

            anim.SetTrigger("Open");
            // The boost goes on into the next level: AlbusScript.Start reads it back.
            PlayerPrefs.SetFloat("Boost", NbBoost);
            StartCoroutine(NextLevel());
        }
    }

    private IEnumerator NextLevel() {
        yield return new WaitForSeconds(.35f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
