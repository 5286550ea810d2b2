/*
 * Holds the data for one created battle character as a poolable object: identity, placement,
 * stats, display flags, nine equipment slots and a nested constellation object. The constructor
 * builds every nested object once, and OnAcquire resets all fields and nested objects in place
 * without reallocating them. OnRelease does nothing, so all clearing happens when an instance is
 * acquired.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;
    using Teldetec.COMMON;

    public class BS_BATTLE_CREATE_CHARACTER_ACK : IPoolable
    {
        public long i64uid;
        public int i32result = -1;
        /// <summary>
        /// Fixed buffer of 21 chars, created once per instance and cleared through
        /// COMMON_Type.InItChar in OnAcquire.
        /// </summary>
        public char[] UserName = new char[21];
        public byte Slot;
        public long CharUnique;
        public int Kind;
        public short Spawn;
        public int Episode;
        public byte CharType;
        public float x;
        public float y;
        public float z;
        public double MaxHP;
        public bool SkillCharge;       
        /// <summary>
        /// Both show flags start true here and are set back to true in OnAcquire, unlike the other
        /// bools, which reset to false.
        /// </summary>
        public bool IsShowCap = true;
        public bool IsShowDress = true;
        public int Level;
        public long parentKind;
        public int DummyTeamID;
        public int Grade;
        public byte Rarity;
        public ITEM[] EquipItem;
        public clHeroConstellation HeroConstellation = new clHeroConstellation();

        public byte byEnemyKind;
        public long LifeTime;
        public bool IsFighting;
        public float AddSpeed;

        public byte byElementType = 0;

        public int BattleSkillCodeUnique;

        public BS_BATTLE_CREATE_CHARACTER_ACK()
        {
            // Exactly nine slots, each filled with a real ITEM so that OnAcquire can call Init on
            // every element without a null check.
            EquipItem = new ITEM[9];
            for (int i = 0; i < 9; i++)
                EquipItem[i] = new ITEM();
        }

        public void OnAcquire()
        {
            this.i32result = 0;
            this.i64uid = 0;

            // UserName is passed by ref, so this call may replace the array as well as clear its
            // contents.
            COMMON_Type.InItChar(ref this.UserName);

            this.Slot = (byte)CHAR_CONTROLMODE.NONE;
            this.CharUnique = 0;
            this.Kind = 0;
            this.Spawn = (short)PvpNoreTeam.NONE;
            this.Episode = 0;
            this.CharType = 0;
            this.x = 0;
            this.y = 0;
            this.z = 0;
            this.MaxHP = 0;
            this.Rarity = 0;
            this.SkillCharge = false;
            this.byEnemyKind = (byte)eENEMYKIND.ENEMYKIND_NONE;
            this.LifeTime = 0;
            this.IsFighting = false;
            this.Level = 0;
            // parentKind and DummyTeamID reset to -1, not 0, so code reading them must treat -1 as
            // the reset state.
            this.parentKind = -1;
            this.DummyTeamID = -1;
            this.Grade = 0;
            // Bounded by EquipItem.Length, so this loop stays correct if the constructor's slot
            // count of nine changes.
            for (int i = 0; i < EquipItem.Length; i++)
                EquipItem[i].Init();

            AddSpeed = 0.0f;
            this.byElementType = (byte)eElementType.NONE;
            BattleSkillCodeUnique = 0;

            this.IsShowCap = true;
            this.IsShowDress = true;

            // The constellation object is reused rather than replaced; its own OnAcquire resets
            // it.
            this.HeroConstellation.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
