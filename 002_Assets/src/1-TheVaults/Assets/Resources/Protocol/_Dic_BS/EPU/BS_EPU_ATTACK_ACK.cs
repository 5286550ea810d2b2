/*
 * Holds the data for one attack as a poolable object: attacker and target ids, an x/z position, an
 * x/z facing, an animation number, and a root-motion move type with its 3D end position.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_ATTACK_ACK : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;

        public float x;
        public float z;

        public float forward_x;
        public float forward_z;

        public byte AniNum;

        //root motion
        public byte rootMotion_MoveType;
        /// <summary>
        /// The end position is a full 3D point, whereas the attack position and facing above carry
        /// only x and z.
        /// </summary>
        public float rootMotion_EndPos_x;
        public float rootMotion_EndPos_y;
        public float rootMotion_EndPos_z;

        public void OnAcquire()
        {
            // Both ids reset to -1; every position, facing, animation and root-motion field resets
            // to 0.
            Unique = -1;
            TargetUnique = -1;

            x = 0;
            z = 0;

            this.forward_x = 0;
            this.forward_z = 0;

            this.AniNum = 0;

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
