/*
 * Plays a short item-creation cut scene over a background form, then hands the made item to a
 * follow-up popup. Open resets the stored item data, so StartDirectItemGet must be called after
 * Open. That method records the item, user and result, looks up the item's table info and starts
 * the effect. ShowEffect spawns the effect and, three seconds later through Invoke, runs either
 * the guild or the smithy finisher, which opens a detail or explain popup and closes this form.
 * Close destroys the effect and hides the background.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using MelreLix;

public class UICutScene_ItemMake : UIForm
{
    /// <summary>
    /// Parent for the spawned effect; BindUIControls fills it and ShowEffect needs it.
    /// </summary>
    private Transform _anchorCenter;

    /// <summary>
    /// Holds the live effect so Close can destroy it; null when none is showing.
    /// </summary>
    private SFXEffect	_sfxEffect;

    public UICutScene_ItemMake()
    {
    }

    /// <summary>
    /// Filled through AddItem in StartDirectItemGet and read by the finishers after the delay;
    /// reset on each Open.
    /// </summary>
    Teldetec.COMMON.ITEM _clItem = new Teldetec.COMMON.ITEM();
    ITEM_INFO _clItemInfo = new ITEM_INFO();
    /// <summary>
    /// Compared with the local user's ID to choose which guild result callback runs.
    /// </summary>
    long _i64UserID = 0;
    /// <summary>
    /// Server result code, cast to eRESULT when passed on.
    /// </summary>
    int _i32AckResult = 0;
    bool _isInGuild = false;
    /// <summary>
    /// Count passed to the explain popup in the smithy path.
    /// </summary>
    long _i64Count_MakedItem = 0;

    public override void BindUIControls()
    {
        BindControl(ref _anchorCenter, "Anchor_Center");
    }

	public override void BindUIEvents()
	{
	}
	
	public override void Open()
	{
		base.Open();

        // Clears data from any earlier run; anything passed in before Open would be lost here.
        _initialize();

		// 이 연출은 나머지 부분은 다 감추고 해야하므로
		UIFormManager.Instance.OpenUIForm<UICutScene_BG>("Lobby_Direct_BG");
	}

	public override void Close()
	{
		base.Close();

		// The effect is destroyed whenever the form closes, whichever finisher led here.
		if( _sfxEffect != null ) {
			Destroy( _sfxEffect.gameObject );
			_sfxEffect = null;
		}

		UIFormManager.Instance.CloseUIForm<UICutScene_BG>("Lobby_Direct_BG");
	}

    private void _initialize()
    {
        _clItem.Init();
        _clItemInfo.Init();

        _i64UserID = 0;
        _i32AckResult = 0;
        _isInGuild = false;
        _i64Count_MakedItem = 0;
    }

    public void StartDirectItemGet(ITEM clItem, long i64UserID, int i32Result, bool isInGuild, long i64Count_MakedItem)
    {
        // A null item returns before any effect or timer starts, so nothing here closes the form.
        if (null == clItem)
        {
            return;
        }

        _i64UserID = i64UserID;
        _i32AckResult = i32Result;
        _clItem.AddItem(clItem);
        _isInGuild = isInGuild;
        _i64Count_MakedItem = i64Count_MakedItem;

        // Table info is looked up by the item's unique ID; without it no effect plays and neither
        // finisher is scheduled.
        ITEM_INFO iteminfo = ItemManager.Instance.GetItemInfo(clItem.i32ItemUnique);

        if (null != iteminfo)
        {
            _clItemInfo.SetItemInfo(ref iteminfo);
            ShowEffect();
        }
    }

	public void ShowEffect()
	{
        SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_DIRECT_GUILDITEM" );
		
		// Kept in the field so Close can destroy it; the callback positions it once created.
		SFXEffect effect = _sfxEffect = EffectManager.Instance.CreateEffect( data, _EffectCallback );
		effect.transform.localScale = Vector3.one;

        if (true == _isInGuild)
        {
            // Invoke names the method as a string, so renaming either finisher stops it from
            // running without a compile error.
            Invoke("_finishItemMakeEffect_InGuild", 3.0f);
        }
        else
        {
            Invoke("_finishItemMakeEffect_InSmithy", 3.0f);
        }
	}
	
	private void _EffectCallback( SFXEffect sfxEffect )
	{
		// 부모 바꾸고
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;

		// 좌표 보정
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		// Setting the world position after the local one leaves the effect at the world origin,
		// whatever its parent.
		sfxEffect.transform.position = Vector3.zero;
		
		// 레이어 조정
		ResourcesUtility.SetLayerRecursively( sfxEffect.gameObject, (int)TsLayer.VIEW_UI );
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3042);
    }

    void _finishItemMakeEffect_InGuild()
    {
        UIGuild_ProduceSelect itemProduceSelect = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>("Guild_ProduceSelect");

        // When the stored ID matches the local user, the item is the player's own; otherwise a
        // guild member made it and a different result method is called.
        if (_i64UserID == User.Instance.UserID)
        {            
            // MyMakeItemResult
            if (null != itemProduceSelect)
            {
                itemProduceSelect.ResultMyMakeItemComplete((eRESULT)_i32AckResult);
            }
        }
        else
        {
            // OtherMemberMakedItemResult
            if (null != itemProduceSelect)
            {
                itemProduceSelect.ResultMemberMakeItemComplete((eRESULT)_i32AckResult);
            }
        }

        _openItemDetailPopup();

        Close();
    }

    void _finishItemMakeEffect_InSmithy()
    {
        _openItemExplainPopup();

        Close();
    }

    void _openItemDetailPopup()
    {
        UIItemDetailViewManager itemDetail = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");

        if (null != itemDetail)
        {
            // Equip slot comes from the item type in the looked-up info; weapon type and the
            // trailing zero are passed as fixed values.
            itemDetail.SetInfo(_clItem, Define_Item.GetEquipPosTypeByItemType(_clItemInfo.eItemType), eWEAPON_TYPE.WEAPON_NONE,
                               UIItemDetailViewManager.eWINDOW_STATE.SMITHY, UIItemDetailViewManager.eWindowPosition.eNormal, eUI_FORM.SMITHY_DIRECTION, 0);
        }
    }

    void _openItemExplainPopup()
    {
        UIItemExplain itemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain");

        if (null != itemExplain)
        {
            // The smithy path shows the item by its unique ID plus the made count rather than the
            // full item data.
            itemExplain.SetItemInfoByItemUnique(_clItemInfo.i32ItemUnique, _i64Count_MakedItem);
        }
    }

}
