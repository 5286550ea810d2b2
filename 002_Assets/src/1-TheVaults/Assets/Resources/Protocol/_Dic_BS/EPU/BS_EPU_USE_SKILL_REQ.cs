/*
 * Holds a battle id, caster and target ids, a short skill index, a 3D position and an animation
 * time as a poolable object.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_USE_SKILL_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique;
        public long TargetUnique;
        public short Index;
        public float x;
        public float y;
        public float z;
        public float AniTime;

        public void OnAcquire()
        {
            // Unlike most types in this namespace, both actor ids here reset to 0 rather than -1.
            Battleunique = 0;
            Unique = 0;
            TargetUnique = 0;
            Index = 0;
            x = 0;
            y = 0;
            z = 0;
            AniTime = 0;
        }

        public void OnRelease()
        {

        }
    }
}
