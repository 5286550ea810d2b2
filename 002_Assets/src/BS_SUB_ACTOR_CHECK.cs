/*
 * Describes one actor: identity and kind values, a position, HP and max HP, level and team values,
 * a life time, a fighting flag, nine equipment items and a few extra attributes. The constructor
 * fills the nine item slots once. OnAcquire zeroes every scalar, clears IsFighting and calls Init
 * on each existing item, so the item objects are reused rather than replaced.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_SUB_ACTOR_CHECK : IPoolable
    {
        public Int64 i64uid;
        public byte Slot;
        public Int64 CharUnique;
        public int Kind;
        public Int16 Spawn;
        public int Episode;
        public byte CharType;
        public float x;
        public float y;
        public float z;
        public double MaxHP;
        public double HP;
        public int Level;
        public int DummyTeamID;
        public int Grade;
        public byte byEnemyKind;
        public Int64 LifeTime;
        public Boolean IsFighting;
        /// <summary>
        /// Always nine slots. The constructor and OnAcquire both loop to the literal 9, so all
        /// three places must agree.
        /// </summary>
        public Teldetec.COMMON.ITEM[] EquipItem = new Teldetec.COMMON.ITEM[9];
        public float AddSpeed;
        public Int64 i64ConditionAtb;
        public int ZoneIndex;

        public BS_SUB_ACTOR_CHECK()
        {
            // Every slot gets its own ITEM here, so OnAcquire's Init calls never meet a null
            // entry.
            for (int i = 0; i < 9; ++i)
            {
                EquipItem[i] = new Teldetec.COMMON.ITEM();
            }
        }

        public void OnAcquire()
        {
            i64uid = 0;
            Slot = 0;
            CharUnique = 0;
            Kind = 0;
            Spawn = 0;
            Episode = 0;
            CharType = 0;
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
            MaxHP = 0;
            HP = 0;
            Level = 0;
            DummyTeamID = 0;
            Grade = 0;
            byEnemyKind = 0;
            LifeTime = 0;
            IsFighting = false;
            // This re-initialises the nine items the constructor made. Nothing is allocated, so
            // the references held in EquipItem stay the same.
            for (int i = 0; i < 9; ++i)
            {
                EquipItem[i].Init();
            }
            AddSpeed = 0.0f;
            i64ConditionAtb = 0;
            ZoneIndex = 0;
        }

        public void OnRelease()
        {
        }
    };
}
