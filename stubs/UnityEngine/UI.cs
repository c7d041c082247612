// Stand-in for Unity's UI, EventSystem and SceneManager (not Unity's code): values only, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject;

        public static EventSystem current
        {
            get
            {
                foreach (var c in Engine.ActiveComponents())
                    if (c is EventSystem e && e.enabled) return e;
                return null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// Loading a scene only makes its index the active one: the host builds that scene.
    /// </summary>
    public static class SceneManager
    {
        static int activeIndex;

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            activeIndex = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeIndex };
        }
    }
}
