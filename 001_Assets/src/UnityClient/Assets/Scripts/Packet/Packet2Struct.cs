/*
 * Packet payload records for the client: skill tree effects, hero info and constellation tiers,
 * battle results, item sales, contribution points, raid, PvP and guild battle participants,
 * rankings and reward checks. Most classes implement Core.Memory.IPoolable; their OnAcquire puts
 * fields back to reset values and their OnRelease is empty. Add, Set or SetData overwrite an
 * object from another one field by field. Nested records are filled through their own Set/Add on
 * the receiver's existing instances. Composite records allocate fixed-size child arrays (1, 7, 19
 * or 30 entries) once in the constructor and afterwards only reset or copy into those children, so
 * child objects keep their identity while the parent is reused.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using Teldetec.Framework.Stage;

namespace Teldetec.COMMON
{
    /// <summary>
    /// Effect entry for a skill tree. It has no pool hooks of its own; cl_SKILL_TREE calls Init on
    /// it from its constructor and from its OnAcquire.
    /// </summary>
    public class cl_SKILLTREE_EFFECT_INFO
    {
        public byte byType;                 // tagItemEffectType
        public float fValue;                  // effect value
        public float fBaseValue;
        public float fInc;

        public void Init()
        {
            this.fBaseValue = 0f;
            this.byType = 0;
            this.fValue = 0f;
            this.fInc = 0f;
        }
    }

    //char skill에 붙는 skill tree 효과 정보
    public class cl_SKILL_TREE : Core.Memory.IPoolable
    {
        public int                                      TierCount; //Skill_tree_info_제작된 것에 최종 tier 값으로 넣어야 합니다.
        /// <summary>
        /// Exactly one effect slot. The constructor, OnAcquire and Add each loop up to the literal
        /// 1 rather than the array length, so resizing this array means changing all three loop
        /// bounds as well.
        /// </summary>
        public cl_SKILLTREE_EFFECT_INFO[]       SkillTreeEffectInfo = new cl_SKILLTREE_EFFECT_INFO[1]; // 실제 사용.

        /// <summary>
        /// Fills the slot with a fresh, initialised entry. OnAcquire and Add write straight into
        /// SkillTreeEffectInfo[0] and would throw on a null slot.
        /// </summary>
        public cl_SKILL_TREE()
        {
            for (int i = 0; i < 1; i++) 
            {
                SkillTreeEffectInfo[i] = new cl_SKILLTREE_EFFECT_INFO();
                SkillTreeEffectInfo[i].Init();
            }
        }
        /// <summary>
        /// Resets the tier count and re-initialises the existing entry in place, keeping the same
        /// entry object.
        /// </summary>
        public void OnAcquire()
        {
            TierCount = 0;

            for (int i = 0; i < 1; i++)
            {
                SkillTreeEffectInfo[i].Init();
            }
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies the tier count and the four effect fields by value into this object's own entry,
        /// so later changes to the source do not show up here. The source must be non-null and have
        /// a filled slot 0.
        /// </summary>
        public void Add(cl_SKILL_TREE _DB_ITEM_OPTION)
        {
            TierCount = _DB_ITEM_OPTION.TierCount;

            for (int i = 0; i < 1; i++)
            {
                SkillTreeEffectInfo[i].byType = _DB_ITEM_OPTION.SkillTreeEffectInfo[i].byType;
                SkillTreeEffectInfo[i].fInc = _DB_ITEM_OPTION.SkillTreeEffectInfo[i].fInc;
                SkillTreeEffectInfo[i].fValue = _DB_ITEM_OPTION.SkillTreeEffectInfo[i].fValue;
                SkillTreeEffectInfo[i].fBaseValue = _DB_ITEM_OPTION.SkillTreeEffectInfo[i].fBaseValue;
            }
        }
    }

    //길드 컨텐츠 보상
    public class cl_GUILD_CONTENTS_REWARD
    {
        public Int16    i16RepectCount; // 필요명성
        public int      i32item_unique; // 보상 아이템
        public long     i64Item_num;    // 아이템 개수
    };

    // 던전 요소 정보
    public class clDUNGEON_ELEMENT_DATA : Core.Memory.IPoolable
    {
        public int		DungeonElementType;  // 요소 타입
        public byte		byElementType;  // 요소 타입
        public long     ReSetTimeTick;
        public void OnAcquire()
        {
            DungeonElementType = 0;
            byElementType = 0;
            ReSetTimeTick = 0;
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies all three fields by value; the source must be non-null.
        /// </summary>
        public void Add(clDUNGEON_ELEMENT_DATA _Data)
        {
            DungeonElementType = _Data.DungeonElementType;
            byElementType = _Data.byElementType;
            ReSetTimeTick = _Data.ReSetTimeTick;
        }
    };

    /// <summary>
    /// Constellation state of one hero: 19 tier counters plus level, total used potential and a
    /// leader kind. OnAcquire and Add both loop over the literal 19, matching the size given to
    /// byTierCount, so the array size and both loop bounds must change together.
    /// </summary>
    public class clHeroConstellation : Core.Memory.IPoolable
    {
        public long i64HeroID;
        public long i64TotalUsePotential;
        public byte byConstellationLv;

        public int i32LeaderCharKind;

        public byte[] byTierCount = new byte[19];

        public clHeroConstellation() { }
        public void OnAcquire()
        {
            i64HeroID = 0;
            i64TotalUsePotential = 0;
            byConstellationLv = 0;
            i32LeaderCharKind = 0;
            for (int i = 0; i < 19; i++)
            {
                byTierCount[i] = 0;
            }
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies the scalars and then each of the 19 tier bytes into this object's own array, so
        /// the two objects do not share tier storage afterwards. The source must be non-null.
        /// </summary>
        public void Add(clHeroConstellation addData)
        {
            i64HeroID = addData.i64HeroID;
            i32LeaderCharKind = addData.i32LeaderCharKind;
            byConstellationLv = addData.byConstellationLv;
            i64TotalUsePotential = addData.i64TotalUsePotential;
            for (int i = 0; i < 19; i++)
            {
                byTierCount[i] = addData.byTierCount[i];
            }
        }
    }

    /// <summary>
    /// Hero snapshot. The constructor and OnAcquire both run Init, so a fresh object and a
    /// pool-reset one hold the same values.
    /// </summary>
    public class clHeroInfo : Core.Memory.IPoolable
    {
		public int Kind; //영웅 종류
        public long i64HeroID;
        public long Exp;	//현재경험치
        /// <summary>
        /// Level resets to 1, not 0, here and in Init, so an empty hero still reads as level 1.
        /// </summary>
        public short i16Level = 1;	//현재레벨
        public byte iGrade;	//영웅 등급
        public byte iEnchant;	//인첸트 등급
        public byte iHeroPosType;	//전투난 위치 eHEROPOSTYPE
        public int i32FightPower; //전투력
        public long i64SkillLevel;
        public int i32Potential; //별자리 포텐셜
        public byte byRarity; // 희귀도(1,2,3,4)

        public clHeroInfo()
        {
            Init();
        }
        /// <summary>
        /// Copies every field of heroInfo. A null argument is ignored and leaves the current values
        /// untouched rather than resetting them.
        /// </summary>
        public void Set(clHeroInfo heroInfo)
        {
            if( heroInfo == null)
            {
                return;
            }

			Kind = heroInfo.Kind;
            i64HeroID = heroInfo.i64HeroID;
            Exp = heroInfo.Exp;
            i16Level = heroInfo.i16Level;
            iGrade = heroInfo.iGrade;
            iEnchant = heroInfo.iEnchant;
            iHeroPosType = heroInfo.iHeroPosType;
            i32FightPower = heroInfo.i32FightPower;

            this.i64SkillLevel = heroInfo.i64SkillLevel;

            this.i32Potential = heroInfo.i32Potential;
            this.byRarity = heroInfo.byRarity;
        }
		public void Init()
		{
			Kind = 0;
			i64HeroID = 0;
			Exp = 0;
			i16Level = 1;
			iGrade = 0;
			iEnchant = 0;
			iHeroPosType = 0;
			i32FightPower = 0;
            i64SkillLevel = 0;

            i32Potential = 0;
            byRarity = 0;
        }
        public void OnAcquire()
        {
            Init();
        }
        public void OnRelease()
        {
        }
        public void SetLevel(short _i16Level)
        {
            i16Level = _i16Level;
        }
        public short GetLevel()
        {
            return i16Level;
        }

        public void SetGrade(byte _iGrade)
        {
            iGrade = _iGrade;
        }

        public byte GetGrade()
        {
            return iGrade;
        }

        /// <summary>
        /// Grade 6 or higher counts as maximum: iGrade 5 returns false, 6 returns true, and any
        /// larger byte value also returns true.
        /// </summary>
        public bool IsMaxGrade()
        {
            if (iGrade >= 6) return true;
            return false;
        }

        public void SetHeroPosType(byte HeroPosType)
        {
            iHeroPosType = HeroPosType;
        }

        /// <summary>
        /// Plain cast of the stored byte; a value with no matching eHEROPOSTYPE member is still
        /// returned as that number.
        /// </summary>
        public eHEROPOSTYPE GetHeroPosType()
        {
            return (eHEROPOSTYPE)iHeroPosType;
        }

        public void SetFightPower(int _FightPower)
        {
            i32FightPower = _FightPower;
        }

        public int GetFightPower()
        {
            return i32FightPower;
        }
    }

    /// <summary>
    /// Battle participant record without pool hooks. The constructor leaves fields at their C#
    /// defaults, so Init is the only explicit reset.
    /// </summary>
    public class BattleHero
    {
        public long CharUnique;
        public long UserID;
        public char[] UserName = new char[21];
        public int Kind;
        public byte BattleSlot;
        public double MaxHP;
        public bool SkillCharge;

        public float x;
        public float y;
        public float z;

        public int Level;
        public int Grade;
        public byte Rarity; // 희귀도(1,2,3,4)
        public bool isFighting;
        public float AddSpeed;	//던전 추가이속(몬스터와 ai유닛의 추가 연산)

        public int	 i32DummyTeamID;        // 자신편(1~15)

        public long i64ConditionAtb;

        public BattleHero() { }

        public void Init()
        {
            CharUnique = 0;
            UserID = 0;
            // Clears the 21-character name buffer in place instead of allocating a new array.
            for (int i = 0; i < 21; i++){	UserName[i] = (char)0;	}
            Kind = 0;
            BattleSlot = 0;
            MaxHP = 0;
            SkillCharge = false;
            x = 0;
            y = 0;
            z = 0;

            Level = 0;
            Rarity = 0;
            Grade = 0;
            isFighting = false;
            AddSpeed = 0.0f;
            i32DummyTeamID = 0;

            i64ConditionAtb = 0;
        }
    };

    public class clGS_CHAR_BATTLE_FINISH_DATA : Core.Memory.IPoolable
    {
        public long		i64HeroID;
        public int      BeforeLevel;		    // 배틀이 시작하기전 캐릭터 레벨
        public int      currentLevel;		    // 현재 캐릭터 레벨
        public long		AddExp;					// 획득한 경험치
        public long		currentExp;				// 캐릭터의 현재 경험치
        public long		CharUnique;
	    public int		i32FightPower;

        public void OnAcquire()
        {
            Init();
        }
        public void OnRelease()
        {
        }

        public void Init()
        {
            i64HeroID = 0;
            BeforeLevel = 0;
            currentLevel = 0;
            AddExp = 0;
            currentExp = 0;
            CharUnique = 0;
            i32FightPower = 0;
        }

        /// <summary>
        /// Starts a result record from a hero's current state with nothing gained yet: BeforeLevel
        /// and currentLevel both take the hero's level, and AddExp and CharUnique are 0. Example: a
        /// hero at level 12 with 3400 exp gives BeforeLevel 12, currentLevel 12, AddExp 0,
        /// currentExp 3400. The short level widens to int without loss. The hero must be non-null.
        /// </summary>
        public void Add(clHeroInfo _HeroInfo)
        {
            this.i64HeroID = _HeroInfo.i64HeroID;
            this.BeforeLevel = _HeroInfo.i16Level;
            this.currentLevel = _HeroInfo.i16Level;
            this.AddExp = 0;
            this.currentExp = _HeroInfo.Exp;
            this.CharUnique = 0;
            this.i32FightPower = _HeroInfo.GetFightPower();
        }
    };

    public class clSELLITEM_DATA : Core.Memory.IPoolable
    {
		public long		i64ItemID;
		public int		i32ItemUnique;
		public long		i64BeforeItemNum;
		public long		i64SellItemNum;
		public long		i64CurrentItemNum;
		public short	i16PosType;
		public short	i16ItemPos;

		/// <summary>
		/// The two log indexes use -1 as their reset value, both in these initializers and in InIt,
		/// while every other field resets to 0.
		/// </summary>
		public long		Logsellindex = -1;
		public long		Logitemuseindex = -1;

		/// <summary>
		/// Zeroes the item fields only; the log indexes get their -1 from the field initializers.
		/// </summary>
		public clSELLITEM_DATA()
		{
			i64ItemID           = 0;
			i32ItemUnique        = 0;
			i64BeforeItemNum   = 0;
			i64SellItemNum     = 0;
			i64CurrentItemNum  = 0;
			i16PosType		 = 0;
			i16ItemPos		 = 0;
		}
        public void OnAcquire()
        {
            InIt();
        }
        public void OnRelease()
        {
        }

        public void InIt()
        {
            Logsellindex = -1;
            Logitemuseindex = -1;

            i64ItemID = 0;
            i32ItemUnique = 0;
            i64BeforeItemNum = 0;
            i64SellItemNum = 0;
            i64CurrentItemNum = 0;
            i16PosType = 0;
            i16ItemPos = 0;
        }
    };

    public class CONTRIBUTIONPOINT_SUB_PACKET : Core.Memory.IPoolable
    {
        public long         UserID;
        public double       fContributionPoint;
        public int          Kind;
        public int          Level;
        public long         CharUnique;
        public long         NetWorkPing;
        public char[]       NAME = new char[21];
        
        public void OnAcquire()
        {
            UserID                  = 0;
            fContributionPoint      = 0;
            Kind                    = 0;
            Level                   = 0;
            CharUnique              = 0;
            for (int i = 0; i < 21; i++) { NAME[i] = '\0'; }
            NetWorkPing             = 0;
        }
        public void OnRelease()
        {
        }
        /// <summary>
        /// Copies field by field, and copies the name element by element into this object's own
        /// NAME array, so the records never share a name buffer. setData must be non-null, with a
        /// NAME of at least 21 characters.
        /// </summary>
        public void SetData(CONTRIBUTIONPOINT_SUB_PACKET setData)
        {
            UserID                  = setData.UserID              ;
            fContributionPoint      = setData.fContributionPoint  ;
            Kind                    = setData.Kind                ;
            Level                   = setData.Level               ;
            CharUnique              = setData.CharUnique          ;
            for (int i = 0; i < 21; i++) { NAME[i] = setData.NAME[i]; }
            NetWorkPing             = setData.NetWorkPing         ;
        }
    };

    // 클라이언트용 레이드 파티 멤버 정보.
    public class cl_RAIDPARTY_MEMBER_DATA : Core.Memory.IPoolable
    {
        public long                                     UserID;                 // 유저의 ID
        public char[]				                    name = new char[21];
        /// <summary>
        /// Seven hero slots kept in three parallel arrays. Every loop in this class handles index i
        /// of all three together, so the arrays must stay the same length.
        /// </summary>
        public clHeroInfo[]			                    HeroInfo = new clHeroInfo[7];
        public clCHAR_EQUIPITEM_DATA[]                  HeroEquipItem = new clCHAR_EQUIPITEM_DATA[7];    
        public clHeroConstellation[]                    HeroConstellation = new clHeroConstellation[7];

        /// <summary>
        /// Allocates the children only. Unlike cl_RAIDUSER_DATA, it does not run its reset
        /// afterwards; the children come out of their own constructors.
        /// </summary>
        public cl_RAIDPARTY_MEMBER_DATA() 
        {
            for (int i = 0; i < 7; i++)
            {
                HeroInfo[i] = new clHeroInfo();
                HeroEquipItem[i] = new clCHAR_EQUIPITEM_DATA();
                HeroConstellation[i] = new clHeroConstellation();
            }
        }

        /// <summary>
        /// Resets each slot through the child's own reset (Init for the hero, OnAcquire for
        /// equipment and constellation), then clears the user id and the name.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < 7; ++i)
            {
                HeroInfo[i].Init();
                HeroEquipItem[i].OnAcquire();
                HeroConstellation[i].OnAcquire();
            }

            this.UserID = 0;
            COMMON_Type.InItChar(ref this.name);
        }

        public void OnAcquire()
        {
            Initialize();
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies another member into this one by calling Set/Add on the existing child objects
        /// rather than taking the source's references. The source can therefore be reset or reused
        /// afterwards without changing this member.
        /// </summary>
        public void Add( cl_RAIDPARTY_MEMBER_DATA data)
        {
            for (int i = 0; i < 7; ++i)
            {
                HeroInfo[i].Set(data.HeroInfo[i]);
                HeroEquipItem[i].Set(data.HeroEquipItem[i]);
                HeroConstellation[i].Add(data.HeroConstellation[i]);
            }

            this.UserID = data.UserID;
            TKMarshal.CharChar(data.name, ref this.name);
        }

        // 레이드 유저의 정보를 멤버 정보로 한번에 변환.
        public void Add(cl_RAIDUSER_DATA data)
        {
            // Same per-slot copy as the other overload; both raid classes use the same seven-slot
            // layout. cl_RAIDUSER_DATA's constructor fills all its slots, so a source built by it
            // has no null children.
            for (int i = 0; i < 7; ++i )
            {
                HeroInfo[i].Set(data.HeroInfo[i]);
                HeroEquipItem[i].Set(data.HeroEquipItem[i]);
                HeroConstellation[i].Add(data.HeroConstellation[i]);
            }

            this.UserID = data.UserID;
            TKMarshal.CharChar(data.name, ref this.name);
        }
    }

    // 클라이언트용 레이드 유저 데이터.
    public class cl_RAIDUSER_DATA : Core.Memory.IPoolable
    {
        public long                                     UserID;                 // 유저의 ID
        public char[]				                    name = new char[21];
        public clHeroInfo[]			                    HeroInfo = new clHeroInfo[7];
        public clCHAR_EQUIPITEM_DATA[]                  HeroEquipItem = new clCHAR_EQUIPITEM_DATA[7];      
        public clHeroConstellation[]                    HeroConstellation = new clHeroConstellation[7];      

        /// <summary>
        /// Builds the children and then runs OnAcquire, so a new object starts in its reset state.
        /// </summary>
        public cl_RAIDUSER_DATA() 
        {
            for (int i = 0; i < 7; i++)
            {
                HeroInfo[i] = new clHeroInfo();
                HeroEquipItem[i] = new clCHAR_EQUIPITEM_DATA();
                HeroConstellation[i] = new clHeroConstellation();
            }
            OnAcquire();
        }
        public void OnAcquire()
        {
            // The counter is a byte. The seven-slot bound is well within its range, but a bound
            // above 255 would never be reached.
            for (byte i = 0; i < 7; ++i)
            {
                HeroInfo[i].Init();
                HeroEquipItem[i].OnAcquire();
                HeroConstellation[i].OnAcquire();
            }

            this.UserID = 0;
            for (int i = 0; i < 21; i++) { this.name[i] = (char)0; }
        }

        public void OnRelease()
        { 
        }
    }

    // PvP 대전 상대 유저 데이터.
    public class cl_PVPUSER_DATA : Core.Memory.IPoolable
    {
	    public char[]	name = new char[21]; 	// 유저의 이름
	    public int		HeroKind; 		                                    		// 영웅종류
	    public long		UserID; 			                                     	// 유저의 ID
	    public int		UserBattleAlly; 	                                    	// 자신편 (1~15)

        /// <summary>
        /// Unlike most records here, HeroKind, UserID and UserBattleAlly reset to -1 rather than 0,
        /// so an unset opponent reads as -1 in all three.
        /// </summary>
        public void OnAcquire()
        {
            HeroKind = -1;
            UserID = -1;
            UserBattleAlly = -1;
            for (int i = 0; i < 21; i++){	name[i] = (char)0;	}
        }
        public void OnRelease()
        {
        }
    }

    //guild rank info 
    public class GUILD_RANK_SCORES_DATA_INFO : Core.Memory.IPoolable
    {
        public long GuildID;
        public long Point;
        public char[]       GuildName = new char[21];
        public Int16 Grade;
        public Int16 PreviousGrade;				// 전 순서
        public Int16 Rank;
        public Int16 PreviousRank;
        public long previousPoint;
        public long i64ReSetTimeTick;
        public int i32Type;

        /// <summary>
        /// Runs OnAcquire so a new object starts from the reset values; GuildName is already
        /// allocated by its field initializer by the time the constructor body runs.
        /// </summary>
        public GUILD_RANK_SCORES_DATA_INFO()
        {
            OnAcquire();
        }

        public void OnAcquire()
        {
            GuildID = 0;
            Point = 0;
            Grade = 0;
            PreviousGrade = 0;
            Rank = 0;
            PreviousRank = 0;
            i32Type = 0;
            i64ReSetTimeTick = 0;
            previousPoint = 0;
            COMMON_Type.InItChar(ref GuildName);
        }
        public void OnRelease()
        {
        }

        public void Set(GUILD_RANK_SCORES_DATA_INFO _INFO)
        {
            this.GuildID = _INFO.GuildID;
            this.Point = _INFO.Point;
            this.Grade = _INFO.Grade;
            this.PreviousGrade = _INFO.PreviousGrade;
            this.Rank = _INFO.Rank;
            this.PreviousRank = _INFO.PreviousRank;
            this.i32Type = _INFO.i32Type;
            this.i64ReSetTimeTick = _INFO.i64ReSetTimeTick;
            this.previousPoint = _INFO.previousPoint;

            COMMON_Type.CharChar(_INFO.GuildName, ref GuildName);
        }
    }

    // 개인 순위 정보(info) 
    public class RANK_USER_BATTLEDATA_INFO : Core.Memory.IPoolable
    {
        public long UserID;
        public int Rank;
        public long LeaderHeroID;
        /// <summary>
        /// Owned scores object created with this record. OnAcquire and Set reset or copy into it in
        /// place rather than replacing it.
        /// </summary>
        public RANK_SCORES_DATA_INFO BATTLEDATA = new RANK_SCORES_DATA_INFO();
        public char[] name = new char[21];

        public RANK_USER_BATTLEDATA_INFO()
        {
            OnAcquire();
        }

        public void OnAcquire()
        {
            UserID = 0;
            Rank = 0;
            BATTLEDATA.OnAcquire();
            for (int i = 0; i < 21; i++) { this.name[i] = (char)0; }
            LeaderHeroID = 0;
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies the id, rank, leader hero and name, then delegates to RANK_SCORES_DATA_INFO.Set
        /// for the nested scores.
        /// </summary>
        public void Set(RANK_USER_BATTLEDATA_INFO _INFO)
        {
            this.UserID = _INFO.UserID;
            this.Rank = _INFO.Rank;
            this.LeaderHeroID = _INFO.LeaderHeroID;
            TKMarshal.CharChar(_INFO.name, ref this.name);
            BATTLEDATA.Set(_INFO.BATTLEDATA);
        }
    }

    // 순위 정보(info) 
    public class RANK_SCORES_DATA_INFO : Core.Memory.IPoolable
    {
        public int HeroLv;
        public int Kind;
        public long BattlePoint;
        public int Grade;
        public int PreviousGrade;				// 전 순서
        public int TotalBattleCnt;
        public int VictoryCnt;
        public int SuccessiveVictorCnt;
        public long i64ReSetTimeTick;
        public RANK_SCORES_DATA_INFO()
        {
            OnAcquire();
        }
        public void OnAcquire()
        {
            HeroLv = 0;
            Kind = 0;
            BattlePoint = 0;
            Grade = 0;
            PreviousGrade = 0;
            TotalBattleCnt = 0;
            VictoryCnt = 0;
            SuccessiveVictorCnt = 0;
            i64ReSetTimeTick = 0;
        }
        public void OnRelease()
        {
        }

        public void Set(RANK_SCORES_DATA_INFO _INFO)
        {
            BattlePoint = _INFO.BattlePoint;
            TotalBattleCnt = _INFO.TotalBattleCnt;
            PreviousGrade = _INFO.PreviousGrade;
            VictoryCnt = _INFO.VictoryCnt;
            SuccessiveVictorCnt = _INFO.SuccessiveVictorCnt;
            Grade = _INFO.Grade;
            i64ReSetTimeTick = _INFO.i64ReSetTimeTick;
            HeroLv = _INFO.HeroLv;
            Kind = _INFO.Kind;
        }
    }

    public class GUILD_BATTLE_USER_INFO : Core.Memory.IPoolable
    {
        public long UserID;
        public int i32GuildBattleType;
        public char[] name = new char[21];
        /// <summary>
        /// Owned AI hero block. OnAcquire and Set reach it through its own methods, so the instance
        /// is never replaced.
        /// </summary>
        public AI_HERO_DATA _AI_HERO_DATA = new AI_HERO_DATA();
        
        public void OnAcquire()
        {
            UserID = 0;
            i32GuildBattleType = 0;
            _AI_HERO_DATA.OnAcquire();
            COMMON_Type.InItChar(ref name);
        }
        public void OnRelease()
        {
        }

        public void Set(GUILD_BATTLE_USER_INFO _INFO)
        {
            this.UserID = _INFO.UserID;
            this.i32GuildBattleType = _INFO.i32GuildBattleType;
            
            // Copies the 21 name characters into this object's own array; the source name must
            // have at least 21 entries.
            for (int i = 0; i < 21; i++) { this.name[i] = _INFO.name[i]; }

            this._AI_HERO_DATA.Set(_INFO._AI_HERO_DATA);
        }
    }

    // 길드 2:ai 로그인 정보
    public class AI_HERO_DATA : Core.Memory.IPoolable
    {
        /// <summary>
        /// Seven hero slots in three parallel arrays, indexed together in every loop of this class.
        /// </summary>
        public clHeroInfo[]         _Hero = new clHeroInfo[7];
        public clCHAR_EQUIPITEM_DATA[] _HeroEquipItemData = new clCHAR_EQUIPITEM_DATA[7];
        public clHeroConstellation[]   _HeroConstellation = new clHeroConstellation[7];

        public AI_HERO_DATA()
        {
            for( int i=0; i<7; i++)
            {
                _Hero[i] = new clHeroInfo();
                _HeroEquipItemData[i] = new clCHAR_EQUIPITEM_DATA();
                _HeroConstellation[i] = new clHeroConstellation();
            }
        }

        /// <summary>
        /// Resets each hero through OnAcquire, which runs Init, and resets the equipment and
        /// constellation slots alongside it.
        /// </summary>
        public void OnAcquire()
        {
            for (int i = 0; i < 7; i++)
            {
                _Hero[i].OnAcquire();
                _HeroEquipItemData[i].OnAcquire();
                _HeroConstellation[i].OnAcquire();
            }
        }

        public void OnRelease()
        {
        }
        
        /// <summary>
        /// Copies slot by slot into the existing children. data must be non-null and have seven
        /// filled slots in each array.
        /// </summary>
        public void Set(AI_HERO_DATA data)
        {
            for (int i = 0; i < 7; i++)
            {
                _Hero[i].Set(data._Hero[i]);
                _HeroEquipItemData[i].Set(data._HeroEquipItemData[i]);
                _HeroConstellation[i].Add(data._HeroConstellation[i]);
            }
        }
    }

    /// <summary>
    /// 1over1 배틀 보상관련 정보
    /// </summary>
    public class ONEDAY_BATTLE_REWARD_INFO : Core.Memory.IPoolable
    {
        public int OneDayBattleType;	        // eONEDAY_BATTLE_TYPE_DEFAULT, eONEDAY_BATTLE_TYPE_COIN
	    public int VictorCnt;					// 승리 횟수
	    public int BattleCnt;					// 전투 횟수
	    public int PhaseIndex;					// 진행도 Index
	    public long RewardCheckATB;				// 진행도 획득 완료 Flag

        public void OnAcquire()
        {
            init();
        }

        public void OnRelease()
        {
        }
	    public void init()
	    {
		    this.VictorCnt = 0;
		    this.OneDayBattleType = 0; // eONEDAY_BATTLE_TYPE_DEFAULT, eONEDAY_BATTLE_TYPE_COIN
		    this.RewardCheckATB = 0;
		    this.BattleCnt = 0;
		    this.PhaseIndex = 0;
	    }

	    public void Set(ONEDAY_BATTLE_REWARD_INFO info)
	    {
		    this.VictorCnt = info.VictorCnt;
		    this.RewardCheckATB = info.RewardCheckATB;
		    this.OneDayBattleType = info.OneDayBattleType;
		    this.BattleCnt = info.BattleCnt;
		    this.PhaseIndex = info.PhaseIndex;
	    }
    }

    public class GUILD_BATTLE_DATA : Core.Memory.IPoolable
    {
        public int i32GuildBattleType;	// 정식전/ 연습전
        public int BattleNum;			// 몇 번째 대전인지. GUILD_BATTLE_OPEN_TIME 참조
        public long ReSetTime;			// 초기화 시간
        public int BattleCnt;
        public int VictorCnt;
        public long GuildID;
	    /// <summary>
	    /// Thirty match slots created in the constructor. GetEmptyMatchData treats a slot whose
	    /// MatchUserID is 0 or negative as free.
	    /// </summary>
	    public GUILD_BATTLE_MATCH_DATA[] GuildBattleMatchData = new GUILD_BATTLE_MATCH_DATA[30];

        public GUILD_BATTLE_DATA()
        {
            for (int i = 0; i < 30; i++)
            {
                GuildBattleMatchData[i] = new GUILD_BATTLE_MATCH_DATA();
            }
        }

        /// <summary>
        /// Resets the counters and every match slot in place; the slot objects themselves are kept.
        /// </summary>
        public void OnAcquire()
        {
            i32GuildBattleType = 0;
            BattleNum = 0;
            ReSetTime = 0;
            BattleCnt = 0;
            VictorCnt = 0;
            for (int i = 0; i < 30; i++)
            {
                GuildBattleMatchData[i].OnAcquire();
            }
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies the scalars, then each of the 30 match slots through its Add, so the slot objects
        /// are not shared with the source.
        /// </summary>
        public void Set(GUILD_BATTLE_DATA data)
        {
            this.i32GuildBattleType = data.i32GuildBattleType;
            this.BattleNum = data.BattleNum;
            this.ReSetTime = data.ReSetTime;
            this.BattleCnt = data.BattleCnt;
            this.VictorCnt = data.VictorCnt;
            this.GuildID = data.GuildID;
            for (int i = 0; i < 30; i++)
            {
                GuildBattleMatchData[i].Add(data.GuildBattleMatchData[i]);
            }
        }

        // 비어 있는 매치 데이터 리턴.
        public GUILD_BATTLE_MATCH_DATA GetEmptyMatchData()
        {
            // Scans from index 0 and returns the first slot with MatchUserID <= 0, so the lowest
            // free slot is handed out first; with ids [15, 0, 0, ...], slot 1 is returned. The
            // result is the stored slot itself, so filling it updates this record. Returns null
            // when all 30 hold a positive id.
            for (int i = 0; i < 30; i++)
            {
                if (GuildBattleMatchData[i].MatchUserID <= 0)
                    return GuildBattleMatchData[i];
            }
            return null;
        }
    }

    public class GUILD_BATTLE_MATCH_DATA : Core.Memory.IPoolable         // 상대 Match ID
    {
        public long MatchUserID;
	    public long MatchServerTime;        // 상대 서버 TickTime

        public byte byIsUse;

        public void OnAcquire()
        {
            MatchUserID = 0;
            MatchServerTime = 0;
            byIsUse = 0;
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies the opponent id, server time and use flag by value.
        /// </summary>
        public void Add(GUILD_BATTLE_MATCH_DATA _GUILD_BATTLE_DATA)
        {
            this.MatchUserID = _GUILD_BATTLE_DATA.MatchUserID;
            this.MatchServerTime = _GUILD_BATTLE_DATA.MatchServerTime;
            this.byIsUse = _GUILD_BATTLE_DATA.byIsUse;
        }
    };

    public class clRankBattleState : Core.Memory.IPoolable
    {
        public byte                   byIsBattleSTOP;               // 대결중으로 설정시간안에 못했을경우 해당 값이 1로 될 경우 차감
        public long                   RankBattleStartTime;          // 대결시작시간

        public void OnAcquire()
        {
            byIsBattleSTOP = 0;
            RankBattleStartTime = 0;
        }
        public void OnRelease()
        {
        }
    }

    // 라이벌전을 위한 서브 유저 데이터.
    public class SUB_BATTLEUSER_STATE : Core.Memory.IPoolable
    {
        public int          Kind;			    // 종류
        public byte         byState;            // eBATTLE_STATE_TYPE
        public long         UserID; 		    // 유저의 ID
        public long         DummyGroupNum;
        public long         CharUniq;           // 캐릭의 고유번호
            
	    public char[]       UserName= new char[21];

        public void OnAcquire()
        {
            Kind = 0;
            byState = 0;
            UserID = 0;
            DummyGroupNum = 0;
            CharUniq = 0;
            COMMON_Type.InItChar(ref UserName);
        }
        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// 랭킹전 보상관련 정보
    /// </summary>
    public class RANKREARD_CHECK_DATA : Core.Memory.IPoolable
    {
        public int RankType; 	    // 랭킹타입
        public int Check;		    // 보상 체크
    
        public void OnAcquire()
        {
            RankType = 0;
            Check = 0;
        }
        public void OnRelease()
        {
        }
    }

}
