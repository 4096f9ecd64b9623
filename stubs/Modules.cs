// Stand-in for Unity's UI, scene, input and other modules that the scripts name.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static System.Action[] scenes; // what builds each scene, by build index, as the host registers them
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            // Loads at once; Unity finishes loading on the next frame.
            Engine.Clear();
            active = sceneBuildIndex;
            scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        readonly object value;
        public InputValue(object value) { this.value = value; }
        public bool isPressed => value is true;
        public T Get<T>() => (T)value;
    }
}

namespace UnityEngine.Events { }
namespace UnityEngine.Scripting { }
namespace UnityEngine.Rendering { }
