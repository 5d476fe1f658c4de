using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Utility script to load new scenes on button press in the demo. Also has a function to open a URL.
/// </summary>
public class SceneAndURLLoader : MonoBehaviour
{
    PauseMenu m_PauseMenu;
    
    private void Awake()
    {
        // Expects a PauseMenu on this object or a child; SceneLoad calls it before loading.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }   

    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        SceneManager.LoadScene(sceneName);
    }
    
    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
