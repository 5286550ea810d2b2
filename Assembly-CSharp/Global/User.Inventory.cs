using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using foundation;
using ePACKET_ID = PROTOCOL.GAME.ID.ePACKET_ID;

// The part of the player that holds what he owns: his heroes, his items, the items he takes into battle,
// the items recommended to him and the items he is shown when a pack opens.
public partial class User
{

    /// <summary>The items the player takes into battle, one a use-item slot.</summary>
    public clBATTLEROOM_USER_USE_ITEM[] UserUseItem = CreateUserUseItem();
    /// <summary>How many of the battle items were used, kept on the device until the server has them.</summary>
    public CSaveUserItem SaveUserItem = new CSaveUserItem();

    public List<ITEM_RECOMMEND_DATA> m_ListItemRecommend = new List<ITEM_RECOMMEND_DATA>();
    public List<clHeroInfo> m_ListAutoEquipHeros = new List<clHeroInfo>();
    public CAMP_HERO_DATA[] m_CampHeroData = CreateArray<CAMP_HERO_DATA>(4);

    /// <summary>Where a shortcut button leads: the building, form, item and hero to show there.</summary>
    public SHORTCUT_INFO ShortCutInfo = new SHORTCUT_INFO();

    /// <summary>A pack opened while its cut-scene could not be shown; shown later.</summary>
    public ItemRandomCutSceneInfo _ItemRandomCutSceneInfo = new ItemRandomCutSceneInfo();

    /// <summary>The item's state bit that keeps it from being sold or used as material.</summary>
    public const long ITEM_STATEATB_LOCK = 2L;

    public STORE_DATA[] m_StoreData = CreateArray<STORE_DATA>(100);

    private static clBATTLEROOM_USER_USE_ITEM[] CreateUserUseItem()
    {
        clBATTLEROOM_USER_USE_ITEM[] arr = new clBATTLEROOM_USER_USE_ITEM[CSaveUserItem.USE_ITEM_SLOT_COUNT];
        for (int i = 0; i < arr.Length; ++i)
        {
            arr[i] = new clBATTLEROOM_USER_USE_ITEM();
        }
        return arr;
    }

    private static T[] CreateArray<T>(int count) where T : new()
    {
        T[] arr = new T[count];
        for (int i = 0; i < count; ++i)
        {
            arr[i] = new T();
        }
        return arr;
    }

    /// <summary>The pack whose cut-scene waits to be shown.</summary>
    public class ItemRandomCutSceneInfo
    {
        public bool IsActive = false;
        public COMMON_Type.eITEMPACK_GETTPYE ItemGetType;
        public PACK_ITEM_SHOW_DATA_INFO[] item_bundle = null;
        public bool bSendGiftMail = false;
        public bool bShowDirect = false;
        public COMMON_Type.OnCloseCallback CloseCallback = null;

        public void Initialize()
        {
            IsActive = false;
            item_bundle = null;
            bSendGiftMail = false;
            bShowDirect = false;
            CloseCallback = null;
        }

        public void SetInfo(COMMON_Type.eITEMPACK_GETTPYE gettype, PACK_ITEM_SHOW_DATA_INFO[] _item_bundle, bool _bSendGiftMail, bool _bShowDirect, COMMON_Type.OnCloseCallback callbackClose)
        {
            IsActive = true;
            ItemGetType = gettype;
            item_bundle = _item_bundle;
            bSendGiftMail = _bSendGiftMail;
            bShowDirect = _bShowDirect;
            CloseCallback = callbackClose;
        }
    }

    /// <summary>Moves an item between the inventory and a hero's equipment.</summary>
    public bool Send_GS_ITEM_MOVE_REQ(long i64HeroID, int i32PosType, short i16ItemPos, ITEM _Item, eITEM_MOVE_CONTENT eItemMoveContent)
    {
        if (_Item == null || _Item.i64ItemID <= 0)
        {
            return false;
        }
        if (!IsSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ))
        {
            return false;
        }

        GS_ITEM_MOVE_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_ITEM_MOVE_REQ>();
        tSendData.i64HeroID = i64HeroID;
        tSendData.i16PosType_src = (short)i32PosType;
        tSendData.i16ItemPos_src = i16ItemPos;
        tSendData.i64ItemID_src = _Item.i64ItemID;
        tSendData.i16PosType_Origin = _Item.i16PosType;
        tSendData.i16ItemPos_Origin = _Item.i16ItemPos;
        tSendData.i16ItemMoveContent = (short)eItemMoveContent;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_MOVE_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);

        SetSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ, Define.fRESPONSE_PROTOCOL_DELAY);
        return true;
    }
}
