/*
 * Plain data records, each holding a fixed set of values plus methods to reset them and to copy
 * them from another record. Many implement IPoolable and reset every field in OnAcquire, while
 * OnRelease does nothing, so a released instance keeps its last values until it is acquired again.
 * The others expose Init for the same reset. Copy methods named Add, Set, AddData, Update or
 * SetShortcutInfo overwrite this instance field by field and fill nested objects and arrays in
 * place, so outside references to them stay valid. Array lengths are hard-coded in every loop, so
 * resizing an array means changing all loops that walk it.
 */
using System;
using Core.Memory;

namespace Teldetec.COMMON
{
    /// <summary>
    /// OnAcquire delegates to Init, so a pooled instance and one reset by hand end in the same
    /// zeroed state.
    /// </summary>
    public class clBUYGOLD_DATA : IPoolable
    {
        public int i32Unique = 0;

        public clBUYGOLD_DATA()
        {
        }

        public void Init()
        {
            i32Unique = 0;
        }

        public void OnAcquire() { Init(); }

        public void OnRelease() { }
    }

    /// <summary>
    /// The reset method is spelled init in lower case, and OnAcquire routes through it the same way
    /// clBUYGOLD_DATA routes through Init.
    /// </summary>
    public class LOBBY_INFO : IPoolable
    {
        public long LobbyRoomUnique;
        public int UserNum;
        public long GuildUnique;

        public LOBBY_INFO()
        {
        }

        public void init()
        {
            LobbyRoomUnique = 0;
            UserNum = 0;
            GuildUnique = 0;
        }

        public void OnAcquire() { init(); }

        public void OnRelease() { }
    }

    /// <summary>
    /// This record is not pooled and has no copy method, so it is reset only by calling Init and
    /// filled by assigning its fields directly.
    /// </summary>
    public class CKILL_MONSTER_INFO
    {
        public int i32CharKind;
        public long i64KillCount;

        public void Init()
        {
            i32CharKind = 0;
            i64KillCount = 0;
        }
    }

    public class PACKET_CHSERVER_INFO : IPoolable
    {
        public int WID;
        public int CHID;
        /// <summary>
        /// The buffer is allocated once here and reused, and OnAcquire clears it in place instead
        /// of replacing it.
        /// </summary>
        public char[] name = new char[20];

        public void OnAcquire()
        {
            WID = 0;
            CHID = 0;
            // The bound of 20 must match the allocation above: a longer array would keep stale
            // characters past index 19, and a shorter one would throw IndexOutOfRangeException.
            for (int i = 0; i < 20; i++)
            {
                name[i] = '\0';
            }
        }

        public void OnRelease() { }
    }

    public class GUIDE_QUEST_INFO
    {
        public long			UserID;
        public	int			QuestNumber;
        public	bool		IsComplete;
        public long		    TermValue;

        public void Init()
        {
            UserID = 0;
            QuestNumber = 0;
            IsComplete = false;
            TermValue = 0;
        }

        /// <summary>
        /// Overwrites all four fields from info, and info must not be null. Passing this same
        /// instance leaves it unchanged.
        /// </summary>
        public void Update(GUIDE_QUEST_INFO info)
        {
            UserID		= info.UserID;
            QuestNumber = info.QuestNumber;
            IsComplete	= info.IsComplete;
            TermValue	= info.TermValue;  
        }
    }

    public class ITEM_MAKE_INFO
    {
        public long		ItemID;
        public	int			ItemUnique;

        public void Init()
        {
            ItemID			= 0;
            ItemUnique		= 0;
        }

        /// <summary>
        /// Copies both fields. Like GUIDE_QUEST_INFO.Update, it replaces values rather than merging
        /// them.
        /// </summary>
        public void Update(ITEM_MAKE_INFO info)
        {
            ItemID		= info.ItemID;
            ItemUnique	= info.ItemUnique;
        }        
    }

    /// <summary>
    /// Fields get their starting values at declaration and there is no reset method, so a reused
    /// instance must be cleared by hand. strPacket starts as an empty string, not null.
    /// </summary>
    public class RECEIVE_PACKET_INFO
    {
        public int 	    i32Count = 0;
        public int	    i32Size = 0;
        public string	strPacket = string.Empty;
    }


    /// <summary>
    /// The constructor fills all nine equipment slots, so EquipItem never holds a null entry. Add
    /// relies on this when it calls AddItem on every slot.
    /// </summary>
    public class CREATE_PLAYER_INFO : IPoolable
    {
        public byte Slot;
        public long Unique;
        public int Kind;
        public short Spawn;

        public int Episode;
        public int Result;

        public long uid;

        public double MaxHP;
        public float x;
        public float y;
        public float z;

        public bool SkillCharge;
        public int Level;
        public int DummyTeamID;

        public int Grade;
        public byte Rarity;

        public byte byEnemyKind;

        public bool IsFighting;

