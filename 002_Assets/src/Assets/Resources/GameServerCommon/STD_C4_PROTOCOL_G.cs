/*
 * Holds the game-server message bodies as pooled data objects: requests, replies and notifications
 * for free passes, the secret store, purchase bonuses, schedule refresh, daily raid counts, the
 * depravity temple, weapon type change, item exchange, achievement events and user consent. Each
 * class implements Core.Memory.IPoolable. Nested objects and fixed-size arrays are created once,
 * in field initializers or constructors. OnAcquire then resets every field in place, so a reused
 * instance carries nothing from its last use and OnAcquire itself allocates nothing. OnRelease is
 * empty in every class. Many result fields reset to -1, so a reply that was never filled in does
 * not read as 0.
 */
using System;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_SCENARIO_FREEPASS_REQ : Core.Memory.IPoolable
    {
        public int i32Count;
        public int i32MaxCount;
        public short i16BattleIndex;

        /// <summary>
        /// All three fields go back to 0 on acquire; the class holds no nested objects, so this is
        /// its whole reset.
        /// </summary>
        public void OnAcquire() { i32Count = 0; i32MaxCount = 0; i16BattleIndex = 0; }
        public void OnRelease() { }
    }

    /// <summary>
    /// Scenario free-pass reply. Arrays come from field initializers and their elements from the
    /// constructor, and OnAcquire only clears them, so every reference stays the same across pool
    /// reuse.
    /// </summary>
    public class GS_SCENARIO_FREEPASS_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public int i32Count;
        public int i32MaxCount;
        public short i16BattleIndex;
        public bool IsUserLevelUp;
        /// <summary>
        /// Seven slots, and both the constructor and OnAcquire loop to a literal 7, so this length
        /// and both loops must change together. With a shorter array OnAcquire throws
        /// IndexOutOfRangeException; with a longer one the extra slots stay null and are never
        /// reset.
        /// </summary>
        public Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA[] CharBattleFinishData = new Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA[7];
        /// <summary>
        /// Paired by index with i64ConditionValue, so slot n of each array belongs to the same
        /// entry. OnAcquire clears both in one loop bounded by a literal 20, so both lengths must
        /// stay equal to that bound.
        /// </summary>
        public Int16[] i16ConditionUnique = new Int16[20];
        public Int64[] i64ConditionValue = new Int64[20];
        public Int16 i16UserSubDataType = 0;
        public Int64 i64UserSubDataValue = 0;
        public Teldetec.COMMON.BATTLE_REPEAT_REWARD_INFO _BattleRepeatRewardInfo = new Teldetec.COMMON.BATTLE_REPEAT_REWARD_INFO();
        public Teldetec.COMMON.ACTIONPOWER _ActionPower = new Teldetec.COMMON.ACTIONPOWER();
        public Teldetec.COMMON.cl_ITEM_DATA _ItemData_Need = new Teldetec.COMMON.cl_ITEM_DATA();
        /// <summary>
        /// Starts at -1 and OnAcquire restores -1, so a reply nobody filled in reads as -1 rather
        /// than 0.
        /// </summary>
        public Int32 i32Result = -1;
        public Int32 i32SubResult = 0;

        /// <summary>
        /// Runs once per instance. Without it every CharBattleFinishData slot would be null, and
        /// the OnAcquire loop would throw NullReferenceException.
        /// </summary>
        public GS_SCENARIO_FREEPASS_ACK()
        {
            for (int index = 0; index < 7; index++)
            {
                CharBattleFinishData[index] = new Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA();
            }
        }

        /// <summary>
        /// Resets instead of reallocating: scalars return to their initializer values, and each
        /// nested object's own OnAcquire clears it in place.
        /// </summary>
        public void OnAcquire() 
        { 
            i32Count = 0; 
            i32MaxCount = 0; 
            i16BattleIndex = 0;
            IsUserLevelUp = false;
            for (int i = 0; i < 7; i++)
            {
                CharBattleFinishData[i].OnAcquire();
            }
            for (int idx = 0; idx < 20; ++idx)
            {
                i16ConditionUnique[idx] = 0;
                i64ConditionValue[idx] = 0;
            }
            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
            _BattleRepeatRewardInfo.OnAcquire();
            _ActionPower.OnAcquire();
            _ItemData_Need.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }

    public class GS_MAZE_FREEPASS_REQ : Core.Memory.IPoolable
    {
        public int i32Count;
        public int i32MaxCount;

        public void OnAcquire() { i32Count = 0; i32MaxCount = 0; }
        public void OnRelease() { }
    }

    /// <summary>
    /// Maze free-pass reply. Its three nested objects are created only by field initializers, so
    /// OnAcquire depends on them being non-null and resets each in place.
    /// </summary>
    public class GS_MAZE_FREEPASS_ACK : Core.Memory.IPoolable
    {
        public int i32Count;
        public int i32MaxCount;
        public int i32FloorID;
        public Teldetec.COMMON.cl_ITEM_DATA _ItemData_Need = new Teldetec.COMMON.cl_ITEM_DATA();
        public Teldetec.COMMON.cl_ITEM_DATA _ItemData_Reward = new Teldetec.COMMON.cl_ITEM_DATA();
        public Teldetec.COMMON.ACTIONPOWER _ActionPower = new Teldetec.COMMON.ACTIONPOWER();
        public Int32 i32Result = -1;
        public Int32 i32SubResult = 0;

        /// <summary>
        /// Same reset order as the scenario reply: scalars first, then nested objects, with
        /// i32Result put back to -1.
        /// </summary>
        public void OnAcquire() 
        { 
            i32Count = 0; 
            i32MaxCount = 0; 
            i32FloorID = 0;
            _ItemData_Need.OnAcquire();
            _ItemData_Reward.OnAcquire();
            _ActionPower.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }

    /// <summary>
    /// The remaining time is held as a long tick count; OnAcquire zeroes it together with Cnt.
    /// </summary>
    public class GS_USER_SECRETSTORE_RENEWAL_TIME_NFY : Core.Memory.IPoolable
    {
        public int Cnt = 0;
        public long CountRenewalTimetick = 0;                   // 아이템 갱신까지 남은 ticket
       
        public GS_USER_SECRETSTORE_RENEWAL_TIME_NFY()
        {

        }

        public void OnAcquire()
        {
            Cnt = 0;
            CountRenewalTimetick = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_SECRETSTORE_ITEM_NFY : Core.Memory.IPoolable
    {
        /// <summary>
        /// Allocated once. OnAcquire clears its contents in place, so any code holding this
        /// reference sees it reset when the message is reused.
        /// </summary>
        public Teldetec.COMMON.USER_SECRET_STORE UserSecretStore = new Teldetec.COMMON.USER_SECRET_STORE();

        public void OnAcquire()
        {
            UserSecretStore.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_SECRETSTORE_ITEM_GET_REQ : Core.Memory.IPoolable
    {
        public int param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_SECRETSTORE_ITEM_BUY_REQ : Core.Memory.IPoolable
    {
        public int ListIndex = 0;

        public void OnAcquire()
        {
            ListIndex = 0;
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// Purchase reply whose i32Result both starts at 0 and resets to 0, unlike the -1 default of
    /// many other replies in this file.
    /// </summary>
    public class GS_USER_SECRETSTORE_ITEM_BUY_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public int ListIndex = 0;               // 해당 리스트 인덱스 (0~7)
        public int i32Result = 0;               // 성공 유무
        public int CostType = 0;                // 재화 타입
        public long CurUseItemNum = 0;          // 해당되는 재화(CostType)의 구매후 수량

        public void OnAcquire()
        {
            ListIndex = 0;
            i32Result = 0;
            CostType = 0;
            CurUseItemNum = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_REQ : Core.Memory.IPoolable
    {
        public int param = 0;
        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_ACK : Core.Memory.IPoolable
    {
        public int i32Result = 0;
        public int UseItemUnique = 0;                           // 사용한 아이템 Unique
        public long CurItemNum = 0;                             // 사용 완료후 남은 아이템 수량
        public Teldetec.COMMON.USER_SECRET_STORE USER_SECRETSTORE = new Teldetec.COMMON.USER_SECRET_STORE();            // 갱신된 유저 상점

        public void OnAcquire()
        {
            // The initializer gives 0 but OnAcquire sets -1. An instance read before its first
            // OnAcquire shows 0, and a pooled one shows -1 until it is filled.
            i32Result = -1;
            UseItemUnique = 0;
            CurItemNum = 0;
            USER_SECRETSTORE.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    // 인앱 상점에서 재화 구매시 보너스 재화가 있는경우 재화 변화량의 정보를 NFY 해주는 STLC
    public class GS_PURCHASE_BONUS_NFY : Core.Memory.IPoolable
    {
        public Teldetec.COMMON.STORE_DATA StoreData = new Teldetec.COMMON.STORE_DATA();     // 상점 정보
        public Teldetec.COMMON.clMailInfo MailInfo = new Teldetec.COMMON.clMailInfo();      // 받은 우편 정보
        public Int32 i32Result = -1;                                                   // 성공 유무

        /// <summary>
        /// StoreData is cleared through Init while MailInfo uses OnAcquire; both reset their
        /// objects in place rather than replacing them.
        /// </summary>
        public void OnAcquire()
        {
            i32Result = -1;
            StoreData.Init();
            MailInfo.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_SCHEDULE_DATA_REFRESH_REQ : Core.Memory.IPoolable
    {
        public int param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// Only a result field, reset to -1 on acquire.
    /// </summary>
    public class GS_SCHEDULE_DATA_REFRESH_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public Int32 i32Result = -1;

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {

        }
    }
    public class GS_USER_DAYRAIDCNT_REQ : Core.Memory.IPoolable
    {
        public int param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_DAYRAIDCNT_NFY : Core.Memory.IPoolable
    {
        /// <summary>
        /// Allocated once and cleared through its own OnAcquire each time the notification is
        /// reused.
        /// </summary>
        public Teldetec.COMMON.UserDayRaidData RaidData = new Teldetec.COMMON.UserDayRaidData();
        
        public void OnAcquire()
        {
            RaidData.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DAYRAIDCNT_USEPOINT_BUY_REQ : Core.Memory.IPoolable
    {
        public int param = 0;
        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DAYRAIDCNT_USEPOINT_BUY_ACK : Core.Memory.IPoolable
    {
        public Int32 iResult = 0;
        public Int64 HEARTS_NUM = 0;
        public Int32 DayRaidNum = 0;
        public Int32 AddChargeCnt = 0;

        public void OnAcquire()
        {
            // OnAcquire sets -1 where the initializer gave 0, so an unfilled pooled reply reads as
            // -1.
            iResult = -1;
            HEARTS_NUM = 0;
            DayRaidNum = 0;
            AddChargeCnt = 0;
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// Notification carrying 1 + 100 + 20 + 10 + 100 = 231 nested objects. The constructor
    /// allocates all of them once, and OnAcquire only calls Init on each, so reuse keeps the same
    /// objects.
    /// </summary>
    public class GS_DEPRAVITYTEMPLE_DATA_GET_NFY : SUB_PACKET, Core.Memory.IPoolable
    {
        public Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BASE BASE = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BASE();
        /// <summary>
        /// The lengths 100, 20, 10 and 100 appear again as literal loop bounds in both the
        /// constructor and OnAcquire, so all three places must change together.
        /// </summary>
        public Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BOSSINFO[] BOSSINFO = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BOSSINFO[100];
        public Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BONUSSTAGE[] BONUSSTAGE = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BONUSSTAGE[20];
        public Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_FRIEND[] FRIEND = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_FRIEND[10];
        public Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_USEHERO[] UseHero = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_USEHERO[100];

        /// <summary>
        /// Fills every slot, so the Init calls in OnAcquire never reach a null element.
        /// </summary>
        public GS_DEPRAVITYTEMPLE_DATA_GET_NFY()
        {
            for (Int32 i = 0; i < 100; ++i)
            {
                BOSSINFO[i] = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BOSSINFO();
            }
            for (Int32 i = 0; i < 20; ++i)
            {
                BONUSSTAGE[i] = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_BONUSSTAGE();
            }
            for (Int32 i = 0; i < 10; ++i)
            {
                FRIEND[i] = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_FRIEND();
            }
            for (Int32 i = 0; i < 100; ++i)
            {
                UseHero[i] = new Teldetec.COMMON.NEW_DEPRAVITY_TEMPLE_USEHERO();
            }
        }


        /// <summary>
        /// These nested types are reset through Init rather than OnAcquire. Each array is walked in
        /// full, so all 230 array entries are reset even if fewer are used.
        /// </summary>
        public void OnAcquire()
        {
            BASE.Init();
            for (Int32 i = 0; i < 100; ++i)
            {
                BOSSINFO[i].Init();
            }
            for (Int32 i = 0; i < 20; ++i)
            {
                BONUSSTAGE[i].Init();
            }
            for (Int32 i = 0; i < 10; ++i)
            {
                FRIEND[i].Init();
            }
            for (Int32 i = 0; i < 100; ++i)
            {
                UseHero[i].Init();
            }
        }


        public void OnRelease()
        {
            
        }
    }

    public class GS_DEPRAVITY_TEMPLE_BONUS_STAGE_REQ : Core.Memory.IPoolable
    {
        public Int32 Area = 0;
        public Int32 Stage = 0;

        public void OnAcquire()
        {
            Area = 0;
            Stage = 0;
        }

        public void OnRelease()
        {

        }
    }


    public class GS_DEPRAVITY_TEMPLE_BONUS_STAGE_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public Int32 result = 0;
        public Int32 Area = 0;
        public Int32 Stage = 0;

        public void OnAcquire()
        {
            // The initializer says 0 but OnAcquire sets -1, so a pooled reply reads as -1 until
            // filled.
            result = -1;
            Area = 0;
            Stage = 0;
        }

        public void OnRelease()
        {

        }
    }


    public class GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_REQ : Core.Memory.IPoolable
    {
        public Int32 param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public Int32 result = 0;
        public Int32 Area = 0;
        public Int32 Stage = 0;

        public void OnAcquire()
        {
            // Same pattern as the bonus-stage reply: result goes to -1 and Area and Stage go to 0.
            result = -1;
            Area = 0;
            Stage = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DEPRAVITY_TEMPLE_RESTART_REQ : Core.Memory.IPoolable
    {
        public Int32 param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DEPRAVITY_TEMPLE_RESTART_ACK : Core.Memory.IPoolable
    {
        public Int32 result = 0;
        public Int16 CurReStartCnt = 0;
        public Int64 Heart = 0;
        public Int32 LastArea = 0;
        public Int32 LastStage = 0; 

        public void OnAcquire()
        {
            // result goes to -1 while the restart count, heart value and last area and stage
            // return to 0.
            result = -1;
            CurReStartCnt = 0;
            Heart = 0;
            LastArea = 0;
            LastStage = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ : Core.Memory.IPoolable
    {
        public Int64 FriendUserID = 0;

        public void OnAcquire()
        {
            FriendUserID = 0;
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// Reply with three nested hero objects, each allocated once and reset in place. FriendUserID
    /// is cleared too, so a reused reply never keeps the previous friend's id.
    /// </summary>
    public class GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK : Core.Memory.IPoolable
    {
        public Int64 FriendUserID = 0;
        public Int32 result = 0;
        public Teldetec.COMMON.clHeroInfo Heroinfo = new Teldetec.COMMON.clHeroInfo();
        public Teldetec.COMMON.clCHAR_EQUIPITEM_DATA HeroEquipItemData = new Teldetec.COMMON.clCHAR_EQUIPITEM_DATA();
        public Teldetec.COMMON.clHeroConstellation HeroConstellation = new Teldetec.COMMON.clHeroConstellation();

        public void OnAcquire()
        {
            FriendUserID = 0;
            result = -1;
            Heroinfo.OnAcquire();
            HeroEquipItemData.OnAcquire();
            HeroConstellation.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DEPRAVITY_TEMPLE_TIME_CHECK_REQ : Core.Memory.IPoolable
    {
        public Int32 param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_DEPRAVITY_TEMPLE_TIME_CHECK_ACK : Core.Memory.IPoolable
    {
        public Int32 result = 0;

        public void OnAcquire()
        {
            // Resets result to 0 rather than -1, so an unfilled reply of this type reads as 0.
            result = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_WEAPON_TYPE_CHANGE_REQ : Core.Memory.IPoolable
    {
        public Int64 i64HeroID = 0;
        public Int16 i16ItemType = 0;
        public Int16 i16PosType = 0;
        public Int16 i16ItemPos = 0;
        public Int64 i64ItemID = 0;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i16ItemType = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i64ItemID = 0;
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// Carries the five fields of GS_WEAPON_TYPE_CHANGE_REQ under the same names and types, plus
    /// result codes, an item unique, a fight power and two nested item objects.
    /// </summary>
    public class GS_WEAPON_TYPE_CHANGE_ACK : Core.Memory.IPoolable
    {
        public Int64 i64HeroID = 0;
        public Int16 i16ItemType = 0;
        public Int16 i16PosType = 0;
        public Int16 i16ItemPos = 0;
        public Int64 i64ItemID = 0;
        public Int32 i32ItemUnique = 0;
        public Int32 i32FightPower = 0;
        public Int32 i32Result = -1;
        public Int32 i32SubResult = 0;
        public Teldetec.COMMON.ITEM _Item_Change = new Teldetec.COMMON.ITEM();
        public Teldetec.COMMON.cl_ITEM_DATA _ItemDataNeed = new Teldetec.COMMON.cl_ITEM_DATA();

        /// <summary>
        /// The nine scalars return to their initializer values, then _Item_Change and _ItemDataNeed
        /// are cleared in place by their own OnAcquire.
        /// </summary>
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16ItemType = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i64ItemID = 0;
            i32ItemUnique = 0;
            i32FightPower = 0;
            i32Result = -1;
            i32SubResult = 0;
            _Item_Change.OnAcquire();
            _ItemDataNeed.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_ITEM_EXCHANGE_REQ : Core.Memory.IPoolable
    {
        public Int16 i16ExchangeIndex = 0;
        public Int64 i64ItemNum = 0;

        public void OnAcquire()
        {
            i16ExchangeIndex = 0;
            i64ItemNum = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_ITEM_EXCHANGE_ACK : Core.Memory.IPoolable
    {
        public Int16 i16ExchangeIndex = 0;
        public Int64 i64ItemNum = 0;
        public Int32 i32Result = -1;
        public Int32 i32SubResult = 0;
        /// <summary>
        /// Three slots; the constructor and OnAcquire both loop to a literal 3 that must match this
        /// length.
        /// </summary>
        public Teldetec.COMMON.cl_ITEM_DATA[] _ItemDataNeed = new Teldetec.COMMON.cl_ITEM_DATA[3];
        public Teldetec.COMMON.cl_ITEM_DATA _ItemDataNew = new Teldetec.COMMON.cl_ITEM_DATA();
        public Teldetec.COMMON.ITEM_EXCHANGE_INFO _ItemExchangeInfo = new Teldetec.COMMON.ITEM_EXCHANGE_INFO();

        /// <summary>
        /// Fills all three slots once, so OnAcquire can reset them without null checks.
        /// </summary>
        public GS_ITEM_EXCHANGE_ACK()
        {
            for (Int32 i = 0; i < 3; ++i)
            {
                _ItemDataNeed[i] = new Teldetec.COMMON.cl_ITEM_DATA();
            }
        }


        public void OnAcquire()
        {
            i16ExchangeIndex = 0;
            i64ItemNum = 0;
            i32Result = -1;
            i32SubResult = 0;
            for (Int32 i = 0; i < 3; ++i)
            {
                _ItemDataNeed[i].OnAcquire();
            }
            _ItemDataNew.OnAcquire();
            _ItemExchangeInfo.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_ACHIEVEMENT_EVENT_INFO_REQ : Core.Memory.IPoolable
    {
        public Int32 param = 0;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_ITEM_EXCHANGE_INFO_REQ : Core.Memory.IPoolable
    {
        public Int16 i16ExchangeIndex = 0;

        public void OnAcquire()
        {
            i16ExchangeIndex = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_ITEM_EXCHANGE_INFO_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public Int16 i16ExchangeIndex = 0;
        public Int32 i32Result = -1;
        public Int32 i32SubResult = 0;

        public void OnAcquire()
        {
            i16ExchangeIndex = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_ACHIEVEMENT_EVENT_INFO_ACK : Core.Memory.IPoolable
    {
        public Int32 Result = 0;
        /// <summary>
        /// Both info objects are separate instances allocated once; OnAcquire resets each, and
        /// Result returns to 0.
        /// </summary>
        public Teldetec.COMMON.Achievement_Event_Info Event_Info = new Teldetec.COMMON.Achievement_Event_Info();                       // 달성업적(이벤트) 하나의 정보 
        public Teldetec.COMMON.Achievement_Event_Info New_Info = new Teldetec.COMMON.Achievement_Event_Info();                         // Complete SET 이후 클라에게 알려주는 정보(다음 세트) 

        public void OnAcquire()
        {
            Result = 0;
            Event_Info.OnAcquire();
            New_Info.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_COMPLETE_ACHIEVEMENT_EVENT_REQ : Core.Memory.IPoolable
    {
        public byte AchievementType = 0;                                                         // Global.ACHIEVEMENT_TYPE
        public short EventIndex = 0;                                                             // 이벤트번호

        public void OnAcquire()
        {
            // Sets 104 rather than the initializer's 0. A pooled request therefore starts with
            // AchievementType 104, while a newly constructed one that has not been acquired holds
            // 0.
            AchievementType = 104;
            EventIndex = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_COMPLETE_ACHIEVEMENT_EVENT_ACK : Core.Memory.IPoolable
    {
        public Int32 i32Result = 0;
        public Teldetec.COMMON.Achievement_Event_Info Event_Info = new Teldetec.COMMON.Achievement_Event_Info();                       // 달성업적(이벤트) 하나의 정보       
        /// <summary>
        /// Twenty reward slots, filled by the constructor and reset by OnAcquire, both with a
        /// literal bound of 20.
        /// </summary>
        public Teldetec.COMMON.cl_ITEM_DATA[] _RewardItem = new Teldetec.COMMON.cl_ITEM_DATA[20];
        public Teldetec.COMMON.clHeroInfo _HeroInfo = new Teldetec.COMMON.clHeroInfo();
        public Teldetec.COMMON.clHeroConstellation _HeroConstellation = new Teldetec.COMMON.clHeroConstellation();
        public Teldetec.COMMON.HERO_GET_SHOW_DATA _HeroGetShowData = new Teldetec.COMMON.HERO_GET_SHOW_DATA();

        public GS_COMPLETE_ACHIEVEMENT_EVENT_ACK()
        {
            for (int index = 0; index < 20; index++)
            {
                _RewardItem[index] = new Teldetec.COMMON.cl_ITEM_DATA();
            }
        }

        /// <summary>
        /// i32Result resets to 0 here. _HeroGetShowData is cleared through Init, while every other
        /// nested object uses OnAcquire.
        /// </summary>
        public void OnAcquire()
        {
            i32Result = 0;
            Event_Info.OnAcquire();
            for (int index = 0; index < 20; index++)
            {
                _RewardItem[index].OnAcquire();
            }
            _HeroInfo.OnAcquire();
            _HeroGetShowData.Init();
            _HeroConstellation.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_CONSENT_SET_REQ : Core.Memory.IPoolable
    {
        public byte byconsent = 0;

        public void OnAcquire()
        {
            byconsent = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class GS_USER_CONSENT_SET_ACK : Core.Memory.IPoolable
    {
        public Int32 result = 0;
        public byte byconsent = 0;

        public void OnAcquire()
        {
            // result goes to -1 and byconsent to 0, so a reused reply keeps no previous consent
            // value.
            result = -1;
            byconsent = 0;
        }

        public void OnRelease()
        {

        }
    }
}
