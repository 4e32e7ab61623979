using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//spawns the level's waves: each child group is a wave and its children are the enemies, inactive
//until spawned, which then fly at the player. The level ends once the last wave is cleared
public class SpawnGroupManager : MonoBehaviour
{
    public float spawnInterval = 1f;
    public float enemySpeed = 2f;
    public float shrinkRate = 0.9f;
    public Transform player;
    public LevelAudioManager audioManager;

    List<GameObject> spawnedEnemies = new List<GameObject>();
    int wavesCleared;
    bool shrinking;

    public void BeginSpawn()
    {
        if (player == null)
            player = GameObject.Find("PlayerCameras").transform;

        if (audioManager == null)
            audioManager = GameObject.Find("AudioManager").GetComponent<LevelAudioManager>();

        StartCoroutine(SpawnWaves());
    }

    IEnumerator SpawnWaves()
    {
        for (; wavesCleared < transform.childCount; wavesCleared++)
        {
            Transform wave = transform.GetChild(wavesCleared);
            for (int i = 0; i < wave.childCount; i++)
            {
                GameObject enemy = wave.GetChild(i).gameObject;
                enemy.SetActive(true);
                spawnedEnemies.Add(enemy);
                GameManager.instance.ItemsSpawned++;
                GameManager.instance.CompleteSpawnedItemList.Add(enemy);
                audioManager.PlaySpawnSound(enemy.transform);
                yield return new WaitForSeconds(spawnInterval);
            }

            //the next wave comes once no enemy is left
            while (spawnedEnemies.Exists(e => e.activeSelf))
                yield return null;
        }

        FindObjectOfType<SceneManager>().ShowEndOfLevel();
    }

    void Update()
    {
        foreach (GameObject enemy in spawnedEnemies)
        {
            if (!enemy.activeSelf)
                continue;

            if (shrinking)
            {
                enemy.transform.localScale = enemy.transform.localScale * shrinkRate;
                if (enemy.transform.localScale.x < 0.05f)
                    enemy.SetActive(false);
            }
            else
            {
                enemy.transform.position = Vector3.MoveTowards(enemy.transform.position, player.position, enemySpeed * Time.deltaTime);
            }
        }
    }

    public void KillSpawning()
    {
        StopAllCoroutines();
    }

    public void ShrinkEnemies()
    {
        shrinking = true;
    }

    //share of the waves cleared so far
    public float GetCurrentWaveProgress()
    {
        return (float)wavesCleared / transform.childCount;
    }
}