        public bool IsShowCostumeCap;
        public bool IsShowCostumeDress;

        /// <summary>
        /// Both lengths, 9 and 21, are repeated in the loops of the constructor, OnAcquire and Add,
        /// so they must change together.
        /// </summary>
        public ITEM[] EquipItem = new ITEM[9];
        public char[] UserName = new char[21];

        public float AddSpeed;

        //우호적, 적대적 타입 추가
        public byte AllyType;

        //속석 추가
        public byte byElementType;

        // 수호성좌
        public clHeroConstellation HeroConstellation = new clHeroConstellation();

        public CREATE_PLAYER_INFO()
        {
            for (int i = 0; i < 9; i++)
            {
                EquipItem[i] = new ITEM();
            }
        }

        /// <summary>
        /// Resets every scalar to zero or false and clears the nested objects. Each field added to
        /// this class needs a matching line here, or a pooled instance carries it over from its
        /// previous use.
        /// </summary>
        public void OnAcquire()
        {
            Slot = 0; 
            Unique = 0; 
            Kind = 0; 
            Spawn = 0; 
            Episode = 0; 
            Result = 0; 
            uid = 0; 
            MaxHP = 0; 
            x = 0.0f; 
            y = 0.0f; 
            z = 0.0f; 
            SkillCharge = false; 
            Level = 0; 
            DummyTeamID = 0;
            Grade = 0;
            Rarity = 0;
            byEnemyKind = 0;
            IsFighting = false;
            IsShowCostumeCap = false;
            IsShowCostumeDress = false;

            // Each slot gets a fresh ITEM rather than a reset of the old one, so a reference to a
            // slot taken before this call no longer points into this object.
            for (int i = 0; i < 9; i++)
            {
                EquipItem[i] = new ITEM();
            }

            AddSpeed = 0.0f;

            COMMON_Type.InItChar(ref UserName);
            AllyType = 0;
            byElementType = 0;
            // The constellation object itself is kept, and only its contents are reset through its
            // own OnAcquire.
            HeroConstellation.OnAcquire();
        }

        public void OnRelease() { }

        /// <summary>
        /// Despite the name, nothing is accumulated: every field is overwritten from the source.
        /// EquipItem slots, UserName and HeroConstellation are filled in place, so this object
        /// keeps its own instances.
        /// </summary>
        public void Add(CREATE_PLAYER_INFO _CREATE_PLAYER_INFO)
        {

            this.Slot = _CREATE_PLAYER_INFO.Slot; 
            this.Unique = _CREATE_PLAYER_INFO.Unique; 
            this.Kind = _CREATE_PLAYER_INFO.Kind; 
            this.Spawn = _CREATE_PLAYER_INFO.Spawn; 
            this.Episode = _CREATE_PLAYER_INFO.Episode; 
            this.Result = _CREATE_PLAYER_INFO.Result; 
            this.uid = _CREATE_PLAYER_INFO.uid; 
            this.MaxHP = _CREATE_PLAYER_INFO.MaxHP; 
            this.x = _CREATE_PLAYER_INFO.x; 
            this.y = _CREATE_PLAYER_INFO.y; 
            this.z = _CREATE_PLAYER_INFO.z; 
            this.SkillCharge = _CREATE_PLAYER_INFO.SkillCharge; 
            this.Level = _CREATE_PLAYER_INFO.Level; 
            this.DummyTeamID = _CREATE_PLAYER_INFO.DummyTeamID;
            this.Grade = _CREATE_PLAYER_INFO.Grade;
            this.Rarity = _CREATE_PLAYER_INFO.Rarity;
            this.byEnemyKind = _CREATE_PLAYER_INFO.byEnemyKind;
            this.IsFighting = _CREATE_PLAYER_INFO.IsFighting;
            this.IsShowCostumeCap = _CREATE_PLAYER_INFO.IsShowCostumeCap;
            this.IsShowCostumeDress = _CREATE_PLAYER_INFO.IsShowCostumeDress;

            // The source must also have nine non-null slots. An instance built with the
            // constructor above always does.
            for (int i = 0; i < 9; i++)
            {
                EquipItem[i].AddItem(_CREATE_PLAYER_INFO.EquipItem[i]);
            }

            this.AddSpeed = _CREATE_PLAYER_INFO.AddSpeed;

            TKString.CharChar(_CREATE_PLAYER_INFO.UserName, ref this.UserName);
            
            this.AllyType = _CREATE_PLAYER_INFO.AllyType;
            this.byElementType = _CREATE_PLAYER_INFO.byElementType;
            this.HeroConstellation.Add(_CREATE_PLAYER_INFO.HeroConstellation);
        }
    }

    public class SCENARIO_RANK_REWARD_INFO : IPoolable
    {
        public short i16RankGroupIndex;
        public int i32RankPoint;
        public byte byReward;
        public int i32CurRankPoint;

