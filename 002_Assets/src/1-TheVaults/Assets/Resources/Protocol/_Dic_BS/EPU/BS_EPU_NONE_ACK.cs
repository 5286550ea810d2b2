/*
 * Holds only an actor id as a poolable object; it starts at -1 and is reset to -1.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_NONE_ACK : IPoolable
    {
        public long Unique = -1;

        public void OnAcquire()
        {
            Unique = -1;
        }

        public void OnRelease()
        {

        }
    }
}
