using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All state lives in statics, so values outlive any single component. The properties are instance
/// wrappers over them.
/// </summary>
public class GameManager : MonoBehaviour
{
    static int[] _LevelScores;
    static int _LastLevelScore;
    static int _ConsecutiveLevelAttempts;
    static int _FinalLevelIndex;
    static int _ItemsSpawned;
    /// <summary>
    /// Created once and never cleared here, so it persists across scenes unless a caller resets it.
    /// </summary>
    static List<GameObject> _CompleteSpawnedItemList = new List<GameObject>();
    static int _ItemsDestroyed;
    static float _LastBulletTimeActivation;
    static int _ActivePlayerCamera;
    static bool _PlayerIsAlive;
    static bool _UnlockAllLevels;

    //game manager
    private static GameManager _instance;

    /// <summary>
    /// Creating the component runs its Awake at once, which already sets _instance. The assignment
    /// below then yields the same object.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gm = new GameObject("GameManager"); //game manager singleton added to world
                gm.AddComponent<GameManager>();
                DontDestroyOnLoad(gm);

                //assign the only instance of game manager
                _instance = gm.GetComponent<GameManager>();
                // Saved prefs load only on this lazy path. An instance placed in a scene and
                // claimed in Awake does not call LoadSettings.
                _instance.LoadSettings();
            }

            return _instance;
        }
    }

    void Awake()
    {
        //the instance of the game manager is destroyed in level 
        //0. If it is destroyed, then run through the conditional below
        //and assign reference to new the only instance of game manager
        if (_instance == null)
        {
            _instance = this; //get the only instance of game manager
            DontDestroyOnLoad(this);
        }

        //only instance of game manager exists
        else if (this != _instance)
        {
            // Destroys the whole duplicate object, including any other components on it.
            Destroy(gameObject); //destroy anythng assigned to this object
        }
    }

    public int[] LevelScores
    {
        get
        {
            if (_LevelScores == null)
            {
                // One slot per scene build index. LevelSelector reads both [levelNumber] and
                // [levelNumber - 1].
                _LevelScores = new int[Application.levelCount];
            }
            return _LevelScores;
        }

        set
        {
            _LevelScores = value;
        }
    }

    public int LastLevelScore
    {
        get
        {
            return _LastLevelScore;
        }

        set
        {
            _LastLevelScore = value;
        }
    }

    //tracks levels unable to score 3
    public int ConsecutiveLevelAttempts
    {
        get
        {
            return _ConsecutiveLevelAttempts;
        }

        set
        {
            _ConsecutiveLevelAttempts = value;
        }
    }

    //what's the total amount of levels?
    public int FinalLevelIndex
    {
        get
        {
            return _FinalLevelIndex;
        }
        set
        {
            _FinalLevelIndex = value;
        }
    }

    //how many items have been spawned so far in the current level?
    public int ItemsSpawned
    {
        get
        {
            return _ItemsSpawned;
        }
        set
        {
            _ItemsSpawned = value;
        }
    }

    //keeps track of all spawned objects in a level - used when camera switches
    public List<GameObject> CompleteSpawnedItemList
    {
        get
        {
            return _CompleteSpawnedItemList;
        }

        set
        {
            _CompleteSpawnedItemList = value;
        }
    }

    //player performance - number of enemies destroyed vs number of enemies spawned
    public int ItemsDestroyed
    {
        get
        {
            return _ItemsDestroyed;
        }
        set
        {
            _ItemsDestroyed = value;
        }
    }

    //how long ago the last bullet time event occurred in the current level? controls delay
    //between bullet time events
    public float LastBulletTimeActivation
    {
        get
        {
            return _LastBulletTimeActivation;
        }
        set
        {
            _LastBulletTimeActivation = value;
        }
    }

    public int ActivePlayerCamera
    {
        get
        {
            return _ActivePlayerCamera;
        }

        set
        {
            _ActivePlayerCamera = value;
            // Only this setter persists immediately. Score and index changes are written only when
            // SaveSettings is called.
            SaveSettings();
        }
    }

    public bool PlayerIsAlive
    {
        get
        {
            return _PlayerIsAlive;
        }
        set
        {
            _PlayerIsAlive = value;
        }
    }

    public bool UnlockAllLevels
    {
        get
        {
            return _UnlockAllLevels;
        }
        set
        {
            _UnlockAllLevels = value;
        }
    }

    public void LoadSettings()
    {
        _ActivePlayerCamera = PlayerPrefs.GetInt("ActivePlayerCamera", 0);
        _LevelScores = PlayerPrefsX.GetIntArray("LevelScores");

        //reset player prefs if we dont have a score for every level
        if (_LevelScores.Length != Application.levelCount)
        {
            _LevelScores = new int[Application.levelCount];
        }
        _FinalLevelIndex = PlayerPrefs.GetInt("FinalLevelIndex", 0);
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetInt("ActivePlayerCamera", _ActivePlayerCamera);
        PlayerPrefsX.SetIntArray("LevelScores", LevelScores);
        PlayerPrefs.SetInt("FinalLevelIndex", _FinalLevelIndex);
        PlayerPrefs.Save();
    }

    public void DeleteSettings()
    {
        // DeleteAll wipes every key, but only scores are reset in memory. Camera and final index
        // keep their values until the next load.
        _LevelScores = new int[Application.levelCount];
        PlayerPrefs.DeleteAll();
    }
}
