/*
 * Holds one actor's status-problem state as a poolable object: a type and a duration, three
 * animation bytes for start, continue and end, two 3D positions, an exit type and value, a skill
 * id and an init flag.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_PROBLEM_ACK : IPoolable
    {
        public long Unique = -1;
        public byte byType;
        public float Time;       
        public byte byStateAnimation_Start;
        public byte byStateAnimation_Continue;
        public byte byStateAnimation_End;
        /// <summary>
        /// x, y and z form one 3D point, and actor_x, actor_y and actor_z form a second point kept
        /// apart from it.
        /// </summary>
        public float x;
        public float y;
        public float z;        
        public float actor_x;
        public float actor_y;
        public float actor_z;
        /// <summary>
        /// The exit type and value are reset together, as a pair.
        /// </summary>
        public byte byGetOutType;
        public int iGetOutValue;
        public long SkillUnique;
        public bool bInitProblemState;

        public void OnAcquire()
        {
            // Only Unique resets to -1; every other field, including SkillUnique, resets to 0 or
            // false.
            Unique = -1;
            byType = 0;
            Time = 0;            
            byStateAnimation_Start = 0;
            byStateAnimation_Continue = 0;
            byStateAnimation_End = 0;
            x = 0;
            y = 0;
            z = 0;
            actor_x = 0;
            actor_y = 0;
            actor_z = 0;
            byGetOutType = 0;
            iGetOutValue = 0;
            SkillUnique = 0;
            bInitProblemState = false;
        }

        public void OnRelease()
        {

        }
    }
}