        public void OnAcquire() 
        {
            i16RankGroupIndex = 0;
            i32RankPoint = 0;
            byReward = 0; 
            i32CurRankPoint = 0;
        }

        public void OnRelease() { }

        /// <summary>
        /// Overwrites all four fields. i32RankPoint and i32CurRankPoint are copied separately, so
        /// one cannot be derived from the other here.
        /// </summary>
        public void Add(SCENARIO_RANK_REWARD_INFO _SCENARIO_RANK_REWARD_INFO)
        {
            this.i16RankGroupIndex = _SCENARIO_RANK_REWARD_INFO.i16RankGroupIndex;
            this.i32RankPoint = _SCENARIO_RANK_REWARD_INFO.i32RankPoint;
            this.byReward = _SCENARIO_RANK_REWARD_INFO.byReward;
            this.i32CurRankPoint = _SCENARIO_RANK_REWARD_INFO.i32CurRankPoint;

        }
    }

    public class MAZE_BATTLE_DATA : IPoolable
    {
        public int   i32FloorID;
        public byte  byReward;   //Maze 보상 코드

        public void OnAcquire()
        {
            this.i32FloorID     = 0;
            this.byReward       = 0;
        }
        public void OnRelease() { }

        /// <summary>
        /// Copies both fields, matching the two that OnAcquire resets.
        /// </summary>
        public void Add(MAZE_BATTLE_DATA _MAZE_BATTLE_DATA)
        {
            this.i32FloorID     = _MAZE_BATTLE_DATA.i32FloorID;
            this.byReward       = _MAZE_BATTLE_DATA.byReward;
        }
    }

    public class ACTIONPOWER : IPoolable
    {
        public byte  byActionPowerType;
        public int i32ActionPower;
        public long  i64UpdateTime;

        public void OnAcquire()
        {
            this.byActionPowerType      = 0;
            this.i32ActionPower         = 0;
            this.i64UpdateTime          = 0;

        }
        public void OnRelease() { }

        /// <summary>
        /// Copies the type, amount and update time together, so the copied time always belongs to
        /// the copied amount.
        /// </summary>
        public void Add(ACTIONPOWER _ACTIONPOWER)
        {
            this.byActionPowerType          = _ACTIONPOWER.byActionPowerType;
            this.i32ActionPower             = _ACTIONPOWER.i32ActionPower;
            this.i64UpdateTime              = _ACTIONPOWER.i64UpdateTime;
        }
    }

    public class BATTLE_REPEAT_REWARD_INFO : IPoolable
    {
        public short i16RepeatGroupIndex;
        public short i16RepeatCount;
        public byte byRepeatStep;

        public void OnAcquire()
        {
            i16RepeatGroupIndex = 0;
            i16RepeatCount = 0;
            byRepeatStep = 0;

        }

        public void OnRelease() { }

        /// <summary>
        /// Overwrites the group index, count and step from the source.
        /// </summary>
        public void Add(BATTLE_REPEAT_REWARD_INFO _BATTLE_REPEAT_REWARD_INFO)
        {
            this.i16RepeatGroupIndex = _BATTLE_REPEAT_REWARD_INFO.i16RepeatGroupIndex;
            this.i16RepeatCount = _BATTLE_REPEAT_REWARD_INFO.i16RepeatCount;
            this.byRepeatStep = _BATTLE_REPEAT_REWARD_INFO.byRepeatStep;
        }

    }

    public class ITEM_RECOMMEND_DATA : IPoolable
    {
        public long            i64ItemID;
        public short           i16PosType;
        public short           i16ItemPos;
        public int             i32ItemUnique;
        public long            i64HeroID;
        public byte            byItemGrade;

        /// <summary>
        /// Fills this record from an ITEM, not from another ITEM_RECOMMEND_DATA. i64HeroID is
        /// cleared to 0 instead of copied, so a hero id must be set after Add if it is needed.
        /// </summary>
        public void Add(ITEM _Item)
        {
            this.i64ItemID              = _Item.i64ItemID;
            this.i16PosType             = _Item.i16PosType;
            this.i16ItemPos             = _Item.i16ItemPos;
            this.i32ItemUnique          = _Item.i32ItemUnique;
            this.i64HeroID              = 0;
            this.byItemGrade            = _Item.byItemGrade;

        }

        public void OnAcquire()
        {
            this.i64ItemID              = 0;
            this.i16PosType             = 0;
            this.i16ItemPos             = 0;
            this.i32ItemUnique          = 0;
            this.i64HeroID              = 0;
            this.byItemGrade            = 0;
        }
        public void OnRelease() { }
    }

    /// <summary>
    /// Not pooled. Init zeroes the three fields, and the two Set overloads write the same three
    /// fields, one from another record and one from raw values.
    /// </summary>
    public class CAMP_HERO_DATA
    {
        public byte                 bySlotIndex;
        public long                 i64HeroID;
        public long                 i64StartTimeSec;

