using UnityEngine;

//the player's cameras: the shield around the player, the camera that takes gaze events, and its fade
public class CanvasEventCameraController : MonoBehaviour
{
    public GameObject shieldSphere;
    public GameObject activeEventCamera;
    public CameraFade cameraFadeScript;
}
