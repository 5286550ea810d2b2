/*
 * Holds a battle id, map id, battle type and guild battle type as a poolable sub-packet.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_PVP_BATTLE_CREATE_NFY : SUB_PACKET, IPoolable
    {
        public long i64Battleunique;
        public int i32BattleMapID;
        public int i32BattleType;
        /// <summary>
        /// The guild battle type uses -1, not 0, both as its initial value and as its reset value.
        /// </summary>
        public int i32GuildBattleType = -1;

        public void OnAcquire()
        {
            this.i64Battleunique = 0;
            this.i32BattleMapID = 0;
            this.i32BattleType = 0;
            this.i32GuildBattleType = -1;
        }

        public void OnRelease()
        {
        }
    }
}
