/*
 * Guild-delete reply. It holds a sub-data type and value, a make-item record, one item record, an
 * array of material item records, and result codes. The constructor creates every material slot
 * once. OnAcquire resets each nested record in place and restores the codes to -1 and 0.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_DELETE_ACK : IPoolable
    {
        public short i16UserSubDataType = 0;
        public long i64UserSubDataValue = 0;
        public cl_GuildMakeItemData _GuildMakeItemData_Delete = new cl_GuildMakeItemData();
        public cl_ITEM_DATA _ItemData = new cl_ITEM_DATA();
        /// <summary>
        /// The array length comes from eCONSTELLATION.CONDITION_MAX, and both loops below use the
        /// same bound.
        /// </summary>
        public cl_ITEM_DATA[] _ItemDataMaterial = new cl_ITEM_DATA[(int)eCONSTELLATION.CONDITION_MAX];

        public int i32Result = -1;
        public int i32SubResult = -0;

        public GS_GUILD_DELETE_ACK()
        {
            // Each slot must be created here, because OnAcquire calls OnAcquire on every element
            // and would fail on an empty slot.
            for (byte i = 0; i < (byte)eCONSTELLATION.CONDITION_MAX; i++) { _ItemDataMaterial[i] = new cl_ITEM_DATA(); }
        }

        public void OnAcquire()
        {
            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
            _GuildMakeItemData_Delete.OnAcquire();

            _ItemData.OnAcquire();

            for (byte i = 0; i < (byte)eCONSTELLATION.CONDITION_MAX; i++) { _ItemDataMaterial[i].OnAcquire(); }

            i32Result = -1;
            i32SubResult = -0;
        }

        public void OnRelease()
        {
        }
    }
}
