namespace Teldetec.COMMON
{
    // The runes asked for the slots of one rune type of a page (GS_RUNE_SLOT_EQUIP_REQ): a rune a slot.
    public class CRUNE_PACKET_INFO
    {
        public const int SLOT_COUNT = 6;

        public int[] i32RuneUnique = new int[SLOT_COUNT];

        public CRUNE_PACKET_INFO()
        {
        }

        public void Init()
        {
            for (int i = 0; i < i32RuneUnique.Length; i++)
                i32RuneUnique[i] = 0;
        }
    }
}
