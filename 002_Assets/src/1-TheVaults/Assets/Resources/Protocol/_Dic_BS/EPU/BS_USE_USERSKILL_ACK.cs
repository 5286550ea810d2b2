/*
 * Holds an actor id and a short result code as a poolable object; the result starts at -1 and
 * resets to -1.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_USE_USERSKILL_ACK : IPoolable
    {
        public long Unique;
        public short i16Result = -1;

        public void OnAcquire()
        {
            i16Result = -1;
            Unique = 0;
        }

        public void OnRelease()
        {
        }
    }

}
