/*
 * Holds source, target and skill ids and an apply time as a poolable object. The ids reset to -1
 * and the time resets to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_SKILL_HIT_PASSIVE_BUFF_ACK : IPoolable
    {
        public long SourceUnique = -1;
        public long TargetUnique = -1;
        public long SkillUnique = -1;

        public float ApplyTime;

        public void OnAcquire()
        {
            SourceUnique = -1;
            TargetUnique = -1;
            SkillUnique = -1;

            ApplyTime = 0;            
        }

        public void OnRelease()
        {

        }
    }
}
