/*
 * Form for set change that hosts an option panel and a material panel and coordinates them. `Init`
 * creates both panels and wires material changes to the option panel. `SetSelectItem` and
 * `OnClick_Hero` reset the panels, open the form and then fill both panels with the chosen item.
 * Closing returns to the smithy's item selection, with the inventory state taken from the selected
 * item.
 */
using UnityEngine;
using Teldetec.Framework.Stage;

using foundation;
using Teldetec.Memory;
using COMMON = Teldetec.COMMON;

public class UISmithy_SetChange : UIForm {
    private UIButton _btnHelpInfo;
    private UISmithy_SetChange_CMovePanel            _uiOptionWindow;
    private UISmithy_SetChange_MaterialWindow_CMovePanel _uiMaterialWindow;

    /// <summary>
    /// Static, so its value is shared by every instance and persists between openings; -1 means no
    /// hero was chosen.
    /// </summary>
    public static long _i64HeroID = -1;

	
    //--------------------------------------------------------------------------
    public override void Init() {
        base.Init();

        if (this._uiOptionWindow == null)
            this._uiOptionWindow = new UISmithy_SetChange_CMovePanel();

        if (this._uiMaterialWindow == null)
            this._uiMaterialWindow = new UISmithy_SetChange_MaterialWindow_CMovePanel();

        // The callback is assigned before the material panel's `Init` runs.
        _uiMaterialWindow.OnChangeMaterial = _onChangeMaterial;

        this._uiOptionWindow.Init(this);
        this._uiMaterialWindow.Init(this);
    }

    public override void Open()
    {
        base.Open();

        this._uiOptionWindow.ShowDirect();
        this._uiMaterialWindow.ShowDirect();

        UIFormManager.Instance.AddUIPopupList(this, true);

		User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT, COMMON.eItem_Type.EQUIP);
		
		// The title bar's close action routes to `_onClose`, the same path as `CallbackClose`.
		UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("2338"), () => _onClose(), gameObject.name);

		UIFormManager.Instance.AddUIPopupList(this, true);
    }
	
	public void OpenNewTitle() {

	}

    //--------------------------------------------------------------------------
    public override void BindUIControls()
    {
        BindControl(ref this._btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        BindEvent(this._btnHelpInfo, BtnClick_HelpInfo);
    }

    /// <summary>
    /// Closes this form first. Only if the smithy form exists does it step back the title and
    /// resume item selection, using `eHero` when the selection form cannot be found.
    /// </summary>
    private void _onClose()
    {
        Close();

        // 재료창 닫기
        UIIndoorSmithy blackSmith = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (blackSmith != null)
        {
            UIFormManager.Instance.MoveBackTitle();

            UISmithy_Item_Select2.eINVEN_STATE _state = UISmithy_Item_Select2.eINVEN_STATE.eHero;

            UISmithy_Item_Select2 select = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
            if(select != null)
            {
                _state = select.GetItemInvenState(this._uiOptionWindow.GetSelectedItem);
            }

            blackSmith.Back_ItemSelect(_state);
        }
    }

    /// <summary>
    /// While the item-make cut scene is active, closing is cancelled: `Closing` is reset and the
    /// title's back click is disabled.
    /// </summary>
    public override void CallbackClose()
    {
        UICutScene_ItemMake temp = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");

        if (temp != null && temp.gameObject.activeSelf)
        {
            UIPanelTitle uititle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (uititle != null)
                uititle.BackClick = false;

            Closing = false;
            return;
        }

        _onClose();
    }

	
    public void Initialize() {
        this._uiOptionWindow.Initialize();
        this._uiMaterialWindow.Initialize();
    }

    public void SetSelectItem(COMMON.ITEM clItem)
    {
        // Reset because this selection does not come from a hero.
        _i64HeroID = -1;

        this.Initialize();
        // The form is opened before the panels are filled, so `Open` runs on the reset panels.
        this.Open();

        // 왼쪽, 오른쪽 창을 알맞게 셋팅
        this._uiOptionWindow.SetSelectItem(clItem);
        this._uiMaterialWindow.SetMaterialItemList(clItem);
    }

    public void OnClick_Hero(long i64HeroID, COMMON.ITEM clItem)
    {
        // Stored before the item is checked, so an invalid item still updates the hero ID.
        _i64HeroID = i64HeroID;

        if (clItem == null || clItem.i32ItemUnique <= 0)
            return;

        this.Initialize();
        this.Open();

        this._uiOptionWindow.OnClick_Hero(i64HeroID, clItem);
        this._uiMaterialWindow.SetMaterialItemList(clItem);
    }

    private void _onChangeMaterial(long i64ItemID)
    {
        UnityEngine.Debug.LogError("_onChangeMaterial(" + i64ItemID + ")");

        this._uiOptionWindow.SetMaterialItem(i64ItemID);
    }

    /// <summary>
    /// Defers to the option panel, which decides which item uniques count as materials.
    /// </summary>
    public bool IsMaterialItem(int i32ItemUnique)
    {
        return _uiOptionWindow.IsMaterialItem(i32ItemUnique);
    }

	public void InitOptionButton(COMMON.ITEM _Item)
	{
		_uiOptionWindow.SetOptionButton(_Item);	
	}

    //------------------------------------------------------------------------------
    private void BtnClick_HelpInfo()
    {
        // Opens the shared help form at the entry with this number.
        UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
        if (uiHelpInfo != null)
            uiHelpInfo.OpenHelpInfo(507);
    }
}
