using UnityEngine;

//used to exit apps
//applies to PC Focus only - mouse mode
public class GearManager : MonoBehaviour
{
    private static GearManager _instance;

    public static GearManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gm = new GameObject("GearManager"); //gear manager singleton added to world
                gm.AddComponent<GearManager>();
                DontDestroyOnLoad(gm);

                //assign the only instance of gear manager
                _instance = gm.GetComponent<GearManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// A second manager from a reloaded scene is destroyed, so only one Update reacts to the back
    /// key.
    /// </summary>
    void Awake()
    {
        //if there is no instance of the gear manager yet,
        //assign reference to this as the only instance
        if (_instance == null)
        {
            _instance = this; //get the only instance of gear manager
            DontDestroyOnLoad(this);
        }

        //only instance of gear manager exists
        else if (this != _instance)
        {
            Destroy(gameObject); //destroy anythng assigned to this object
        }
    }

    // Update is called once per frame
    void Update()
    {
        // In Unity, Escape also reports the Android back button. Progress scene goes to the main
        // menu, main menu quits, and any other scene goes to progress.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //if in level select screen, going back should return the player
            //to the main menu
            if (Application.loadedLevelName == "PROGRESS SCENE")
            {
                // The scene names must match the build settings exactly. Repeat presses during a
                // fade are dropped because StartLoad ignores calls while loading.
                LoadManager.instance.StartLoad("GAME NAME");
            }

            //if in main menu, going back exits the application
            else if (Application.loadedLevelName == "GAME NAME")
            {
                Application.Quit();
            }

            //if in any "playable" level, "back" exits the level, returning
            //the player to the level select screen
            else
            {
                LoadManager.instance.StartLoad("PROGRESS SCENE");
            }
        }
    }
}
