//anything the player can look at and tap with the headset's trigger
public interface ITapActivatable
{
    void OnLookEnter();
    void OnLookLeave();
    void OnPlayerLookTap();
}
