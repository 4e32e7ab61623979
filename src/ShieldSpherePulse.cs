using UnityEngine;

//the shield sphere around the player
public class ShieldSpherePulse : MonoBehaviour
{
    public int shieldCapacity = 4;
    public int shieldInitialCapacity = 4;
    public int shieldMediumThreshold = 3;
    public int shieldLowThreshold = 2;

    public void PowerUp()
    {
    }

    public void DisableGUIComponents()
    {
    }
}
