/*
 * Plays level music, one-shot effects and positional ambient sound. Start looks up the music, end
 * and death sources under this object, moves the object to the player position and starts a
 * repeating coroutine. Each interval, that coroutine gathers nearby objects tagged Enemy, orders
 * them nearest first, attaches the ambient source transforms to the closest visible ones and parks
 * the rest back here inactive. Spawn sounds come from a pool of sources lent to spawned objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//used to play all level audio besides the intro to game title audio (which stays as 3d sound)
//and the tutorial dialogue and settings panel sound effects (which stay as 2d sound)
public class LevelAudioManager : MonoBehaviour
{
    public AudioSource mainMusicTrack;
    public AudioSource endSceneAudio;
    public AudioSource deathSceneAudio;

    public AudioSource startButtonSound;

    /// <summary>
    /// Moved under enemies by UpdateAmbientObjectList and returned here by
    /// ResetUnusedAmbientSources; their count caps how many enemies carry ambient sound at once.
    /// </summary>
    public Transform[] ambientSources;

    public AudioSource[] spawnSoundSources;

    public AudioSource hitSoundSource;

    public float ambientRadius = 20.0f;
    public float ambientObjectUpdateInterval = 0.2f;

    List<GameObject> validObjectsInRange = new List<GameObject>();

    /// <summary>
    /// Reference point for distance sorting; a zero vector at Start means unset and is replaced by
    /// the PlayerCameras position.
    /// </summary>
    public Vector3 player;

    Collider[] objectsInRange;

    MeshRenderer tempRenderer;

    void Start()
    {
        try{
            mainMusicTrack = transform.FindChild("MainMusicObject").GetComponent<AudioSource>();
        }
        catch(System.Exception exception){
            
        }
        try{
            endSceneAudio = transform.FindChild("EndSoundObject").GetComponent<AudioSource>();
        }
        catch(System.Exception exception){
            
        }
        try{
            deathSceneAudio = transform.FindChild("DeathSoundObject").GetComponent<AudioSource>();
        }
        catch(System.Exception exception){
            
        }

        if (player == Vector3.zero)
            player = GameObject.Find("PlayerCameras").transform.position;

        // The overlap sphere is centred on this transform, so the transform must sit where the
        // player is.
        transform.position = player;

        // Index 0 parks every ambient source under this object and deactivates it before the first
        // pass.
        ResetUnusedAmbientSources(0);

        StartIntroMusic();

        StartCoroutine(UpdateAmbientObjectList());
    }

    public void StartIntroMusic()
    {
        if (mainMusicTrack.clip != null && !mainMusicTrack.isPlaying)
        {
            mainMusicTrack.Play();
        }
    }

    public void StartMainMusic()
    {
        if (mainMusicTrack.clip != null && !mainMusicTrack.isPlaying)
        {
            mainMusicTrack.Play();
        }
    }

    public void PlayDeathSound()
    {
        //stop/pause main audio
        if(mainMusicTrack.clip != null)
            mainMusicTrack.Stop();

        //play death sound effect
        if(deathSceneAudio != null)
            deathSceneAudio.Play();
    }

    public void PlayEndAudio(){
        //stop/pause main audio
        if(mainMusicTrack.clip != null)
            mainMusicTrack.Stop();

        //play end sound effect
        if(endSceneAudio.clip != null)
            endSceneAudio.Play();
    }

    public void PlayStartButtonSound()
    {
        if(startButtonSound.clip != null)
            startButtonSound.Play();
    }

    /// <summary>
    /// Takes the first idle source and parents it to spawnedObject so the sound follows it.
    /// If every source is busy, nothing plays.
    /// </summary>
    public void PlaySpawnSound(Transform spawnedObject)
    {
        for (int i = 0; i < spawnSoundSources.Length; i++)
        {
            if (!spawnSoundSources[i].isPlaying)
            {
                spawnSoundSources[i].transform.parent = spawnedObject;
                spawnSoundSources[i].transform.localPosition = Vector3.zero;
                spawnSoundSources[i].Play();
                break;
            }
        }
    }

    IEnumerator UpdateAmbientObjectList()
    {
        yield return new WaitForSeconds(ambientObjectUpdateInterval);

        validObjectsInRange.Clear();

        objectsInRange = Physics.OverlapSphere(transform.position, ambientRadius);

        for (int i = 0; i < objectsInRange.Length; ++i)
        {
            if (objectsInRange[i].tag == "Enemy")
            {
                validObjectsInRange.Add(objectsInRange[i].gameObject);
            }
        }

        // Squared distances give the same order as real distances without a square root, e.g. 9
        // versus 16 orders like 3 versus 4.
        validObjectsInRange.Sort(
            delegate(GameObject c1, GameObject c2) {
                return (c1.transform.position - player).sqrMagnitude.CompareTo((c2.transform.position - player).sqrMagnitude);
            }
        );

        // enemyIndex is shared across all sources, so each enemy gets at most one source and
        // enemies are handed out nearest first.
        int enemyIndex = 0;
        bool assigned = false;

        for (int i = 0; i < ambientSources.Length; ++i)
        {
            assigned = false;

            while (!assigned)
            {
                // Checked before CheckForValidEnemy so the list is never indexed past its end;
                // once enemies run out, this source and every later one is parked. Example: 3
                // sources and 2 visible enemies attach sources 0 and 1, then park source 2.
                if (enemyIndex >= validObjectsInRange.Count)
                {
                    ResetUnusedAmbientSources(i);
                    break;
                }

                if (CheckForValidEnemy(enemyIndex))
                {
                    assigned = true;
                    ambientSources[i].gameObject.SetActive(true);
                    ambientSources[i].parent = validObjectsInRange[enemyIndex].transform;
                    ambientSources[i].localPosition = Vector3.zero;
                }

                // Moves past the enemy whether it was taken or skipped because its renderer is
                // off.
                enemyIndex++;
            }
        }

        // Starts a fresh copy of this coroutine, so the refresh repeats for as long as this
        // component runs coroutines.
        StartCoroutine(UpdateAmbientObjectList());
    }

    //used to play sound sources on either mesh renderers or standard components
    bool CheckForValidEnemy(int enemyIndex)
    {
        // An enemy counts only while its MeshRenderer is enabled, so hidden enemies get no ambient
        // source.
        tempRenderer = validObjectsInRange[enemyIndex].GetComponent<MeshRenderer>();

        if (tempRenderer.enabled)
        {
            return true;
        }

        return false;
    }

    void ResetUnusedAmbientSources(int unusedIndex)
    {
        for (int i = unusedIndex; i < ambientSources.Length; ++i)
        {
            ambientSources[i].parent = transform;
            ambientSources[i].localPosition = Vector3.zero;
            ambientSources[i].gameObject.SetActive(false);
        }
    }

    //manual simple bubble sort (cpu intensive, use updates sparingly) lower to upper
    void SortTargetsByDistance() 
    { //sort targets based on distance, low to high
        for (int i = 0; i < objectsInRange.Length - 1; ++i)
        {
            float dist1 = (objectsInRange[i].transform.position - player).sqrMagnitude;
            float dist2 = (objectsInRange[i + 1].transform.position - player).sqrMagnitude;

            if (dist2 < dist1)
            {
                Collider tempEnemy = objectsInRange[i];
                objectsInRange[i] = objectsInRange[i + 1];
                objectsInRange[i + 1] = tempEnemy;
                // After any swap the scan restarts, as -1 becomes 0 after ++i; the loop ends only
                // after a full pass with no swap, leaving objectsInRange ordered nearest first.
                i = -1;
            }
        }
    }
}
