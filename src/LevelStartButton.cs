using UnityEngine;
using UnityEngine.UI;

//upon player tap, call the OnLookTrigger() method on the SceneManager
//SceneManager reference is not initialized in the Awake() method, as the SceneManager reference may not be loaded until Start(), or
//after this script's Awake() method is called
public class LevelStartButton : MonoBehaviour, ITapActivatable
{
    Image outerHex;
    AudioSource source;
    SceneManager manager;

    void Start()
    {
        source = GetComponent<AudioSource>();
        outerHex = GetComponent<Image>();
        // Found by object name. This SceneManager exposes OnLookTrigger and is not
        // UnityEngine.SceneManagement's class.
        manager = GameObject.Find("Scene Manager").GetComponent<SceneManager>();
    }

    public void OnLookEnter()
    {
        // The image is shown only while gazed at.
        outerHex.enabled = true;
        source.Play();
    }

    public void OnLookLeave()
    {
        outerHex.enabled = false;
    }

    public void OnPlayerLookTap()
    {
        manager.OnLookTrigger();
    }
}
