/*
 * Holds a single auto-skill flag as a poolable object; OnAcquire sets it back to false.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_BATTLE_SET_AUTO_SKILL_ACK : IPoolable
    {
        public bool bIsAutoSKill;

        public void OnAcquire()
        {
            this.bIsAutoSKill = false;
        }

        public void OnRelease()
        {
        }
    }


}
