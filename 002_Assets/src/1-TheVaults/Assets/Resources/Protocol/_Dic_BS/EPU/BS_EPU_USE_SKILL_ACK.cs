/*
 * Holds an actor id, a skill index, a short result code and two cooldown times as a poolable
 * object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_USE_SKILL_ACK : IPoolable
    {
        public long Unique;
        public short i16SkillIndex;
        /// <summary>
        /// The result starts at -1 and OnAcquire resets it to -1, while every other field returns
        /// to 0.
        /// </summary>
        public short i16Result = -1;
        public float ExceptCoolTime;
        public float ItemCoolTime;

        public void OnAcquire()
        {
            i16Result = -1;
            Unique = 0;
            i16SkillIndex = 0;
            ExceptCoolTime = 0;
            ItemCoolTime = 0;
        }

        public void OnRelease()
        {

        }
    }
}
