/*
 * Holds a result, a BattleRoomType and a GuildBattleType. OnAcquire puts GuildBattleType back to
 * -1, the same value as its initializer.
 */
using PROTOCOL;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_CREATE_FAIL_NFY : IPoolable
    {
        public int result;
        public int BattleRoomType;
        /// <summary>
        /// Starts at -1 both on construction and after OnAcquire, so a new object and a reset one
        /// agree.
        /// </summary>
        public int GuildBattleType = -1;

        public BS_BATTLE_CREATE_FAIL_NFY()
        {
        }

        public void OnAcquire()
        {
            result = 0;
            BattleRoomType = 0;
            GuildBattleType = -1;
        }

        public void OnRelease()
        {
        }
    }
}
