using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class End : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // A new Menu coroutine starts every frame. The earliest one loads scene 0 four seconds
        // after this scene starts.
        StartCoroutine(Menu());
    }

    public void LoadMenu() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    private IEnumerator Menu() {
        yield return new WaitForSeconds(4f);
        LoadMenu();
    }
}