        public void Init()
        {
            bySlotIndex = 0;
            i64HeroID = 0;
            i64StartTimeSec = 0;
        }

        public void Set(CAMP_HERO_DATA _CampHeroData)
        {
            this.bySlotIndex        = _CampHeroData.bySlotIndex;
            this.i64HeroID          = _CampHeroData.i64HeroID;
            this.i64StartTimeSec    = _CampHeroData.i64StartTimeSec;
        }

        public void Set(byte _bySlotIndex, long _i64HeroID, long _i64StartTimeSec)
        {
            bySlotIndex = _bySlotIndex;
            i64HeroID = _i64HeroID;
            i64StartTimeSec = _i64StartTimeSec;
        }
    }

    /// <summary>
    /// Holds a floor id and a start time and can only be reset through Init. There is no copy
    /// method.
    /// </summary>
    public class MAZE_BATTLE_INFO
    {
        public int         i32FloorID;
        public long        i64StartTimeSec;

        public void Init()
        {
            this.i32FloorID         = 0;
            this.i64StartTimeSec    = 0;
        }
    }

    public class clROULETTE_DATA : IPoolable
    {
        public short            i16DayCount;
        public long             i64LastTime;

        public void OnAcquire()
        {
             i16DayCount    = 0;
             i64LastTime    = 0;
        }
        public void OnRelease() { }

        /// <summary>
        /// Overwrites both fields, matching the two that OnAcquire resets.
        /// </summary>
        public void Add(clROULETTE_DATA _clRouletteData)
        {
             this.i16DayCount   = _clRouletteData.i16DayCount;
             this.i64LastTime   = _clRouletteData.i64LastTime;
        }
    }

    public class SHORTCUT_INFO
    {
        public long            i64HeroID;
        public byte            bySmithyPosition;
        public eUI_FORM        eUIForm;
        public ITEM            _Item;
        public Define.eBuildingType eEnterBuildingType;
        public ITEM_INFO        _ItemInfo;

        /// <summary>
        /// _Item and _ItemInfo are created here and never replaced afterwards, so Init and both
        /// SetShortcutInfo overloads can work on them without null checks. i64HeroID and
        /// bySmithyPosition start at their default of zero.
        /// </summary>
        public SHORTCUT_INFO()
        {
            this.eUIForm                = eUI_FORM.MAX;
            this._Item                  = new ITEM();
            this.eEnterBuildingType     = Define.eBuildingType.none;
            this._ItemInfo              = new ITEM_INFO();
        }
        /// <summary>
        /// eUIForm goes back to eUI_FORM.MAX and the building type to none, not to zero. Code that
        /// tests for a cleared shortcut must compare against these values.
        /// </summary>
        public void Init()
        {
            this.eUIForm                = eUI_FORM.MAX;
            this._Item.Init();
            this.i64HeroID              = 0;
            this.eEnterBuildingType     = Define.eBuildingType.none;
            this._ItemInfo.Init();
            this.bySmithyPosition = 0;
        }

        /// <summary>
        /// smithyPosition defaults to 0, so a caller that leaves it out also resets any earlier
        /// position.
        /// </summary>
        public void SetShortcutInfo(ITEM clItem, ITEM_INFO clItemInfo, long heroID, eUI_FORM eUIFORM, Define.eBuildingType buildingType, byte smithyPosition = 0)
        {
            this._Item.AddItem(clItem);
            this._ItemInfo.SetItemInfo(ref clItemInfo);
            this.eUIForm                = eUIFORM;
            this.i64HeroID              = heroID;
            this.bySmithyPosition = smithyPosition;
            this.eEnterBuildingType     = buildingType;
        }

        /// <summary>
        /// The parameter is passed by ref but only read. Item data is copied into this object's own
        /// _Item and _ItemInfo rather than sharing the source's instances.
        /// </summary>
        public void SetShortcutInfo(ref SHORTCUT_INFO shortCutInfo)
        {
            this.eUIForm                = shortCutInfo.eUIForm;
            this._Item.AddItem(shortCutInfo._Item);
            this._ItemInfo.SetItemInfo(ref shortCutInfo._ItemInfo);
            this.i64HeroID              = shortCutInfo.i64HeroID;
            this.eEnterBuildingType = shortCutInfo.eEnterBuildingType;
            this.bySmithyPosition = shortCutInfo.bySmithyPosition;
        }
    }

    public class ACHIEVEMENT_QUEST_INFO : IPoolable
    {
        public long           ACHIEVEMENT_ID;
        public byte           ACHIEVEMENT_Type;
        public short           ACHIEVEMENT_Index;
        public short           ACHIEVEMENT_IndexInGroup;
        public long          ACHIEVEMENT_Count;
        public byte          ACHIEVEMENT_State;
        /// <summary>
        /// LogIndex starts at -1, both here and in OnAcquire, while every other field resets to 0.
        /// </summary>
        public long         LogIndex = -1;

