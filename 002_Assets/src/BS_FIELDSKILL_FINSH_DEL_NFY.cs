/*
 * Holds one SkillUnique, which OnAcquire sets to 0. OnRelease does nothing.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_FIELDSKILL_FINSH_DEL_NFY : IPoolable
    {
        public long SkillUnique;

        public BS_FIELDSKILL_FINSH_DEL_NFY()
        {

        }

        public void OnAcquire()
        {
            SkillUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
