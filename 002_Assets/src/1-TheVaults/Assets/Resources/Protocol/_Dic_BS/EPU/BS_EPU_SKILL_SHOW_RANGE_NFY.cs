/*
 * Defines two poolable types: a sub-packet with an actor id, a skill index, a damage count and an
 * interval, and a separate type holding a 3D point with a short zone index.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_SKILL_SHOW_RANGE_NFY : SUB_PACKET, IPoolable
    {
        public long Unique = -1;
        /// <summary>
        /// The skill index starts at -1 and is reset to -1, while the damage count and interval
        /// reset to 0.
        /// </summary>
        public short i16SkillIndex = -1;
        public int i32DamageCount = 0;
        public float fInterval;

        public void OnAcquire()
        {
            this.Unique = -1;
            this.i32DamageCount = 0;
            this.i16SkillIndex = -1;
            this.fInterval = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Stands alone rather than deriving from SUB_PACKET; its OnAcquire resets x, y and the zone
    /// index.
    /// </summary>
    public class SKILL_SHOW_RANGE : IPoolable
    {
        public float x;
        public float y;
        public float z;
        public short i16ZoneIdx;

        public void OnAcquire()
        {
            this.x = 0;
            this.y = 0;
            this.i16ZoneIdx = 0;
        }

        public void OnRelease()
        {
        }
    
    }
}
