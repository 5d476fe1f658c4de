/*
 * Each frame shows the player's gem count against the door's target as "count/target", such as
 * 3/10, in the child Text.
 */
using UnityEngine;

public class GemsUI : MonoBehaviour {
    private UnityEngine.UI.Text txt;
    private float NbGem ;
    private float Obj ;

    
    void Start() {
        txt = transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
    }

    // Update is called once per frame
    void Update() {
        Obj = GameObject.Find("Door").GetComponent<Porte>().Objectif;
        NbGem = GameObject.Find("Albus").GetComponent<AlbusScript>().gems;
        txt.text = NbGem + "/" + Obj;
    }
}
