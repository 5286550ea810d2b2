// One day of the normal attendance list of the attendance popup (grid item of "Mobile/UI/Controls/Reward_Day_New").
public class UIAttendance_Reward_Day_New : UIAttendance_Reward_Day
{
    public class clUIAttendance_Reward_New : clUIAttendance_Reward
    {
        public UIAttendance_Reward_Day_New _UIAttendance_Reward_Day_New;
    }

    public override void SetGridData(System.Object[] obj)
    {
        base.SetGridData(obj);

        clUIAttendance_Reward_New _clUIAttendance_Reward_New = obj[1] as clUIAttendance_Reward_New;
        if (_clUIAttendance_Reward_New != null)
            _clUIAttendance_Reward_New._UIAttendance_Reward_Day_New = this;
    }
}
