/*
 * Purchase reply, also derived from SUB_PACKET. It carries the store index, the item and its
 * count, current, added, needed and after-purchase money and hearts, friendship points, result
 * codes, a user detail pair, and store and package records. It also has four parallel 20-slot
 * arrays for package item display and hero data, two 10-slot sub-data arrays and five leader
 * potential values. The constructor allocates the object arrays once. OnAcquire returns every
 * scalar and value array to its starting value and resets each nested object in place.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_PURCHASE_PRICE_ACK : SUB_PACKET, IPoolable
    {
        /// <summary>
        /// The index starts at eBUY_ERROR.Index_Err, and OnAcquire restores that value, not 0.
        /// </summary>
        public Int16 i16Index = (Int16)eBUY_ERROR.Index_Err;
        public Int32 i32ItemUnique = 0;
        public Int64 i64ItemNum;
        public Int64 i64CurMoney;
        public Int64 i64AddMoney;
        public Int64 i64NeedMoney;
        public Int64 i64CurHearts;
        public Int64 i64AddHearts;
        public Int64 i64NeedHearts;
        public Int16 i16FriendShipPoint_Cur;
        public Int16 i16FriendShipPoint_Update;
        public Int32 i32Result = -1;
        public Int32 i32SubResult = (Int32)GAME.eRESULTSUBDATA.SUCCESS;
        public Int64 i64AfterMoney;
        public Int64 i64AfterHearts;
        /// <summary>
        /// This field has no initializer, so a new instance holds 0 until OnAcquire assigns
        /// eDETAIL_TYPE.NONE.
        /// </summary>
        public Byte byUserDetailType;
        public Int64 i64UserDetailValue;

        public STORE_DATA _StoreData = new STORE_DATA();
        public cl_ITEM_DATA _ItemData_HonorMedal = new cl_ITEM_DATA();
        public cl_ITEM_DATA _ItemData_Crystal = new cl_ITEM_DATA();

        public PACKAGE_TYPE_INFO PackageType = new PACKAGE_TYPE_INFO();
        public PACKAGE_BUY_INFO PackageBuyType = new PACKAGE_BUY_INFO();
        /// <summary>
        /// The four arrays share the literal size 20, which the constructor and OnAcquire loops
        /// also use as their bound.
        /// </summary>
        public PACK_ITEM_SHOW_DATA_INFO[] _PackItemShowDataInfo = new PACK_ITEM_SHOW_DATA_INFO[20];
        public clHeroInfo[] _HeroInfo = new clHeroInfo[20];
        public clHeroConstellation[] _HeroConstellation = new clHeroConstellation[20];
        public HERO_GET_SHOW_DATA[] _HeroGetShowData = new HERO_GET_SHOW_DATA[20];
        /// <summary>
        /// These two 10-slot arrays hold value types, so they need no allocation and are only
        /// zeroed in OnAcquire.
        /// </summary>
        public Int16[] m_i16UserSubDataType = new Int16[10];
        public Int64[] m_i64UserSubDataValue = new Int64[10];
        
        public Int32 i32Potential_Add_After = 0;

        public Int32[] i32LeaderUsePotential = new Int32[5];

        public GS_PURCHASE_PRICE_ACK()
        {
            int i = 0;
            // All four object arrays are filled in one loop, because OnAcquire later calls a
            // method on every element of each.
            for ( i = 0; i < 20; i++)
            {
                _PackItemShowDataInfo[i] = new PACK_ITEM_SHOW_DATA_INFO();
                _HeroInfo[i] = new clHeroInfo();
                _HeroGetShowData[i] = new HERO_GET_SHOW_DATA();
                _HeroConstellation[i] = new clHeroConstellation();
            }
        }

        public void OnAcquire()
        {
            this.i16Index = (Int16)eBUY_ERROR.Index_Err;
            this.i32ItemUnique = 0;
            this.i64ItemNum = 0;
            this.i64CurMoney = 0;
            this.i64AddMoney = 0;
            this.i64NeedMoney = 0;
            this.i64CurHearts = 0;
            this.i64AddHearts = 0;
            this.i64NeedHearts = 0;
            this.i16FriendShipPoint_Cur = 0;
            this.i16FriendShipPoint_Update = 0;
            this.i32Result = -1;
            this.i32SubResult = (Int32)GAME.eRESULTSUBDATA.SUCCESS;
            this.i64AfterMoney = 0;
            this.i64AfterHearts = 0;

            // _StoreData and _HeroGetShowData elements reset through Init, and the other nested
            // records through OnAcquire.
            _StoreData.Init();
            _ItemData_HonorMedal.OnAcquire();
            _ItemData_Crystal.OnAcquire();
            PackageType.OnAcquire();
            PackageBuyType.OnAcquire();
            byUserDetailType = (Byte)PROTOCOL.GAME.eDETAIL_TYPE.NONE;
            i64UserDetailValue = 0;
            int i = 0;
            // The bound 20 must stay in step with the four arrays' sizes.
            for(i=0; i<20; i++)
            {
                _PackItemShowDataInfo[i].OnAcquire();
                _HeroInfo[i].OnAcquire();
                _HeroGetShowData[i].Init();
                _HeroConstellation[i].OnAcquire();
            }

            // The bound 10 matches both sub-data arrays.
            for(i = 0; i < 10; i++ )
            {
                m_i16UserSubDataType[i] = 0;
                m_i64UserSubDataValue[i] = 0;
            }
            i32Potential_Add_After = 0;

            for( i = 0; i < 5; i++ )
            {
                i32LeaderUsePotential[i] = 0;
            }
        }

        public void OnRelease()
        {
        }
    }
}
