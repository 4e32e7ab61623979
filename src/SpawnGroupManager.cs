using UnityEngine;

//spawns the level's waves of enemies
public class SpawnGroupManager : MonoBehaviour
{
    public void BeginSpawn()
    {
    }

    public void KillSpawning()
    {
    }

    public void ShrinkEnemies()
    {
    }

    public float GetCurrentWaveProgress()
    {
        return 0;
    }
}
