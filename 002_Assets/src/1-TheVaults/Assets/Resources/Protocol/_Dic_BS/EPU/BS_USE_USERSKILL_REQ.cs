/*
 * Holds a battle id and an actor id as a poolable object; OnAcquire resets both to 0.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_USE_USERSKILL_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