        public void OnAcquire()
        {
            this.ACHIEVEMENT_ID = 0;
            this.ACHIEVEMENT_Type = 0;
            this.ACHIEVEMENT_Index = 0;
            this.ACHIEVEMENT_IndexInGroup = 0;
            this.ACHIEVEMENT_Count = 0;
            this.ACHIEVEMENT_State = 0;
            this.LogIndex = -1;
        }

        public void OnRelease() { }

        /// <summary>
        /// Copies all seven fields, including LogIndex, so a source that was never assigned passes
        /// on its -1.
        /// </summary>
        public void Set(ACHIEVEMENT_QUEST_INFO data)
        {
            this.ACHIEVEMENT_ID = data.ACHIEVEMENT_ID;
            this.ACHIEVEMENT_Type = data.ACHIEVEMENT_Type;
            this.ACHIEVEMENT_Index = data.ACHIEVEMENT_Index;
            this.ACHIEVEMENT_IndexInGroup = data.ACHIEVEMENT_IndexInGroup;
            this.ACHIEVEMENT_Count = data.ACHIEVEMENT_Count;
            this.ACHIEVEMENT_State = data.ACHIEVEMENT_State;
            this.LogIndex = data.LogIndex;
        }

    }

    public class Achievement_Event_Info : IPoolable
    {
        public byte AchievementType;
        public short AchievementIndex;
        public long StartTime;
        public bool IsFinishReward;


        public void OnAcquire() 
        {
            this.Init();
        }
        public void OnRelease() { }

        /// <summary>
        /// AchievementType resets to 104, not 0. A new instance that has been neither acquired nor
        /// passed through Init still holds 0, because the field has no initializer.
        /// </summary>
        public void Init()
        {
            this.AchievementType = 104;
            this.AchievementIndex = 0;
            this.StartTime = 0;
            this.IsFinishReward = false;
        }

        public void Set(Achievement_Event_Info info)
        {
            this.AchievementType = info.AchievementType;
            this.AchievementIndex = info.AchievementIndex;
            this.StartTime = info.StartTime;
            this.IsFinishReward = info.IsFinishReward;
        }
    }

    //친구포인트 정보
    public class FRIEND_USERINFO
    {
        public short FriendShipPoint;
        public byte DeleteFrindCount;
        public long UpdateTime;

        public void Init()
        {
            FriendShipPoint = 0;
            DeleteFrindCount = 0;
            UpdateTime = 0;
        }
        /// <summary>
        /// Overwrites all three fields from info rather than adding the point values together.
        /// </summary>
        public void Add(FRIEND_USERINFO info)
        {
            FriendShipPoint = info.FriendShipPoint;
            DeleteFrindCount = info.DeleteFrindCount;
            UpdateTime = info.UpdateTime;
        }
    }

    public class FRIEND_POINT_WORK_INFO : IPoolable
    {
        public long FriendID;
        public long FriendUserID;
        public char[] FriendUserName = new char[21];
        public int Result;

        public void OnAcquire()
        {
            this.FriendID = 0; 
            this.FriendUserID = 0;
            this.Result = 0;

            // The bound of 21 must match the FriendUserName allocation, for the same reason as the
            // 20-character buffer in PACKET_CHSERVER_INFO.
            for (int i = 0; i < 21; i++)
            {
                FriendUserName[i] = '\0';
            }
        }

        public void OnRelease() { }

        /// <summary>
        /// The name is copied into this object's own buffer through TKString.CharChar, while the
        /// other fields are assigned directly.
        /// </summary>
        public void Add(FRIEND_POINT_WORK_INFO info)
        {
            this.FriendID = info.FriendID;
            this.FriendUserID = info.FriendUserID;
            TKString.CharChar(info.FriendUserName, ref this.FriendUserName);
            this.Result = info.Result;
        }
    }

    /// <summary>
    /// Pairs a constant type code with its float value. Init zeroes both, and BATTLE_CONSTANT_DATA
    /// below has the same shape.
    /// </summary>
    public class COMMON_CONSTANT_DATA
    {
        public Int16    i16CommonConstantType;
        public float    fValue;

        public void Init()
        {
            i16CommonConstantType = 0;
            fValue = 0.0f;
        }
    }

    public class BATTLE_CONSTANT_DATA
    {
        public Int16    i16BattleConstantType;
        public float    fValue;

        public void Init()
        {
            i16BattleConstantType = 0;
            fValue = 0.0f;
        }
    }
    public class STORE_DATA
    {
        public Int16 i16StoreIndex;
        public eStore_Schedule_Type eScheduleType;
        public byte byCount;
        public long i64PurchaseTimeTicks;

