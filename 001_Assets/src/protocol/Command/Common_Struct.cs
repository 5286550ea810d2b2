/*
 * Holds pooled data records for dungeon boss and bonus-stage progress, friend picks, heroes and
 * items used in a dungeon, item-exchange entries and hero sort values. Each IPoolable class here
 * clears its fields in OnAcquire, either directly or through Init, and leaves OnRelease empty, so
 * a recycled instance is cleared when it is handed out rather than when it is returned. Add or Set
 * overwrites this instance's fields with those of another instance of the same type.
 * HERO_SORT_DATA is not poolable, so its Init has to be called by whoever reuses it.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;

namespace Teldetec.COMMON
{
    // 던전 정보(현재 진행도)
    public class NEW_DEPRAVITY_TEMPLE_BOSSINFO : IPoolable
    {
        public int Area = 0;
        public int Stage = 0;
        /// <summary>
        /// BossHP is a long while Area and Stage are int; Init and Add keep all three together.
        /// </summary>
        public long BossHP = 0;
       
        public NEW_DEPRAVITY_TEMPLE_BOSSINFO()  { }

        /// <summary>
        /// Init puts back the same zero values the field initializers give, so a new instance and a
        /// reacquired one look the same.
        /// </summary>
        public void Init()
        {
            Area = 0;
            Stage = 0;
            BossHP = 0;
        }

        //! 풀 생성 시 사용하는 함수
        public void OnAcquire()
        {
            // This reset is what clears a pooled instance, since OnRelease does nothing; without
            // it a reused object would still hold the previous dungeon's area, stage and boss HP.
            Init();
        }

        //! 풀 삭제 시 사용하는 함수
        public void OnRelease()
        {
        }

        /// <summary>
        /// Add overwrites rather than sums: with Area 2, Add of a record with Area 5 leaves Area at
        /// 5, not 7.
        /// </summary>
        public void Add(NEW_DEPRAVITY_TEMPLE_BOSSINFO Data)
        {
            Area = Data.Area;
            Stage = Data.Stage;
            BossHP = Data.BossHP;
        }
    };

    // 보너스스테이지 진행도
    public class NEW_DEPRAVITY_TEMPLE_BONUSSTAGE : IPoolable
    {
        public int Area = 0;
        public int Stage = 0;
        public NEW_DEPRAVITY_TEMPLE_BONUSSTAGE()  { }

        public void Init()
        {
            Area = 0;
            Stage = 0;
        }

        //! 풀 생성 시 사용하는 함수
        public void OnAcquire()
        {
            Init();
        }

        //! 풀 삭제 시 사용하는 함수
        public void OnRelease()
        {
        }

        /// <summary>
        /// Same overwrite rule as the boss record: both fields take the source's values, and a null
        /// source throws NullReferenceException.
        /// </summary>
        public void Add(NEW_DEPRAVITY_TEMPLE_BONUSSTAGE Data)
        {
            Area = Data.Area;
            Stage = Data.Stage;
        }
    };
    
    // 친구[3명]
    public class NEW_DEPRAVITY_TEMPLE_FRIEND : IPoolable
    {
        public Int64 FriendUserID = 0;
        public Int64 FriendHeroID = 0; 
        
        public NEW_DEPRAVITY_TEMPLE_FRIEND()  { }

        public void Init()
        {
            FriendUserID = 0;
            FriendHeroID = 0;
        }

        //! 풀 생성 시 사용하는 함수
        public void OnAcquire()
        {
            Init();
        }

        //! 풀 삭제 시 사용하는 함수
        public void OnRelease()
        {
        }

        /// <summary>
        /// Both IDs are copied as a pair; a record whose user ID and hero ID came from different
        /// sources would not match.
        /// </summary>
        public void Add(NEW_DEPRAVITY_TEMPLE_FRIEND Data)
        {
            FriendUserID = Data.FriendUserID;
            FriendHeroID = Data.FriendHeroID;
        }
    };

    // 친구 정보
    public class SELECT_FRIEND_INFO : IPoolable
    {
        public Int64 FriendUserID = 0; // < 유저의 UniqueID

        /// <summary>
        /// The three nested objects are created once per instance and kept across pool cycles; Init
        /// resets them through their OnAcquire instead of replacing them.
        /// </summary>
        public clHeroInfo Heroinfo = new clHeroInfo();
        public clCHAR_EQUIPITEM_DATA HeroEquipItemData = new clCHAR_EQUIPITEM_DATA();
        public clHeroConstellation HeroConstellation = new clHeroConstellation();       

        public SELECT_FRIEND_INFO()
        {
        }

        public void Init()
        {
            // Only FriendUserID is a plain value; the rest of the reset goes to the nested
            // objects' own OnAcquire.
            FriendUserID = 0;

            Heroinfo.OnAcquire();
            HeroEquipItemData.OnAcquire();
            HeroConstellation.OnAcquire();
           
        }

        //! 풀 생성 시 사용하는 함수
        public void OnAcquire()
        {
            Init();
        }

        //! 풀 삭제 시 사용하는 함수
        public void OnRelease()
        {
        }

        /// <summary>
        /// FriendUserID is assigned directly, while the nested data is passed to the nested
        /// objects' own Set or Add, so this instance keeps its own three objects rather than taking
        /// the source's references.
        /// </summary>
        public void Add(SELECT_FRIEND_INFO Data)
        {
            FriendUserID = Data.FriendUserID;
            Heroinfo.Set(Data.Heroinfo);
            HeroEquipItemData.Set(Data.HeroEquipItemData);
            HeroConstellation.Add(Data.HeroConstellation);            
        }
    };

    // 던전에서 사용한 영웅
    public class NEW_DEPRAVITY_TEMPLE_USEHERO : IPoolable
    {
        public Int64 HeroID = 0; 
        
        public NEW_DEPRAVITY_TEMPLE_USEHERO()  { }

        public void Init()
        {
            // Zero is the cleared state for HeroID, the same as the field initializer.
            HeroID = 0;
        }

        //! 풀 생성 시 사용하는 함수
        public void OnAcquire()
        {
            Init();
        }

        //! 풀 삭제 시 사용하는 함수
        public void OnRelease()
        {
        }

        public void Add(NEW_DEPRAVITY_TEMPLE_USEHERO Data)
        {
            HeroID = Data.HeroID;
        }
    };

    // 던전에서 사용한 소모품
    public class NEW_DEPRAVITY_TEMPLE_USEITEM : IPoolable
    {
        public Int64 ItemID = 0; 
        
        public NEW_DEPRAVITY_TEMPLE_USEITEM()  { }

        public void Init()
        {
            ItemID = 0;
        }

        //! 풀 생성 시 사용하는 함수
        public void OnAcquire()
        {
            Init();
        }

        //! 풀 삭제 시 사용하는 함수
        public void OnRelease()
        {
        }

        /// <summary>
        /// Overwrites ItemID with the source's value; a null source throws NullReferenceException.
        /// </summary>
        public void Add(NEW_DEPRAVITY_TEMPLE_USEITEM Data)
        {
            ItemID = Data.ItemID;
        }
    };
    
    public class ITEM_EXCHANGE_DATA : IPoolable
    {
        public Int16 i16ExchangeIndex;
        public Int16 i16ExchangeGroup;
        /// <summary>
        /// The two char buffers are allocated at 20 entries per instance and reused when the object
        /// is recycled.
        /// </summary>
        public char[] strGroupTextType = new char[20];
        public Int32 i32GroupTextKey;
        public char[] strIconName = new char[20];
        public Int32 i32ItemUnique;
        public Int64 i64ItemNum;
        public byte byLimitType;
        public Int32 i32LimitNum;
        /// <summary>
        /// The need arrays form three slots paired by index: entry i of i32ItemUnique_Need goes
        /// with entry i of i64ItemNum_Need.
        /// </summary>
        public Int32[] i32ItemUnique_Need = new Int32[3];
        public Int64[] i64ItemNum_Need = new Int64[3];
		
        public ITEM_EXCHANGE_DATA() { }

        #region Method
        #region IPoolable
        /// <summary>
        /// Object 초기화 함수
        /// </summary>
        public void OnAcquire()
        {
            // This class has no Init; OnAcquire does the whole reset itself.
            i16ExchangeIndex = 0;
            i16ExchangeGroup = 0;
            COMMON_Type.InItChar(ref strGroupTextType);
            i32GroupTextKey = 0;
            COMMON_Type.InItChar(ref strIconName);
            i32ItemUnique = 0;
            i64ItemNum = 0;
            byLimitType = 0;
            i32LimitNum = 0;
            // The bound of 3 matches the array sizes allocated at declaration; a different size
            // there must be changed here and in Set.
            for (int i = 0; i < 3; i++)
            {
                i32ItemUnique_Need[i] = 0;
                i64ItemNum_Need[i] = 0;
            }
        }
        /// <summary>
        /// Release될 시 호출 - Pooling Recycle 될때 초기화를 담당
        /// </summary>
        public void OnRelease()
        {

        }
        #endregion IPoolable
        #endregion Method
        #region SetFunc
        /// <summary>
        /// The loop reads three entries from each source array, so a source array shorter than 3
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void Set(ITEM_EXCHANGE_DATA _ItemExchangeData)
        {
            i16ExchangeIndex = _ItemExchangeData.i16ExchangeIndex;
            i16ExchangeGroup = _ItemExchangeData.i16ExchangeGroup;
            // CharChar receives the target buffer by ref, so the buffer this field points to after
            // the call depends on CharChar.
            COMMON_Type.CharChar(_ItemExchangeData.strGroupTextType, ref strGroupTextType);
            i32GroupTextKey = _ItemExchangeData.i32GroupTextKey;
            COMMON_Type.CharChar(_ItemExchangeData.strIconName, ref strIconName);
            i32ItemUnique = _ItemExchangeData.i32ItemUnique;
            i64ItemNum = _ItemExchangeData.i64ItemNum;
            byLimitType = _ItemExchangeData.byLimitType;
            i32LimitNum = _ItemExchangeData.i32LimitNum;
            for (int i = 0; i < 3; i++)
            {
                i32ItemUnique_Need[i] = _ItemExchangeData.i32ItemUnique_Need[i];
                i64ItemNum_Need[i] = _ItemExchangeData.i64ItemNum_Need[i];
            }
        }
        #endregion SetFunc
    };   

    public class ITEM_EXCHANGE_INFO : IPoolable
    {
        public Int16 i16ExchangeIndex;
        /// <summary>
        /// i64ExchangeNum is paired with i16ExchangeIndex, so OnAcquire and Set always change both
        /// together.
        /// </summary>
        public Int64 i64ExchangeNum;

        public ITEM_EXCHANGE_INFO() { }

        #region Method
        #region IPoolable
        /// <summary>
        /// Object 초기화 함수
        /// </summary>
        public void OnAcquire()
        {
            i16ExchangeIndex = 0;
            i64ExchangeNum = 0;
        }
        /// <summary>
        /// Release될 시 호출 - Pooling Recycle 될때 초기화를 담당
        /// </summary>
        public void OnRelease()
        {

        }
        #endregion IPoolable
        #endregion Method
        #region SetFunc
        public void Set(ITEM_EXCHANGE_INFO _ItemExchangeInfo)
        {
            i16ExchangeIndex = _ItemExchangeInfo.i16ExchangeIndex;
            i64ExchangeNum = _ItemExchangeInfo.i64ExchangeNum;
        }
        #endregion SetFunc
    };

    /// <summary>
    /// No pool hooks here, so a reused instance keeps its old values until Init or Set is called.
    /// </summary>
    public class HERO_SORT_DATA
    {
        public Int64 i64HeroID = 0;
        public Int32 Kind = 0;
        /// <summary>
        /// Level, FightPower and byGrade start at 1, not 0, and Init restores these same values, so
        /// a reset entry reads as level 1, grade 1 with fight power 1.
        /// </summary>
        public Int16 Level = (Int16)1;
        public Double MaxHP = 0;
        public Int32 FightPower = 1;
        public Int32 Attack = 0;
        public Int32 Defence = 0;
        public Int32 MagicDef = 0;
        public Int16 ConstellationLv = 0;
        public byte byGrade = (byte)1;
        public Int32 i32HeroRarity = 0;
    

        public HERO_SORT_DATA() { }

        public void Init()
        {
            i64HeroID = 0;
            Kind = 0;
            Level = (Int16)1;
            MaxHP = 0;
            FightPower = 1;
            Attack = 0;
            Defence = 0;
            MagicDef = 0;
            ConstellationLv = 0;
            byGrade = (byte)1;
            i32HeroRarity = 0;
        }
        
        /// <summary>
        /// Set copies the same eleven fields that Init resets, so a field added to one of them must
        /// be added to the other.
        /// </summary>
        public void Set(HERO_SORT_DATA _HeroSortData)
        {
            i64HeroID = _HeroSortData.i64HeroID;
            Kind = _HeroSortData.Kind;
            Level = _HeroSortData.Level;
            MaxHP = _HeroSortData.MaxHP;
            FightPower = _HeroSortData.FightPower;
            Attack = _HeroSortData.Attack;
            Defence = _HeroSortData.Defence;
            MagicDef = _HeroSortData.MagicDef;
            ConstellationLv = _HeroSortData.ConstellationLv;
            byGrade = _HeroSortData.byGrade;
            i32HeroRarity = _HeroSortData.i32HeroRarity;

        }
    }
}
