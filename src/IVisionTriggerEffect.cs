//anything set off by the player's gaze trigger
public interface IVisionTriggerEffect
{
    void OnLookTrigger();
}