        /// <summary>
        /// eScheduleType resets to eStore_Schedule_Type.NONE, and the other three fields reset to
        /// zero.
        /// </summary>
        public void Init()
        {
            i16StoreIndex = 0;
            eScheduleType = eStore_Schedule_Type.NONE;
            byCount = 0;
            i64PurchaseTimeTicks = 0;
        }

        public void AddData(STORE_DATA _StoreData)
        {
            this.i16StoreIndex = _StoreData.i16StoreIndex;
            this.eScheduleType = _StoreData.eScheduleType;
            this.byCount = _StoreData.byCount;
            this.i64PurchaseTimeTicks = _StoreData.i64PurchaseTimeTicks;
        }
    }
    public class CHAT_BLOCK_DATA
    {
        public byte byStep;
        public long i64BlockTime;

        public void Init()
        {
            this.byStep = 0;
            this.i64BlockTime = 0;
        }

        /// <summary>
        /// Overwrites the step and block time together.
        /// </summary>
        public void AddData(CHAT_BLOCK_DATA _ChatBlockData)
        {
            this.byStep = _ChatBlockData.byStep;
            this.i64BlockTime = _ChatBlockData.i64BlockTime;
        }
    }

    /// <summary>
    /// A stat block with HP held as double and the rest as int or float. Init zeroes every field,
    /// and there is no copy method.
    /// </summary>
    public class HERO_DETAIL_DATA
    {
        public int i32CharKind;
        public byte byHero_grade;
        public double HP;
        public int INC_HP;
        public int ATTACK;
        public int INC_ATTACK;
        public int PHY_DEFENSE;
        public int INC_PHY_DEFENSE;
        public int MAG_DEFENSE;
        public int INC_MAG_DEFENSE;
        public float fmove_speed;
        public float P_Critical;
        public float M_Critical;
        public float P_HitRate;
        public float P_EvadeRate;
        public float fattack_speed;
        public float AI_SkillEvade;

        public void Init()
        {
            i32CharKind = 0;
            byHero_grade = 0;
            HP = 0;
            INC_HP = 0;
            ATTACK = 0;
            INC_ATTACK = 0;
            PHY_DEFENSE = 0;
            INC_PHY_DEFENSE = 0;
            MAG_DEFENSE = 0;
            INC_MAG_DEFENSE = 0;
            fmove_speed = 0.0f;
            P_Critical = 0.0f;
            M_Critical = 0.0f;
            P_HitRate = 0.0f;
            P_EvadeRate = 0.0f;
            fattack_speed = 0.0f;
            AI_SkillEvade = 0.0f;
        }
    }

    public class ATTENDANCE_DATA
    {
        public byte   byType;
        public byte   byDay;
        public long   i64AttendaceTime;
        public short  i16AttendanceIndex;

        public void Init()
        {
            this.byType                 = 0;
            this.byDay                  = 0;
            this.i64AttendaceTime       = 0;
            this.i16AttendanceIndex     = 0;
        }

        /// <summary>
        /// Copies all four fields in the same order that Init resets them.
        /// </summary>
        public void AddData(ATTENDANCE_DATA _AttendanceData)
        {
            this.byType                 = _AttendanceData.byType;
            this.byDay                  = _AttendanceData.byDay;
            this.i64AttendaceTime       = _AttendanceData.i64AttendaceTime;
            this.i16AttendanceIndex     = _AttendanceData.i16AttendanceIndex;
        }
    }

    public class EVENT_DETAIL_DATA : IPoolable
    {
        public short i16Event_Detail_Index;
        public short i16EventType;
        /// <summary>
        /// Ten parameter slots are allocated once. OnAcquire and Set both walk exactly 10 of them.
        /// </summary>
        public long[] i64Param = new long[10];

        public void OnAcquire()
        {
            i16Event_Detail_Index = 0;
            i16EventType = 0;

            for (int i = 0; i < 10; i++)
            {
                i64Param[i] = 0;
            }
        }

        public void Set(EVENT_DETAIL_DATA _EventDetailData)
        {
            this.i16Event_Detail_Index = _EventDetailData.i16Event_Detail_Index;
            this.i16EventType = _EventDetailData.i16EventType;
            
            // Copies element by element into this object's own array, so the two records never
            // share i64Param.
            for(int i=0;i< 10;i++)
            {
                this.i64Param[i] = _EventDetailData.i64Param[i];
            }
        }

        /// <summary>
        /// Returns -1 for a key outside 0 to 9 instead of throwing. For example, key 3 returns
        /// i64Param[3], while key 10 or key -1 both return -1.
        /// </summary>
        public long Geti64ParamByIndex(long key)
        {
            if (key < 0 || key >= i64Param.Length)
                return -1;

            return i64Param[key];
        }


        public void OnRelease() { }
    }

    public class EXPEDITION_HERO_GRADE_DATA : IPoolable
    {
        /// <summary>
        /// Six hero kinds share the single i16HeroSpecific value below. EXPEDITION_DATA holds five
        /// of these groups.
        /// </summary>
        public int[] i32HeroKind = new int[6];
        public Int16 i16HeroSpecific;

