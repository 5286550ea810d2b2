/*
 * Holds an actor id, a short skill index and a 3D position as a poolable object. OnAcquire resets
 * the id to -1 and the other fields to 0.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_MOVETOSKILL_ACK : IPoolable
    {
        public long Unique = -1;
        public short SkillIndex;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            Unique = -1;
            SkillIndex = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }
    }
}
