/*
 * Holds a user id, a target id, a skill id and a 3D position as a poolable object.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_PVP_USERSKILL_EFFECT_NFY : IPoolable
    {
        public long UserID;
        public long TargetUnique = -1;
        public long SkillUnique = 0;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            // The target resets to -1, while the user id, skill id and coordinates reset to 0.
            this.UserID = 0;
            this.TargetUnique = -1;
            SkillUnique = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {
        }
    }
}
