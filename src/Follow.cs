using UnityEngine;

public class Follow : MonoBehaviour {
    public GameObject followTarget;
    private bool follow;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if(follow) {
            // Once the player touches this object, it snaps to followTarget every frame.
            // followTarget must be assigned.
            transform.position = followTarget.transform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("Player")) {
            follow = true;
        }
    }
}
