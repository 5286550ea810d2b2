/*
 * Holds a target id and a float damage value as a poolable object; OnAcquire resets them to -1 and
 * 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_DEFENSE_HIT_NFY : IPoolable
    {
        public long TargetUnique = -1;
        public float Damage;

        public void OnAcquire()
        {
            TargetUnique = -1;
            Damage = 0;
        }

        public void OnRelease()
        {

        }
    }
}
