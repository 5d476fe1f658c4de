/*
 * On start, deactivates every found object carrying any of the configured tags, then returns to
 * scene 0 after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverScript : MonoBehaviour {
    [SerializeField]
    private string[] tags;
    // Start is called before the first frame update
    void Start() {
        foreach(string tag in tags) {
            GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
            foreach(GameObject go in gos)
                go.SetActive(false);
        }
        StartCoroutine(Menu());
    }

    public void LoadMenu() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    private IEnumerator Menu() {
        yield return new WaitForSeconds(3f);
        LoadMenu();
    }
}
