/*
 * Trigger condition on free space in the normal or equipment bag. Verify takes free space as
 * GetItemsCountByItemPosType minus GetItemCountByItemPosType, so 50 minus 48 gives 2.
 * CheckSpaceCount 0 demands exactly zero free space; any other value is a minimum number of free
 * slots.
 */
using Teldetec.COMMON;

public class State_InventorySpace : EventTriggerSystem.State
{
    public enum eItemPosition
    {
        NORMAL,
        EQUIPMENT,
    }

    public State_InventorySpace.eItemPosition ItemPosType = State_InventorySpace.eItemPosition.EQUIPMENT;
    public int CheckSpaceCount = 0;

    public State_InventorySpace() : base() { }

    public override void OnActive() { }
    public override bool Verify()
    { 
        int items_cnts = User.Instance.ItemInventory.GetItemCountByItemPosType((eITEM_POSTYPE)this.ItemPosType);
        int space_cnts = (User.Instance.ItemInventory.GetItemsCountByItemPosType((eITEM_POSTYPE)this.ItemPosType) - items_cnts);

        if (this.CheckSpaceCount == 0)
        {
            if (space_cnts == 0)
                return true;
        }
        else
        {
            if (space_cnts >= this.CheckSpaceCount)
                return true;
        }

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"가방에 공간이 {0} 개 이상 존재하는지 확인", CheckSpaceCount); }
}
