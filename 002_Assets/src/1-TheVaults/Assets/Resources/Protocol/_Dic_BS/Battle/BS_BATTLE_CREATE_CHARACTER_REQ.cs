/*
 * Holds a battle id, slot, kind, spawn, episode, level, ally and summon flags, a parent id and a
 * position as a poolable object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_CREATE_CHARACTER_REQ : IPoolable
    {        
        public long Battleunique;
        public byte Slot;
        public int Kind;
        public short Spawn;
        public short Episode;
        public short Level;

        public byte allyType;
        public bool SkillCharge;
        public bool IsSummon;
        public long ParentUnique;
        public float x;
        public float y;
        public float z;

        /// <summary>
        /// No field has an initializer, so a new instance and one that has passed through OnAcquire
        /// both hold only zeros and false.
        /// </summary>
        public void OnAcquire()
        {
            Battleunique = 0;
            Slot = 0;
            Kind = 0;
            Spawn = 0;
            Episode = 0;
            Level = 0;
            allyType = 0;
            SkillCharge = false;
            IsSummon = false;
            ParentUnique = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {
        }
    }
}
