/// <summary>
/// Trigger condition true when the user's eCurrentLocation equals PlayerLocation, which defaults to
/// LOCATION_TOWN.
/// </summary>
public class State_Location : EventTriggerSystem.State
{
    public Teldetec.COMMON.ePlayerLocation PlayerLocation = Teldetec.COMMON.ePlayerLocation.LOCATION_TOWN;

    public State_Location() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        if(User.Instance.eCurrentLocation == PlayerLocation)
            return true;

        return false; 
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"{0} 에 위치하고 있는지 체크", PlayerLocation.ToString()); }
}
