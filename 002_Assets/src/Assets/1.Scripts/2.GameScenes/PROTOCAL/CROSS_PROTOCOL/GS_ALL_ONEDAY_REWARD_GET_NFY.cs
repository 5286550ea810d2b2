/*
 * Notification holding five one-day battle reward records. The constructor allocates every record
 * once, and OnAcquire re-initialises those same records rather than replacing them.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_ALL_ONEDAY_REWARD_GET_NFY : IPoolable
    {
        /// <summary>
        /// Holds exactly five slots; the constructor loop and the OnAcquire loop also use the
        /// literal 5, so all three must change together.
        /// </summary>
        public ONEDAY_BATTLE_REWARD_INFO[] Info = new ONEDAY_BATTLE_REWARD_INFO[5];
        
        public GS_ALL_ONEDAY_REWARD_GET_NFY() {
            for (int i = 0; i < 5; i++)
                Info[i] = new ONEDAY_BATTLE_REWARD_INFO();
        }

        public void OnAcquire()
        {
            // Calls init() on each existing record, which relies on the constructor having filled
            // every slot.
            for (int i = 0; i < 5; i++)
                Info[i].init();
        }

        public void OnRelease() { }
    }
}
