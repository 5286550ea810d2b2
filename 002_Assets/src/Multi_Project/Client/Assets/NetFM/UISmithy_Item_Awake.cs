/*
 * Runs the item awakening screen as a UIForm that owns two panels. The awake panel shows the base
 * item, its required materials, the gold cost and a result preview. The material panel lists
 * candidate materials. Init creates both panels and wires the material panel's OnChangeMaterial
 * and OnChangeStamp callbacks so that picked item IDs are forwarded into the awake panel.
 * SetSelectItem and OnClick_Hero each reset both panels, open the form and then load the chosen
 * item into both. Closing goes back to the indoor smithy's item select list, unless the item-make
 * cut scene is showing.
 */
using UnityEngine;

using Teldetec.Memory;
using PROTOCOL.GAME;
using Teldetec.Framework.Stage;
using foundation;
using PROTOCOL;
using Teldetec.COMMON;


/// <summary>
/// 강화 창
/// </summary>
public class UISmithy_Item_Awake : UIForm
{
    #region UI Connect Button
    private UIButton        _btnHelpInfo;       // 도움말.
    #endregion

	#region UI Connect Window
	private UISmithy_Item_Awake_AwakeWindow_CMovePanel		_uiAwakeWindow;		// 각성 정보 창.
	private UISmithy_Item_Awake_MaterialWindow_CMovePanel	_uiMaterialWindow;	// 재료 정보 창.
    #endregion UI Connect Window

    #region UI Method

    public override void Init()
    {
        base.Init();

		// UI 컨트롤 생성.
		if( _uiAwakeWindow == null ){ _uiAwakeWindow = new UISmithy_Item_Awake_AwakeWindow_CMovePanel(); }
		if( _uiMaterialWindow == null ){ _uiMaterialWindow = new UISmithy_Item_Awake_MaterialWindow_CMovePanel(); }

        // These callbacks are how material picks reach the awake panel. They are assigned before
        // either panel's Init, so they are in place before any selection can happen.
        _uiMaterialWindow.OnChangeMaterial = _onChangeMaterial;
        _uiMaterialWindow.OnChangeStamp = _onChangeStamp;

		// The awake panel's Init returns early once it has bound, so calling Init again does not
		// rebind controls or create its slot prefabs a second time.
		_uiAwakeWindow.Init( this );
		_uiMaterialWindow.Init( this );
    }

    public override void Open()
    {
        base.Open();

		_uiAwakeWindow.ShowDirect();
		_uiMaterialWindow.ShowDirect();

        // 타이틀 그림
        UIFormManager.Instance.OpenNewTitle(
                  foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2133")
                , new UIPanelTitle.ClickDelegateBack(_onClose)
                , gameObject.name
                , string.Empty
                , UIPanelTitle.eNotifyTransformePosition.eLeft);

        UIFormManager.Instance.AddUIPopupList(this, true);
    }
	#endregion UI Method

    #region UI Bind,Control,Events

    public override void BindUIControls()
    {
        BindControl(ref _btnHelpInfo,			"Btn_HelpInfo");        // 도움말.
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnHelpInfo,         new EventDelegate.Callback(BtnClick_HelpInfo));
    }

	// Close.
    private void _onClose()
    {
        // The form is closed first. The smithy title and item select list are restored only when
        // the indoor smithy form can be found.
        Close();
        UIIndoorSmithy UISmithyxxxIndoor = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (UISmithyxxxIndoor != null)
        {
            UIFormManager.Instance.MoveBackTitle();

			// 선택한 아이템의 Inven Type을 찾는다.
			UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero;

			// If the item select form is not found, the inventory state stays eHero.
			UISmithy_Item_Select2 _uiItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>( "Lobby_Smithy_Item_Select" );
			if( _uiItemSelect != null ){ eInvenState = _uiItemSelect.GetItemInvenState( _uiAwakeWindow.GetSelectedItem ); }

			UISmithyxxxIndoor.Back_ItemSelect( eInvenState );
        }
    }

	// Back 키.
	public override void CallbackClose()
	{
        // 아이템 제작 연출 구분
        UICutScene_ItemMake itemMakeCutScene = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
        // While the item-make cut scene is visible, the back key is swallowed. The title's
        // BackClick flag is cleared and Closing is reset, so this form stays open.
        if (itemMakeCutScene != null && itemMakeCutScene.Visible == true)
        {
            UIPanelTitle PanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (PanelTitle != null)
                PanelTitle.BackClick = false;

            Closing = false;
            return;
        }

		// Otherwise the back key takes the same path as the title's back button.
		_onClose();
	}

    /// <summary>
    /// Clears both panels. Every selection path calls this before Open, so no earlier item,
    /// material or cost carries over.
    /// </summary>
    public void Initialize()
    {
		_uiAwakeWindow.Initialize();
		_uiMaterialWindow.Initialize();		
    }

    // 아이템을 재료로 사용할 수 있는 상태에서 넘어 왔을 경우 Callback.
    public void SetSelectItem( ITEM clItem )
    {
        // A hero ID is nonzero here only after a previous OnClick_Hero. In that case the item is
        // reloaded as that hero's equipped item, which keeps the hero ID. Otherwise a plain
        // selection clears it.
        if( _uiAwakeWindow.i64HeroID > 0 )      { OnClick_Hero( _uiAwakeWindow.i64HeroID, clItem ); }
        else                                    { _setSelectItem( clItem ); }
    }

    // 아이템 강화에서 바로 넘어올 경우 Callback.
    public void SetSelectItem( UIInventory_Item uiInventoryItem )
    {
        _setSelectItem( uiInventoryItem.Item );
    }

    // 아이템 정보를 세팅.
    private void _setSelectItem( ITEM clItem )
    {
        // Reset first, then open, then load data. The awake panel must fill its required material
        // uniques before the material panel builds its list for the same item.
        Initialize();

        Open();

        _uiAwakeWindow.SetSelectItem( clItem );        
        _uiMaterialWindow.SetMaterialItemList( clItem );
    }

    // 영웅의 아이템 슬롯을 클릭 했을 경우.
    public void OnClick_Hero( long i64HeroID, ITEM clItem )
    {
        Initialize();

        Open();

        _uiAwakeWindow.OnClick_Hero( i64HeroID, clItem );
        _uiMaterialWindow.SetMaterialItemList( clItem );
    }

    // 재료 아이템 선택했을 때 콜백.
    void _onChangeMaterial( long i64ItemID )
    {
        // Called by the material panel with the chosen item's ID. The awake panel then refreshes
        // counts, result preview and cost.
        _uiAwakeWindow.SetMaterialItem( i64ItemID );
    }

    void _onChangeStamp( long i64ItemID )
    {
        // The stamp path refreshes only the stamp count and the explanation label, not the cost or
        // result.
        _uiAwakeWindow.SetStampItem( i64ItemID );
    }

    // 해당 고유번호가 재료 창에 포함된 건지 세팅.
    public bool IsMaterialItem( int i32ItemUnique )
    {
        // True when the unique matches either the required material unique or the required stamp
        // unique of the current base item.
        return _uiAwakeWindow.IsMaterialItem( i32ItemUnique );
    }
    #endregion
     //---------------------------- 버튼 클릭 -------------------------------------

    void BtnClick_HelpInfo()
    {
        // OpenHelpInfo is called only when the help form was obtained.
        UIHelpInfo HelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>( "Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)" );
        if (HelpInfo != null)
            HelpInfo.OpenHelpInfo(505, false);				
    }
}
