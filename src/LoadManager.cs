using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

//load manager handles all level loading (even between main scene controller level scenes)
public class LoadManager : MonoBehaviour
{
    //loading
    static AsyncOperation async;

    /// <summary>
    /// Loading has two steps. StartLoad stores the target and fades out, then FinishLoad starts the
    /// async load. This flag picks the name or index target.
    /// </summary>
    static bool nextSceneByName;
    static string nextSceneName;
    static int nextSceneIndex;

    /// <summary>
    /// True from StartLoad until the async load finishes. Further StartLoad calls in that window
    /// are ignored, so the first target wins.
    /// </summary>
    static bool isLoading;

    //get reference to the player cameras in all coming scenes - used to fade the scene out
    //before loading the next one
    static CanvasEventCameraController playerCamera;

    private static LoadManager _instance = null;

    public static LoadManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject lm = new GameObject("LoadManager");
                lm.AddComponent<LoadManager>();
                DontDestroyOnLoad(lm);

                _instance = lm.GetComponent<LoadManager>();
                // Retries every 0.1 seconds until an object named PlayerCameras exists.
                _instance.GetPlayerCameras();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }

        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    void GetPlayerCameras()
    {
        //must include this because instance of load manager is not destroyed on scene change
        if (playerCamera == null)
        {
            try
            {
                // GameObject.Find returns null when missing, so GetComponent throws and the catch
                // schedules a retry.
                playerCamera = GameObject.Find("PlayerCameras").GetComponent<CanvasEventCameraController>();
            }
            catch (System.Exception exception)
            {
                Debug.LogError("Could not get Player Cameras - trying again in a moment");
                StartCoroutine(WaitAndGetPlayerCameras());
            }
        }
    }

    IEnumerator WaitAndGetPlayerCameras()
    {
        yield return new WaitForSeconds(0.1f);
        GetPlayerCameras();
    }

    //fade out the scene
    public void StartLoad(string sceneName)
    {
        if (isLoading)
        {
            return;
        }

        isLoading = true;

        nextSceneByName = true;
        nextSceneName = sceneName;

        // After a scene change the old camera is destroyed and compares equal to null under
        // Unity's overloaded ==, so it is fetched again.
        if (playerCamera == null)
        {
            GetPlayerCameras();
        }

        // The scene changes when FinishLoad runs after the fade, or at once when there is no
        // player camera to fade (the lookup above already retries for the next scene).
        if (playerCamera == null)
            StartCoroutine(LoadSceneAndWait(sceneName));
        else
            playerCamera.cameraFadeScript.FadeSceneOut();
    }

    public void StartLoad(int sceneIndex)
    {
        if (isLoading)
        {
            return;
        }

        isLoading = true;

        nextSceneByName = false;
        nextSceneIndex = sceneIndex;

        if (playerCamera == null)
        {
            GetPlayerCameras();
        }

        if (playerCamera == null)
            StartCoroutine(LoadSceneAndWait(sceneIndex));
        else
            playerCamera.cameraFadeScript.FadeSceneOut();
    }

    //load appropriate scene (async or immediate)
    IEnumerator LoadSceneAndWait(string sceneName)
    {
        async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        // isLoading clears only once the new scene has fully loaded.
        yield return async;
        isLoading = false;
    }

    IEnumerator LoadSceneAndWait(int sceneIndex)
    {
        async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneIndex);
        yield return async;
        isLoading = false;
    }

    void LoadSceneImmediately(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        isLoading = false;
    }

    void LoadSceneImmediately(int sceneIndex)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneIndex);
        isLoading = false;
    }

    //called when scene fade out/in ends
    public void FinishLoad()
    {
        //start a coroutine to load the next scene asynchronously
        if (nextSceneByName)
        {
            StartCoroutine(LoadSceneAndWait(nextSceneName));
        }

        else
        {
            StartCoroutine(LoadSceneAndWait(nextSceneIndex));
        }

        //get player camera in new scene in case it is needed for fade, etc.
        if (playerCamera == null)
        {
            GetPlayerCameras();
        }
    }
}
