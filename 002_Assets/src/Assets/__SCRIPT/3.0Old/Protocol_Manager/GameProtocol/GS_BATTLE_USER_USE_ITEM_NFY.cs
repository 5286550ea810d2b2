/*
 * Notification carrying three ITEM records. The constructor allocates them once, and OnAcquire
 * only calls Init on them.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_BATTLE_USER_USE_ITEM_NFY : IPoolable
    {
        public ITEM[] item = new ITEM[3];

        public GS_BATTLE_USER_USE_ITEM_NFY()
        {
            // The bound 3 is repeated here and in OnAcquire, and both must match the array size.
            for (int i = 0; i < 3; i++)
            {
                item[i] = new ITEM();
            }
        }

        public void OnAcquire()
        {
            for (int i = 0; i < 3; i++)
            {
                item[i].Init();
            }
        }

        public void OnRelease()
        {
        }
    }
}
