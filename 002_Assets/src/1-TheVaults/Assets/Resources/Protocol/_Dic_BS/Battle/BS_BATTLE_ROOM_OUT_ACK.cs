/*
 * Holds a battle id and an integer result as a poolable object. The result starts at -1 and
 * OnAcquire sets it back to -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_ROOM_OUT_ACK : IPoolable
    {
        public long Battleunique;        

        public int result = -1;

        public void OnAcquire()
        {
            this.Battleunique = 0;
            this.result = -1;
        }

        public void OnRelease()
        {

        }
    }
}
