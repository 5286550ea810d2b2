/*
 * Holds a result, a BattleType and a GuildBattleType. OnAcquire puts result and BattleType at 0
 * and GuildBattleType at -1.
 */
using PROTOCOL;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY : IPoolable
    {
        public int result;
        public int BattleType;
        public int GuildBattleType;

        public BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY()
        {
        }

        public void OnAcquire()
        {
            result = 0;
            BattleType = 0;
            // A newly constructed instance holds 0 here, because the field has no initializer; -1
            // appears only after OnAcquire has run.
            GuildBattleType = -1;
        }

        public void OnRelease()
        {
        }
    }
}
