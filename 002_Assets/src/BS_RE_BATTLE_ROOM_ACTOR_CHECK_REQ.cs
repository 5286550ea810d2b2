/*
 * Holds a single int param, which OnAcquire sets to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_RE_BATTLE_ROOM_ACTOR_CHECK_REQ : IPoolable
    {
        public int param;

        public BS_RE_BATTLE_ROOM_ACTOR_CHECK_REQ()
        {
        }

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {
        }
    }
}
