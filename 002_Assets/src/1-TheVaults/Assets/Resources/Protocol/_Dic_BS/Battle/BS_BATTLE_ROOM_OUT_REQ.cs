/*
 * Holds only a battle id as a poolable object; OnAcquire sets it back to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_ROOM_OUT_REQ : IPoolable
    {
        public long Battleunique;

        public void OnAcquire()
        {
            Battleunique = 0;
        }

        public void OnRelease()
        {

        }
    }
}
