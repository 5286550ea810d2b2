/*
 * Pooled notification carrying the outcome of a billed item purchase. It holds a result, mall
 * index, package type and buy info, store data, up to 20 each of package show entries, hero info,
 * constellations and hero-get show entries, ten user sub-data type/value pairs, a potential total
 * and five leader potential values. The constructor allocates the four 20-slot arrays once;
 * OnAcquire resets every nested object in place and zeroes the plain arrays, so reuse needs no
 * allocation.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;
using STAGE.STAGEMANAGER;
using OPTION.OPTIONMANAGER;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_BILLING_MAKE_ITEM_NFY : SUB_PACKET, Core.Memory.IPoolable
    {
        public int iResult = -1;

        public short i16MallIndex; //몰인덱스.

        public Teldetec.COMMON.PACKAGE_TYPE_INFO PackageTypeInfo = new Teldetec.COMMON.PACKAGE_TYPE_INFO();
        public Teldetec.COMMON.PACKAGE_BUY_INFO PackageBuyInfo = new Teldetec.COMMON.PACKAGE_BUY_INFO();

        public Teldetec.COMMON.STORE_DATA _StoreData = new Teldetec.COMMON.STORE_DATA();

        public Teldetec.COMMON.PACK_ITEM_SHOW_DATA_INFO[] _PackItemShowDataInfo = new Teldetec.COMMON.PACK_ITEM_SHOW_DATA_INFO[20]; //유저가 구입한 패키지 상품 타입(1=기사단 가입 해제/ 2=영웅 언락)
        public Teldetec.COMMON.clHeroInfo[] _HeroInfo = new Teldetec.COMMON.clHeroInfo[20];
        public Teldetec.COMMON.clHeroConstellation[] _HeroConstellation = new Teldetec.COMMON.clHeroConstellation[20];
        public Teldetec.COMMON.HERO_GET_SHOW_DATA[] _HeroGetShowData = new Teldetec.COMMON.HERO_GET_SHOW_DATA[20];

        /// <summary>
        /// m_i16UserSubDataType and m_i64UserSubDataValue are parallel ten-entry arrays: entry i of
        /// the type array pairs with entry i of the value array.
        /// </summary>
        public short[] m_i16UserSubDataType = new short[10];
        public long[] m_i64UserSubDataValue = new long[10];

        public int i32Potential_Add_After = 0;

        public int[] i32LeaderUsePotential = new int[5];

        public GS_BILLING_MAKE_ITEM_NFY()
        {
            int i = 0;
            for (i = 0; i < 20; i++)
            {
                _PackItemShowDataInfo[i] = new Teldetec.COMMON.PACK_ITEM_SHOW_DATA_INFO();
                _HeroInfo[i] = new Teldetec.COMMON.clHeroInfo();
                _HeroGetShowData[i] = new Teldetec.COMMON.HERO_GET_SHOW_DATA();
                _HeroConstellation[i] = new Teldetec.COMMON.clHeroConstellation();
            }
        }

        public void OnAcquire()
        {
            iResult = -1;

            i16MallIndex = (short)0;

            PackageTypeInfo.OnAcquire();
            PackageBuyInfo.OnAcquire();

            // STORE_DATA and HERO_GET_SHOW_DATA reset through Init, while the other nested types
            // use OnAcquire, so a new nested field must be reset with whichever method its type
            // provides.
            _StoreData.Init();

            int i = 0;
            for (i = 0; i < 20; i++)
            {
                _PackItemShowDataInfo[i].OnAcquire();
                _HeroInfo[i].OnAcquire();
                _HeroGetShowData[i].Init();
                _HeroConstellation[i].OnAcquire();
            }

            for (i = 0; i < 10; i++)
            {
                m_i16UserSubDataType[i] = 0;
                m_i64UserSubDataValue[i] = 0;
            }

            i32Potential_Add_After = 0;

            for (i = 0; i < 5; i++)
            {
                i32LeaderUsePotential[i] = 0;
            }
        }

        public void OnRelease()
        {

        }
    }
}
