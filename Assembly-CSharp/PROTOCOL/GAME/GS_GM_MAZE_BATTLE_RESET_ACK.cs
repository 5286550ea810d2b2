/*
 * Poolable answer with a result code and a floor ID; OnAcquire sets both to 0 so a reused instance
 * carries nothing over.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_MAZE_BATTLE_RESET_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public int i32FloorID;

        public void OnAcquire()
        {
            i32Result = 0;
            i32FloorID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
