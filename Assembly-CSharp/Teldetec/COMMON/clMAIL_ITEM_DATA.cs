/*
 * Holds the item attached to a mail, keyed by MailID; Initialize puts all four fields back to
 * zero.
 */
namespace Teldetec.COMMON
{
    /// <summary>The item a mail carries.</summary>
    public class clMAIL_ITEM_DATA
    {
        public long MailID = 0;
        public int ItemUnique = 0;
        public long ItemNum = 0;
        public byte ItemRank = 0;

        public void Initialize()
        {
            MailID = 0;
            ItemUnique = 0;
            ItemNum = 0;
            ItemRank = 0;
        }
    }
}
