/*
 * Poolable notice carrying two battle type numbers. OnAcquire zeroes both, so a recycled instance
 * starts with no type set.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_BATTLESERVER_CONNECT_FAIL_NFY : IPoolable
    {
        public int BattleType;
        public int GuildBattleType;

        public GS_BATTLESERVER_CONNECT_FAIL_NFY() { }
    
        public void OnAcquire()
        {
            BattleType = 0;
            GuildBattleType = 0;
        }

        public void OnRelease() { }
    }
}
