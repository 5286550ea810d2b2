/*
 * Shows a raid boss's details for one map and lets the player choose Normal, Hard or Veryhard.
 * SetMapID fills the form: boss and background textures, name and info texts, recommended battle
 * power, and one inventory slot per drop item. Each of these is looked up by map ID, difficulty
 * and floor 1. The difficulty buttons change _siDifficultLevel, swap button sprites and refill the
 * existing drop slots through _RenewalItem. Close destroys the slots that SetMapID created. Enter
 * and exit close the form, except that make-party refuses on RAID-type maps.
 */
using System.Collections.Generic;
using UnityEngine;
using foundation;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;

using MelreLix;


internal class UIRaid_StageLevelSelect : UIForm
{
    /// <summary>
    /// Values start at 1 and are cast to int or short to serve as the difficulty key in the raid
    /// boss and battle info tables.
    /// </summary>
    enum Level
    {
        Normal = 1,
        Hard,
        Veryhard
    };

    UITexture _Texture;
    UITexture _BGTexture;
    
    UILabel _Name;
    UILabel _Info;

    UILabel _EnterLevel;
    UILabel _DayTitle;
    UILabel _WorldTitle;


    UIScrollView _uiScrollView;
    UIGrid _uiItemGrid;

    UIButton _btn_Normal;
    UIButton _btn_Hard;
    UIButton _btn_VeryHard;

    UIButton _btn_Enter;
    UIButton _btn_EnterMakeParty;
    UIButton _btn_Exit;


    int     _battleMapID;
    /// <summary>
    /// The floor is never changed in this class, so every table lookup uses floor 1.
    /// </summary>
    int     _siFloor = 1;
    Level   _siDifficultLevel = Level.Normal;

    /// <summary>
    /// Slots created by SetMapID, kept in creation order; _RenewalItem reuses them by index, and
    /// Close destroys them.
    /// </summary>
    List<UIInventory_Item> _itemList    = new List<UIInventory_Item>();

