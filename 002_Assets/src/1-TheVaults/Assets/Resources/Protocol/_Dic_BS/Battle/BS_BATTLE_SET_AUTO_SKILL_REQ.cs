/*
 * Holds a battle id and an auto-skill flag as a poolable object. OnAcquire resets them to 0 and
 * false.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_BATTLE_SET_AUTO_SKILL_REQ : IPoolable
    {
        public long Battleunique;
        public bool bIsAutoSkill;

        public void OnAcquire()
        {
            Battleunique = 0;
            this.bIsAutoSkill = false;
        }

        public void OnRelease()
        {
        }
    }
}
