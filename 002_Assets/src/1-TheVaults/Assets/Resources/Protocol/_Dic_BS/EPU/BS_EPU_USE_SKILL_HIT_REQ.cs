/*
 * Holds a battle id, an actor id and a short index as a poolable object; OnAcquire resets all
 * three to 0.
 */
using Core.Memory;
using System;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_USE_SKILL_HIT_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique;
        public short Index;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
            Index = 0;
        }

        public void OnRelease()
        {

        }
    }
}
