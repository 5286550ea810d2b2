namespace Teldetec.COMMON
{
    // The answer for the slots of one rune type of a page (GS_RUNE_SLOT_EQUIP_ACK): the runes now in the
    // slots, and the inventory counts of the runes taken out (OutInvInfo) and put in (InInvInfo).
    public class CRUNE_CHANGE_EQUIP_PACKET_INFO
    {
        public const int SLOT_COUNT = 6;

        public clRUNE_EQUIP_INFO[] RuneEquipInfo = new clRUNE_EQUIP_INFO[SLOT_COUNT];
        public CRUNE_INV_CHANGE_INFO[] OutInvInfo = new CRUNE_INV_CHANGE_INFO[SLOT_COUNT];
        public CRUNE_INV_CHANGE_INFO[] InInvInfo = new CRUNE_INV_CHANGE_INFO[SLOT_COUNT];

        public CRUNE_CHANGE_EQUIP_PACKET_INFO()
        {
            for (int i = 0; i < SLOT_COUNT; i++)
            {
                RuneEquipInfo[i] = new clRUNE_EQUIP_INFO();
                OutInvInfo[i] = new CRUNE_INV_CHANGE_INFO();
                InInvInfo[i] = new CRUNE_INV_CHANGE_INFO();
            }
        }

        public void Init()
        {
            for (int i = 0; i < SLOT_COUNT; i++)
            {
                RuneEquipInfo[i].Init();
                OutInvInfo[i].Init();
                InInvInfo[i].Init();
            }
        }
    }
}
