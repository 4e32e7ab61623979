using UnityEngine;

//the player's gaze from the event camera
public class PlayerLookBehavior : MonoBehaviour
{
    public void KillPlayer()
    {
    }
}
