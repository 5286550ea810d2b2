/*
 * Holds a battle id, an actor id, a reserve flag and an x/z point as a poolable object. OnAcquire
 * resets Unique to -1 and the other fields to zero or false.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_ATTACK_RESERVATION_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public bool IsReserveAttack;
        public float x;
        public float z;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            this.IsReserveAttack = false;
            x = 0;
            z = 0;
        }

        public void OnRelease()
        {
        }
    }
}
