/*
 * Holds only an actor id as a poolable object. It starts at -1, and OnAcquire sets it to 0.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_NONE_REQ : IPoolable
    {
        public long Unique = -1;

        public void OnAcquire()
        {
            Unique = 0;
        }

        public void OnRelease()
        {

        }
    }
}
