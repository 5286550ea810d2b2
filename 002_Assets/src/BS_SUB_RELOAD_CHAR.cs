/*
 * Describes one character for a reload. Along with the scalar fields it holds a 21-char UserName
 * buffer, nine equipment items and a clHeroConstellation, all created when the instance is built.
 * Add overwrites every field with the values of another instance, copying the buffer, items and
 * constellation through their own helpers rather than sharing references. OnAcquire resets the
 * scalars, sets IsShowCap and IsShowDress back to true and re-initialises the owned objects in
 * place.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_SUB_RELOAD_CHAR : IPoolable
    {
        public Int64 i64uid;
        public byte Slot;
        public Int64 CharUnique;
        public int Kind;
        public Int16 Spawn;
        public int Episode;
        public byte AllyType;
        public float x;
        public float y;
        public float z;
        public double MaxHP;
        public double HP;
        public int Level;
        public int DummyTeamID;
        public int Grade;
        public byte Rarity;
        public byte byEnemyKind;
        public Int64 LifeTime;
        public char[] UserName = new char[21];
        public Boolean IsFighting;
        /// <summary>
        /// This and IsShowDress default to true both on construction and in OnAcquire, unlike the
        /// other flags, which reset to false.
        /// </summary>
        public Boolean IsShowCap = true;
        public Boolean IsShowDress = true;
        public float AddSpeed;
        public Int64 i64ConditionAtb;
        public int ZoneIndex;
        /// <summary>
        /// Nine slots, each filled by the constructor. Add and OnAcquire both index 0 through 8.
        /// </summary>
        public Teldetec.COMMON.ITEM[] EquipItem = new Teldetec.COMMON.ITEM[9];
        /// <summary>
        /// Created once and kept for the life of the instance; Add and OnAcquire change its
        /// contents, not the reference.
        /// </summary>
        public clHeroConstellation HeroConstellation = new clHeroConstellation();

        public BS_SUB_RELOAD_CHAR()
        {
            for (int i = 0; i < 9; ++i)
            {
                EquipItem[i] = new Teldetec.COMMON.ITEM();
            }
        }

        /// <summary>
        /// Despite its name, this assigns rather than accumulates. Every scalar is replaced by
        /// reLoadChar's value. For example, Level 5 here and 12 on reLoadChar leaves 12. reLoadChar
        /// must be non-null, and its EquipItem must have nine non-null entries, or the calls below
        /// throw.
        /// </summary>
        public void Add( BS_SUB_RELOAD_CHAR reLoadChar )
        {
            i64uid = reLoadChar.i64uid;
            Slot = reLoadChar.Slot;
            CharUnique = reLoadChar.CharUnique;
            Kind = reLoadChar.Kind;
            Spawn = reLoadChar.Spawn;
            Episode = reLoadChar.Episode;
            AllyType = reLoadChar.AllyType;
            x = reLoadChar.x;
            y = reLoadChar.y;
            z = reLoadChar.z;
            MaxHP = reLoadChar.MaxHP;
            Level = reLoadChar.Level;
            DummyTeamID = reLoadChar.DummyTeamID;
            Rarity = reLoadChar.Rarity;
            Grade = reLoadChar.Grade;
            byEnemyKind = reLoadChar.byEnemyKind;
            LifeTime = reLoadChar.LifeTime;
            IsFighting = reLoadChar.IsFighting;
            IsShowCap = reLoadChar.IsShowCap;
            IsShowDress = reLoadChar.IsShowDress;
            AddSpeed = reLoadChar.AddSpeed;
            i64ConditionAtb = reLoadChar.i64ConditionAtb;
            ZoneIndex = reLoadChar.ZoneIndex;
            HP = reLoadChar.HP;
            // Copies the characters into this instance's own UserName array, so later changes to
            // reLoadChar's buffer do not show up here.
            COMMON_Type.CharChar(reLoadChar.UserName, ref UserName);

            // Each item is updated through AddItem on this instance's own ITEM, so the two
            // instances keep separate item objects.
            for (int i = 0; i < 9; ++i)
            {
                EquipItem[i].AddItem(reLoadChar.EquipItem[i]);
            }

            // Copies into the constellation object this instance already owns, rather than taking
            // reLoadChar's reference.
            HeroConstellation.Add(reLoadChar.HeroConstellation);
        }

        public void OnAcquire()
        {
            i64uid = 0;
            Slot = 0;
            CharUnique = 0;
            Kind = 0;
            Spawn = 0;
            Episode = 0;
            AllyType = 0;
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
            MaxHP = 0;
            HP = 0;
            Level = 0;
            DummyTeamID = 0;
            Grade = 0;
            Rarity = 0;
            byEnemyKind = 0;
            LifeTime = 0;
            IsShowCap = true;
            IsShowDress = true;
            IsFighting = false;
            for (int i = 0; i < 9; ++i)
            {
                EquipItem[i].Init();
            }
            AddSpeed = 0.0f;
            i64ConditionAtb = 0;
            ZoneIndex = 0;
            // Resets the existing UserName array in place; no new buffer is allocated.
            COMMON_Type.InItChar(ref UserName);
            // The constellation is reset through its own OnAcquire, where the items above use
            // Init.
            HeroConstellation.OnAcquire();
        }

        public void OnRelease()
        {
        }
    };
}
