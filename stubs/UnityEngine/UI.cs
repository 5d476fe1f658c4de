// Stand-in for the Unity engine: the UI, event-system and scene-management members that src/
// calls, written from those calls. Nothing is drawn; scenes come from the host's build list.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the step.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
        public static Scene GetSceneAt(int index) => new Scene { name = Host.sceneName };
    }
}

namespace UnityEngine.SocialPlatforms
{
}