    public override void BindUIControls()
    {
        BindControl(ref _Texture,    "Texture_Raid_Boss");
        BindControl(ref _BGTexture,  "Texture_Raid_Bg");
        
        BindControl(ref _uiItemGrid,     "ItemGrid");
        BindControl(ref _uiScrollView,   "Scroll View");
             
        BindControl(ref _Name, "Label_Raid_Boss_name");
        BindControl(ref _Info, "Label_Raid_Boss_info");

        BindControl(ref _EnterLevel,    "Label_Enter_Level");

        BindControl(ref _DayTitle,      "Label_Day_Title");
        BindControl(ref _WorldTitle,    "Label_Wolrd_Title");

        BindControl(ref _btn_Normal,        "Btn_Normal");
        BindControl(ref _btn_Hard,          "Btn_Hard");
        BindControl(ref _btn_VeryHard,      "Btn_Veryhard");
        BindControl(ref _btn_Enter,         "Btn_Enter");
        BindControl(ref _btn_EnterMakeParty,"Btn_Enter_MakeParty");
        BindControl(ref _btn_Exit,          "Btn_Exit");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btn_Normal,          BtnNormal);
        BindEvent(_btn_Hard,            BtnHard);
        BindEvent(_btn_VeryHard,        BtnVeryHard);
        BindEvent(_btn_Enter,           BtnEnter);
        BindEvent(_btn_EnterMakeParty,  BtnEnter_MakeParty);
        BindEvent(_btn_Exit,            BtnExit);
    }

    public override void Init()
    {
    }

    public override void Open()
    {
        base.Open();        
    }

    public override void Close()
    {
        // Destroys each slot's GameObject and empties the list, so a later SetMapID starts from an
        // empty grid instead of adding to the old slots.
        if( _itemList.Count > 0 )
        {
            for( int i = 0; i < _itemList.Count; ++i )
            {
                UIInventory_Item item = _itemList[i];
                Object.Destroy(item.gameObject);
            }

            _itemList.Clear();
        }

        base.Close();
    }

    public void SetMapID( int id )
    {
        _battleMapID = id;

        // The boss image bundle path comes from the raid boss table entry for the current map,
        // difficulty and floor, with the platform postfix appended.
        string imageFilePath    = StringBuilder.StringFormat("{0}{1}.assetbundle", TableRaid_Boss_Info.Instance.Get( _battleMapID, (int)_siDifficultLevel, _siFloor ).strBossImageBundlePath, TsPlatform.GetPlatformPostfix());
                
        // The texture is assigned only when loading returns one; otherwise the previous texture
        // stays.
        Texture2D _texture = ScreenUtility.GetTextureAtFile( imageFilePath, _Texture );

        if (null != _texture)
        {
            _Texture.mainTexture = _texture;
        }


        imageFilePath   = StringBuilder.StringFormat("{0}texture_raid_info{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        _texture              = ScreenUtility.GetTextureAtFile(imageFilePath, _BGTexture );

        if (null != _texture)
        {
            _BGTexture.mainTexture = _texture;
        }



        // Map IDs 500 to 599 show the world title, and every other ID shows the day title; for
        // example, 512 shows the world title and 499 shows the day title.
        if (_battleMapID >= 500 && _battleMapID < 600 )
        {
            _DayTitle.gameObject.SetActive(false);
            _WorldTitle.gameObject.SetActive(true);
        }
        else
        {
            _DayTitle.gameObject.SetActive(true);
            _WorldTitle.gameObject.SetActive(false);
        }

        _Name.text = TableText.Instance.GetText("raidboss", TableRaid_Boss_Info.Instance.Get(_battleMapID, (int)_siDifficultLevel, _siFloor).strText_RaidBossName );
        _Info.text = TableText.Instance.GetText("raidboss", TableRaid_Boss_Info.Instance.Get(_battleMapID, (int)_siDifficultLevel, _siFloor).strText_RaidBossInfo );

        // The first argument is 0 in every battle info lookup in this class. With no battle info,
        // the battle power label keeps its text and no drop slots are created.
        NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( 0, _battleMapID, _siFloor, (short)_siDifficultLevel );
        
        if( null != battleInfo )
        {
            _EnterLevel.text = battleInfo.i32Recommend_Battlepower.ToString();

            // Entries of zero or less, and IDs with no item info, get no slot, so the slot count
            // can be lower than DropItemList.Count.
            for (int i = 0; i < battleInfo.DropItemList.Count; ++i )
            {
                if( battleInfo.DropItemList[i] <= 0 )
                {
                    continue;
                }

                ITEM_INFO info = ItemManager.Instance.GetItemInfo( (int)battleInfo.DropItemList[i] );

                if( null != info)
                {
                    _CreateItemSlot( info, i );
                }
            }
        }

        // Resets all three buttons and marks the current difficulty, which is whatever level was
        // last chosen, because SetMapID does not reset _siDifficultLevel.
        _InitBtnSprite();

        // Asks the grid to lay out the new slots, then refreshes the scroll view position.
        _uiItemGrid.repositionNow = true;
        _uiScrollView.UpdatePosition();
    }

    /// <summary>
    /// All three buttons get _n for normal and hover and _h for pressed and disabled; then only the
    /// selected difficulty's normal sprite becomes _h, so that button looks pressed.
    /// </summary>
    void _InitBtnSprite()
    {
        _btn_Normal.normalSprite    = "Win_B_BasicBtn02_n";
        _btn_Normal.hoverSprite     = "Win_B_BasicBtn02_n";
        _btn_Normal.pressedSprite   = "Win_B_BasicBtn02_h";
        _btn_Normal.disabledSprite  = "Win_B_BasicBtn02_h";
        
        _btn_Hard.normalSprite      = "Win_B_BasicBtn02_n";
        _btn_Hard.hoverSprite       = "Win_B_BasicBtn02_n";
        _btn_Hard.pressedSprite     = "Win_B_BasicBtn02_h";
        _btn_Hard.disabledSprite    = "Win_B_BasicBtn02_h";

        _btn_VeryHard.normalSprite      = "Win_B_BasicBtn02_n";
        _btn_VeryHard.hoverSprite       = "Win_B_BasicBtn02_n";
        _btn_VeryHard.pressedSprite     = "Win_B_BasicBtn02_h";
        _btn_VeryHard.disabledSprite    = "Win_B_BasicBtn02_h";

        switch ( _siDifficultLevel )
        {
            case Level.Normal:
                _btn_Normal.normalSprite = "Win_B_BasicBtn02_h";
            break;

            case Level.Hard:
                _btn_Hard.normalSprite = "Win_B_BasicBtn02_h";
            break;

            case Level.Veryhard:
                _btn_VeryHard.normalSprite = "Win_B_BasicBtn02_h";

            break;
        }
    }

    /// <summary>
    /// Restores only the normal sprite of the button for the current _siDifficultLevel, so it must
    /// run before the level changes. The pressed and hover sprites set by the Btn handlers are not
    /// touched.
    /// </summary>
    void _ChangeBtnSprites()
    {
        switch ( _siDifficultLevel )
        {
            case Level.Normal:
                _btn_Normal.normalSprite = "Win_B_BasicBtn02_n";
            break;

            case Level.Hard:
                _btn_Hard.normalSprite = "Win_B_BasicBtn02_n";
            break;

            case Level.Veryhard:
                _btn_VeryHard.normalSprite = "Win_B_BasicBtn02_n";

            break;
        }
    }

    void _CreateItemSlot( ITEM_INFO ItemInfo, int idx )
    {
        // The slot prefab is created from resources; if creation fails, no slot is added.
        GameObject instance = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
        
        if (null != instance)
        {
            // Parenting the slot under the grid and resetting its position and scale lets the
            // grid's reposition place it.
            instance.transform.parent = _uiItemGrid.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;

            UIInventory_Item itemIcon = instance.GetComponent<UIInventory_Item>();

            if (null != itemIcon)
            {
                itemIcon.gameObject.layer = (int)TsLayer.VIEW_UI;
                itemIcon.Initialize( eEQUIPITEM_POSTYPE.MAX );

                // A pooled ITEM carries the unique ID, with grade 1, into SetData and is released
                // right after.
                ITEM item       = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();
                item.i32ItemUnique = ItemInfo.i32ItemUnique;
                item.byItemGrade = 1;

                itemIcon.SetData( item, false, false, eEQUIPITEM_POSTYPE.MAX);

                Core.Memory.ObjectPools.Release(item);

                // Only instances that have a UIInventory_Item component are tracked in _itemList.
                _itemList.Add( itemIcon );
            }

            // Removes UIDragObjectClone and makes sure a UIDragScrollView is present, so dragging
            // a slot scrolls the NGUI scroll view.
            Object.Destroy( instance.GetComponent<UIDragObjectClone>() );

            if (null == instance.GetComponent<UIDragScrollView>())
            {
                instance.AddComponent<UIDragScrollView>();
            }
        }
    }

    /// <summary>
    /// Walks DropItemList by index against the existing slots and stops when the slots run out; it
    /// never creates or destroys slots. Each slot it reaches is re-initialized first, so an entry
    /// of zero or less, or one without item info, leaves that slot empty.
    /// </summary>
    void _RenewalItem( NrTableBattleInfo battleInfo )
    {
        if (null == battleInfo)
        {
            return;
        }

        for (int i = 0; i < battleInfo.DropItemList.Count; ++i )
        {
            if ( i >= _itemList.Count)
            {
                break;
            }

            _itemList[i].Initialize(eEQUIPITEM_POSTYPE.MAX);

            if( battleInfo.DropItemList[i] <= 0 )
            {
                continue;
            }

            ITEM_INFO info = ItemManager.Instance.GetItemInfo((int)battleInfo.DropItemList[i]);

            if( null != info)
            {
                ITEM         item = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();
                item.i32ItemUnique = info.i32ItemUnique;
                item.byItemGrade = 1;

                _itemList[i].SetData( item, false, false, eEQUIPITEM_POSTYPE.MAX);

                Core.Memory.ObjectPools.Release(item);
            }
        }

        _uiItemGrid.repositionNow = true;
    }

    /// <summary>
    /// Each difficulty handler runs the same steps in order: restore the old button through
    /// _ChangeBtnSprites, highlight its own button, store the new level, then refresh battle power
    /// and drop slots for that level.
    /// </summary>
    public void BtnNormal()
    {
        _ChangeBtnSprites();

        _btn_Normal.normalSprite    = "Win_B_BasicBtn02_h";
        _btn_Normal.pressedSprite   = "Win_B_BasicBtn02_h";
        _btn_Normal.hoverSprite     = "Win_B_BasicBtn02_h";

        _siDifficultLevel = Level.Normal;

        NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( 0, _battleMapID, _siFloor, (short)_siDifficultLevel );

        if( null != battleInfo )
        {
            _EnterLevel.text = battleInfo.i32Recommend_Battlepower.ToString();
        }

        _RenewalItem( battleInfo );
    }

    public void BtnHard()
    {
        _ChangeBtnSprites();

        _btn_Hard.normalSprite      = "Win_B_BasicBtn02_h";
        _btn_Hard.pressedSprite     = "Win_B_BasicBtn02_h";
        _btn_Hard.hoverSprite       = "Win_B_BasicBtn02_h";

        _siDifficultLevel = Level.Hard;

        NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( 0, _battleMapID, _siFloor, (short)_siDifficultLevel );

        if( null != battleInfo )
        {
            _EnterLevel.text = battleInfo.i32Recommend_Battlepower.ToString();
        }

        _RenewalItem( battleInfo );
    }

    public void BtnVeryHard()
    {
        _ChangeBtnSprites();

        _btn_VeryHard.normalSprite      = "Win_B_BasicBtn02_h";
        _btn_VeryHard.pressedSprite     = "Win_B_BasicBtn02_h";
        _btn_VeryHard.hoverSprite       = "Win_B_BasicBtn02_h";

        _siDifficultLevel = Level.Veryhard;

        NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get(0, _battleMapID, _siFloor, (short)_siDifficultLevel );

        if( null != battleInfo )
        {
            _EnterLevel.text = battleInfo.i32Recommend_Battlepower.ToString();
        }

        _RenewalItem( battleInfo );
    }

    /// <summary>
    /// Closes the form by name and does nothing else; BtnExit behaves the same way.
    /// </summary>
    public void BtnEnter()
    {
        UIFormManager.Instance.CloseUIForm<UIRaid_StageLevelSelect>("Battle_Raid_Enter_Select");
    }

    /// <summary>
    /// On maps whose type is RAID, the form stays open and shows a notify text for 2.5; on any
    /// other map type, the form closes.
    /// </summary>
    public void BtnEnter_MakeParty()
    {
        if (TableBattle_Map_Info.Instance.Get(0, _battleMapID).eMapType == eBATTLE_MAPTYPE.RAID)
        {
            string notifyString = TableText.Instance.GetTextByNotify("177");
            UIFormManager.Instance.OpenNotify(notifyString, 2.5f);
            return;
        }

        UIFormManager.Instance.CloseUIForm<UIRaid_StageLevelSelect>("Battle_Raid_Enter_Select");
    }

    public void BtnExit()
    {
        UIFormManager.Instance.CloseUIForm<UIRaid_StageLevelSelect>("Battle_Raid_Enter_Select");
    }
}
