using UnityEngine;

public class Boum : MonoBehaviour
{
    private AudioSource AudioS;
    [SerializeField]
    private AudioClip sndBoum;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an AudioSource on this GameObject, or playback fails.
        AudioS = GetComponent<AudioSource>();
        AudioS.PlayOneShot(sndBoum);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
