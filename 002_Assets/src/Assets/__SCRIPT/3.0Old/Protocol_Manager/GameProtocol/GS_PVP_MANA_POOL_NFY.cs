/*
 * PvP mana update naming the battle, the user and the current mana value. OnAcquire zeroes all
 * three.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_PVP_MANA_POOL_NFY : IPoolable
    {
        public long BattleUnique;
        public long UserID;
        public float ManaPoint;

        public void OnAcquire()
        {
            BattleUnique = 0;
            UserID = 0;
            ManaPoint = 0.0f;
        }

        public void OnRelease()
        {
        }
    }
}
