/*
 * Poolable packet with one byte, byWin, which OnAcquire sets back to 0 so a reused instance starts
 * empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_MAZE_BATTLE_FORCE_FINISH_ACK : global::Core.Memory.IPoolable
    {
        public byte byWin;

        public void OnAcquire()
        {
            byWin = 0;
        }

        public void OnRelease()
        {
        }
    }
}
