/*
 * Holds one skill use as a poolable object: caster id, a short skill index, a 3D position, a
 * target id, a leader flag, an animation byte, and a root-motion move type with its 3D end
 * position.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_SKILL_ACK : IPoolable
    {
        public long Unique = -1;
        public short i16SkillIndex;

        public float x;
        public float y;
        public float z;

        public long TargetUnique = -1;
        public bool LeaderSkill;

        public byte animation;

        //root motion
        public byte rootMotion_MoveType;
        public float rootMotion_EndPos_x;
        public float rootMotion_EndPos_y;
        public float rootMotion_EndPos_z;

        public void OnAcquire()
        {
            // Both actor ids reset to -1; the index, positions, flag, animation and root-motion
            // fields reset to 0 or false.
            Unique = -1;
            i16SkillIndex = 0;
            x = 0;
            y = 0;
            z = 0;
            TargetUnique = -1;
            this.LeaderSkill = false;
            this.animation = 0;

            this.rootMotion_MoveType = 0;
            this.rootMotion_EndPos_x = 0;
            this.rootMotion_EndPos_y = 0;
            this.rootMotion_EndPos_z = 0;
        }

        public void OnRelease()
        {

        }
    }
}
