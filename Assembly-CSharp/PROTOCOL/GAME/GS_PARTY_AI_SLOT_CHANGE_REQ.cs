/*
 * Poolable request with a party unique, a slot number and an IsAi flag; OnAcquire sets them back
 * to 0 and false.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_PARTY_AI_SLOT_CHANGE_REQ : global::Core.Memory.IPoolable
    {
        public long PartyUnique;
        public short byAI_Slot;
        public bool IsAi;

        public void OnAcquire()
        {
            PartyUnique = 0;
            byAI_Slot = 0;
            IsAi = false;
        }

        public void OnRelease()
        {
        }
    }
}
