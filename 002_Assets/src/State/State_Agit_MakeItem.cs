/// <summary>
/// Trigger condition that is true once the Agit work in the chosen item-make slot has passed its
/// completion time. Verify casts ItemMakeSlot to a byte slot index (ITEM_MAKE_1 is 0) and subtracts
/// the corrected current time in seconds from i64CompleteTime; completion 1000 at time 1001 gives
/// -1, which counts as done. A difference of exactly 0, or no work data, gives false.
/// </summary>
public class State_Agit_MakeItem : EventTriggerSystem.State
{
    public enum AgitMakeItemSlot
    {
        ITEM_MAKE_1 = 0,
        ITEM_MAKE_2,
        ITEM_MAKE_3,
        ITEM_MAKE_4,
        ITEM_MAKE_5,
    };

    public AgitMakeItemSlot ItemMakeSlot = AgitMakeItemSlot.ITEM_MAKE_1;
    
    public State_Agit_MakeItem() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        Agit_Work_Data workData = User.Instance.GetAgitWorkDataBySlotIndex((byte)ItemMakeSlot);
        if (workData == null)
            return false;

        long checkSec = workData.i64CompleteTime - Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
        if (checkSec < 0)
        {
            // 제작시간 완료.
            return true;
        }
        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Agit 아이템제작 슬롯[{0}]의 작업 완료여부 확인", ItemMakeSlot.ToString()); }
}