        public void OnAcquire()
        {
            for(int i=0;i<6;i++)
            {
                this.i32HeroKind[i] = 0;
            }

            this.i16HeroSpecific = 0;
        }

        public void Set(EXPEDITION_HERO_GRADE_DATA _ExpeditionHeroGradeData)
        {
            for (int i = 0; i < 6; i++)
            {
                this.i32HeroKind[i] = _ExpeditionHeroGradeData.i32HeroKind[i];
            }

            this.i16HeroSpecific = _ExpeditionHeroGradeData.i16HeroSpecific;
        }


        public void OnRelease() { }
    }

    public class EXPEDITION_DATA : IPoolable
    {
        public Int16                    i16ExpditionIndex;
        public Int32                    i32TextKey_Title;
        public Int32                    i32TextKey_Dec;
        public char[]                   strHeroImage = new char[20];
        public byte                     byGroup;
        public long                     i64NecessaryTime;
        public EXPEDITION_HERO_GRADE_DATA[] _ExpeditionHeroGradeData = new EXPEDITION_HERO_GRADE_DATA[5];
        public byte                     byRecommandGrade;
        public Int16                    i16RecommandLevel;
        public Int32[]                  i32RewardItemUnique = new Int32[2];
        public long[]                   i64RewardItemNum = new long[2];
        public Int32                    i32DefaultRewardItemUnique;
        public long                     i64DefaultRewardItemNum;
        public char[]                   strStartEvent = new char[20];
        public char[]                   strEndEvent = new char[20];

        /// <summary>
        /// The five group objects are created here so that OnAcquire and Set can call into them
        /// without null checks.
        /// </summary>
        public EXPEDITION_DATA()
        {
            for (int i=0;i< 5;i++)
            {
                this._ExpeditionHeroGradeData[i] = new EXPEDITION_HERO_GRADE_DATA();
            }
        }

        public void OnAcquire()
        {
            this.i16ExpditionIndex = 0;
            this.i32TextKey_Title = 0;
            this.i32TextKey_Dec = 0;
            COMMON_Type.InItChar(ref this.strHeroImage); 
            this.byGroup = 0;
            this.i64NecessaryTime = 0;

            for (int i = 0; i < 5; i++)
            {
                this._ExpeditionHeroGradeData[i].OnAcquire();
            }

            this.byRecommandGrade = 0;
            this.i16RecommandLevel = 0;

            this.i32DefaultRewardItemUnique = 0;
            this.i64DefaultRewardItemNum = 0;

            // One loop resets both reward arrays, because both have length 2.
            for (int i = 0; i < 2; i++)
            {
                this.i32RewardItemUnique[i] = 0;
                this.i64RewardItemNum[i] = 0;
            }

            COMMON_Type.InItChar(ref this.strStartEvent);
            COMMON_Type.InItChar(ref this.strEndEvent); 
        }

        /// <summary>
        /// Deep copy: each of the five groups is filled through its own Set, and the arrays are
        /// copied element by element, so no array or group object is shared with the source.
        /// </summary>
        public void Set(EXPEDITION_DATA _ExpeditionData)
        {
            this.i16ExpditionIndex = _ExpeditionData.i16ExpditionIndex;
            this.i32TextKey_Title = _ExpeditionData.i32TextKey_Title;
            this.i32TextKey_Dec = _ExpeditionData.i32TextKey_Dec;
            TKString.CharChar(_ExpeditionData.strHeroImage, ref this.strHeroImage);
            this.byGroup = _ExpeditionData.byGroup;
            this.i64NecessaryTime = _ExpeditionData.i64NecessaryTime;

            for (int i = 0; i < 5; i++)
            {
                this._ExpeditionHeroGradeData[i].Set(_ExpeditionData._ExpeditionHeroGradeData[i]);
            }

            this.byRecommandGrade = _ExpeditionData.byRecommandGrade;
            this.i16RecommandLevel = _ExpeditionData.i16RecommandLevel;

            this.i32DefaultRewardItemUnique = _ExpeditionData.i32DefaultRewardItemUnique;
            this.i64DefaultRewardItemNum = _ExpeditionData.i64DefaultRewardItemNum;

            for (int i = 0; i < 2; i++)
            {
                this.i32RewardItemUnique[i] = _ExpeditionData.i32RewardItemUnique[i];
                this.i64RewardItemNum[i] = _ExpeditionData.i64RewardItemNum[i];
            }

            TKString.CharChar(_ExpeditionData.strStartEvent, ref this.strStartEvent);
            TKString.CharChar(_ExpeditionData.strEndEvent, ref this.strEndEvent);
       }

