using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        // Game time runs again, so the next scene does not start frozen.
        Time.timeScale = 1f;
    }
}
