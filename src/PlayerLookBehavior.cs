using UnityEngine;

//the player's gaze: each frame a ray along the event camera's forward picks what the player looks at,
//and the headset's trigger (mouse button 0) taps it
public class PlayerLookBehavior : MonoBehaviour
{
    ITapActivatable lookTarget;
    bool playerIsAlive = true;

    void Update()
    {
        if (!playerIsAlive)
        {
            return;
        }

        ITapActivatable target = null;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            target = hit.collider.GetComponent<ITapActivatable>();
        }

        if (target != lookTarget)
        {
            if (lookTarget != null)
            {
                lookTarget.OnLookLeave();
            }

            if (target != null)
            {
                target.OnLookEnter();
            }

            lookTarget = target;
        }

        if (lookTarget != null && Input.GetMouseButtonDown(0))
        {
            lookTarget.OnPlayerLookTap();
        }
    }

    //stops the gaze once the player has died
    public void KillPlayer()
    {
        playerIsAlive = false;
    }
}
