// The host's side, not Unity's API, and called by no script: what the Unity player and the headset
// do. It holds the build's scene list, builds a scene's objects when it loads, runs the frames and
// coroutines, presses the back key and the trigger, and sets inspector fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.02f;
        // The build's scene list: each scene's name and what builds its objects.
        public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        public static string prefsFile = "PlayerPrefs.txt";
        public static bool quit;
        internal static int activeScene;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static List<Routine> routines = new List<Routine>();
        static List<KeyValuePair<AsyncOperation, Action>> pendingLoads = new List<KeyValuePair<AsyncOperation, Action>>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeTime;
        }

        public static IEnumerable<GameObject> activeObjects { get { return GameObject.all.Where(g => g.activeInHierarchy); } }

        // A new run of the game: nothing in the world, the clock at zero, settings read again.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToArray())
                Object.Destroy(g);
            routines.Clear();
            pendingLoads.Clear();
            keysDown.Clear();
            Time.time = 0;
            quit = false;
            PlayerPrefs.Reload();
        }

        // Loads the first scene of the list and runs its first frame.
        public static void Start()
        {
            LoadScene(0, LoadSceneMode.Single);
            Frame();
        }

        // A key (or KeyCode.Mouse0, the trigger) held down for the next frame.
        public static void Press(KeyCode key) { keysDown.Add(key); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - frameTime / 2 && !quit; t += frameTime)
                Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            var loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (var load in loads)
            {
                load.Value();
                load.Key.isDone = true;
            }
            MonoBehaviour[] behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours.Where(Runs).Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Runs(b)))
                b.Call("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (Ready(r) && !Step(r))
                    routines.Remove(r);
            }
            keysDown.Clear();
        }

        static bool Runs(MonoBehaviour b) { return b != null && b.enabled && b.gameObject.activeInHierarchy; }

        static bool Ready(Routine r)
        {
            AsyncOperation load = r.steps.Current as AsyncOperation;
            return load != null ? load.isDone : Time.time >= r.resumeTime - frameTime / 2;
        }

        // Runs the routine to its next yield; false when it has ended.
        static bool Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            if (Step(r))
                routines.Add(r);
        }

        internal static void LoadScene(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in GameObject.all.ToArray())
                    if (!g.destroyed && !Root(g).kept)
                        Object.Destroy(g);
                activeScene = index;
            }
            Console.WriteLine("scene loaded: " + scenes[index].Key + (mode == LoadSceneMode.Additive ? " (added)" : ""));
            scenes[index].Value();
        }

        // An asynchronous load happens at the start of the next frame.
        internal static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode)
        {
            AsyncOperation load = new AsyncOperation();
            pendingLoads.Add(new KeyValuePair<AsyncOperation, Action>(load, () => LoadScene(index, mode)));
            return load;
        }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        static GameObject Root(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        // What the inspector does: sets a component's field, private ones too.
        public static void Set(object component, string field, object value)
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
    }
}
