using UnityEngine;

//the player's gaze: each frame a ray along the event camera's forward picks what the player looks at,
//and the headset's trigger (mouse button 0) taps it. An enemy it hits is destroyed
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
            if (hit.collider.tag == "Enemy")
            {
                hit.collider.gameObject.SetActive(false);
                GameManager.instance.ItemsDestroyed++;
            }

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
