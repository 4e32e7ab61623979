using UnityEngine;

//the shield sphere around the player: every enemy that reaches it costs one unit of capacity, and
//the player dies when none is left
public class ShieldSpherePulse : MonoBehaviour
{
    public int shieldCapacity = 4;
    public int shieldInitialCapacity = 4;
    public int shieldMediumThreshold = 3;
    public int shieldLowThreshold = 2;
    public float shieldRadius = 1.5f;
    public GameObject shieldGUI;

    void Update()
    {
        if (shieldCapacity <= 0)
        {
            return;
        }

        foreach (Collider hit in Physics.OverlapSphere(transform.position, shieldRadius))
        {
            if (hit.tag == "Enemy")
            {
                hit.gameObject.SetActive(false);
                shieldCapacity--;

                if (shieldCapacity == 0)
                {
                    FindObjectOfType<SceneManager>().ShowDeathMessage();
                    return;
                }
            }
        }
    }

    public void PowerUp()
    {
        shieldCapacity = shieldInitialCapacity;
        shieldGUI.SetActive(true);
    }

    public void DisableGUIComponents()
    {
        shieldGUI.SetActive(false);
    }
}