        /// <summary>
        /// Scans the five groups in order, six kinds each, and returns the i16HeroSpecific of the
        /// first group that contains kind, or 0 if no group does. For example, if kind 7 sits in
        /// group 2, slot 4, it returns group 2's value. Empty slots hold 0, so asking for kind 0
        /// matches the first group with an empty slot.
        /// </summary>
        public Int16 GetDefualtProbabillityByKind(Int32 kind)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (_ExpeditionHeroGradeData[i].i32HeroKind[j] == kind)
                        return _ExpeditionHeroGradeData[i].i16HeroSpecific;
                }
            }

            return 0;
        }
        public void OnRelease() { }
    }

    public class EXPEDITION_INFO : IPoolable
    {
        public long                             i64InitTime;
        public Int16                            i16ExpeditionIndex;
        public long                             i64ExpeditionTime;

        /// <summary>
        /// i16Index and byComplete are parallel arrays: byComplete[i] records completion for the
        /// expedition in i16Index[i].
        /// </summary>
        public Int16[]  i16Index = new Int16[4];
        public byte[]   byComplete = new byte[4];
        public long[]   i64ExpeditionHeroID = new long[5];

        public void OnAcquire()
        {
            for(int i=0;i< 4;i++)
            {
                this.i16Index[i] = 0;
                this.byComplete[i] = 0;
            }

            this.i64InitTime = 0;
            this.i16ExpeditionIndex = 0;

            for (int i = 0; i < 5; i++)
            {
                this.i64ExpeditionHeroID[i] = 0;
            }

            this.i64ExpeditionTime = 0;
        }

        public void Set(EXPEDITION_INFO _ExpeditionInfo)
        {
            for (int i = 0; i < 4; i++)
            {
                this.i16Index[i] = _ExpeditionInfo.i16Index[i];
                this.byComplete[i] = _ExpeditionInfo.byComplete[i];
            }

            this.i64InitTime = _ExpeditionInfo.i64InitTime;
            this.i16ExpeditionIndex = _ExpeditionInfo.i16ExpeditionIndex;

            for (int i = 0; i < 5; i++)
            {
                this.i64ExpeditionHeroID[i] = _ExpeditionInfo.i64ExpeditionHeroID[i];
            }

            this.i64ExpeditionTime = _ExpeditionInfo.i64ExpeditionTime;
        }

        /// <summary>
        /// Returns true when i16ExpeditionIndex equals any of the four recorded indexes. Right
        /// after OnAcquire everything is 0, so it returns true until the fields are set.
        /// </summary>
        public bool IsExpeditionStartedToday()
        {
            for (int i = 0; i < 4; i++)
            {
                if (this.i16ExpeditionIndex == this.i16Index[i])
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first slot whose index matches decides the result: true if its byComplete value
        /// is above zero, false otherwise. Later duplicates are ignored, and an index that is not
        /// found gives false.
        /// </summary>
        public bool IsCompleteExpeditionByIndex(Int16 i16ExpeditionInx)
        {
            for (int i = 0; i < 4; i++)
            {
                if(i16ExpeditionInx == this.i16Index[i] )
                {
                    if (this.byComplete[i] > 0)
                        return true;
                    else
                        return false;
                }
            }

            return false;
        }

        public void OnRelease() { }

        /// <summary>
        /// Counts the slots with a nonzero completion byte, so the result is always between 0 and
        /// 4, whatever the indexes hold.
        /// </summary>
        public int GetCompleteExpeditionCount()
        {
            int CompleteCnt = 0; 

            for (int i = 0; i < 4; i++)
            {
                if (this.byComplete[i] > 0)
                    CompleteCnt++;
            }

            return CompleteCnt;
        }
    }

    public class ACHIEVEMENT_COMPLETE_INFO : IPoolable
    {
        public byte AchievementType;
        public int Index;
        public long UpdateValue;

        public void OnAcquire() 
        {
            AchievementType = 0;
            Index = 0;
            UpdateValue = 0;
        }
        public void OnRelease() { }

        /// <summary>
        /// Copies only Index and UpdateValue, so AchievementType keeps the value this instance
        /// already had.
        /// </summary>
        public void Add(ACHIEVEMENT_COMPLETE_INFO data)
        {
            Index = data.Index;
            UpdateValue = data.UpdateValue;
        }
    }

    /// <summary>
    /// A composite of three sub-objects that are created once and reset through their own
    /// OnAcquire, so references to them stay valid across pooling.
    /// </summary>
    public class clHERO_DETAIL_DATA : IPoolable
    {
        public clHeroInfo            _HeroInfo = new clHeroInfo();

        public clCHAR_EQUIPITEM_DATA _CharEquipItemData = new clCHAR_EQUIPITEM_DATA();

        public clHeroConstellation   _HeroConstellation = new clHeroConstellation();

        public void OnAcquire()
        {
            this._HeroInfo.OnAcquire();
            this._CharEquipItemData.OnAcquire();
            this._HeroConstellation.OnAcquire();
        }

        public void OnRelease() { }
    }

}
 // namespace Teldetec.COMMON
