/*
 * Holds a battle id and a one-byte room state as a poolable object; OnAcquire resets both to 0.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_BATTLE_ROOM_STATE_NFY : IPoolable
    {
        public long i64Battleunique;
        public byte byBattleRoomState;

        public void OnAcquire()
        {
            this.i64Battleunique = 0;
            this.byBattleRoomState = 0;
        }

        public void OnRelease()
        {
        }
    }
}
