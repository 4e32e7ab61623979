// Stand-in for Unity's scene management, UI and analytics modules, not Unity itself: only the
// members the game's scripts call. Analytics is a stand-in service that prints each event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
    }

    // Single destroys what DontDestroyOnLoad did not keep; Additive leaves the active scene as it was.
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Host.LoadSceneAsync(Host.SceneIndex(sceneName), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return Host.LoadSceneAsync(sceneBuildIndex, mode); }
        public static void LoadScene(string sceneName) { Host.LoadScene(Host.SceneIndex(sceneName), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
        }
    }
}
