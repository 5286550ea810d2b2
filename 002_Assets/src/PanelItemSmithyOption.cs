/*
 * Runs the smithy option screen as a form that drives two move panels, an option window and a
 * material window. Init creates any missing panel, routes the material window's change callback
 * into the option window and initializes both with this form. SetSelectItem and OnClick_Hero reset
 * both panels, open the form and hand the chosen item to each one. Closing returns to the indoor
 * smithy's item selection, unless the item-make cutscene is showing, in which case the close is
 * cancelled.
 */
using System.Diagnostics;
using Teldetec.COMMON;
using UnityEngine;

public class UISmithy_Item_Option : UIForm
{
    private UIButton                    _btnHelpInfo;

    private UISmithy_Item_Option_OptionWindow_CMovePanel _uiOptionWindow;
    private UISmithy_Item_Option_MaterialWindow_CMovePanel _uiMaterialWindow;

    /////////////////////////////////////////////////////////////////

    public override void Init()
    {
        base.Init();


        if (_uiOptionWindow == null)
        {
            _uiOptionWindow = new UISmithy_Item_Option_OptionWindow_CMovePanel();
        }

        if (_uiMaterialWindow == null)
        {
            _uiMaterialWindow = new UISmithy_Item_Option_MaterialWindow_CMovePanel();
        }




        // A material picked in the material window reaches the option window through
        // _onChangeMaterial.
        _uiMaterialWindow.OnChangeMaterial = _onChangeMaterial;


        _uiOptionWindow.Init(this);
        _uiMaterialWindow.Init(this);
    }

    public override void Open()
    {
        base.Open();


        _uiOptionWindow.ShowDirect();
        _uiMaterialWindow.ShowDirect();


        // A new title bar is opened only when none is registered under this form's game object
        // name.
        if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
        {
            UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("2157"), _onClose, this.gameObject.name);
        }

        UIFormManager.Instance.AddUIPopupList(this, true);

        User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.OPTION_SMITHY);
    }

    public override void BindUIControls()
    {
        this.BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnHelpInfo, this.BtnClick_HelpInfo);
    }


    private void _onClose()
    {
        Close();

        // If the indoor smithy form is not found, the form just closes and no back navigation
        // happens.
        UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uiIndoorSmithy != null)
        {
            UIFormManager.Instance.MoveBackTitle();

            // Falls back to the hero inventory state when the item select form cannot be found.
            UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero;
            UISmithy_Item_Select2 uiSmithyItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>( "Lobby_Smithy_Item_Select" );
            if (uiSmithyItemSelect != null)
            {
                eInvenState = uiSmithyItemSelect.GetItemInvenState(_uiOptionWindow.GetSelectedItem);
            }
            uiIndoorSmithy.Back_ItemSelect(eInvenState);
        }
    }

    public override void CallbackClose()
    {
        UICutScene_ItemMake uiItemMakeCutScene = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
        // While the item-make cutscene is visible, the close is cancelled: the title's back click
        // is cleared, Closing is reset and _onClose does not run.
        if(uiItemMakeCutScene != null && uiItemMakeCutScene.gameObject.activeSelf == true)
        {
			UIPanelTitle uiPanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if(uiPanelTitle != null)
			{
				uiPanelTitle.BackClick = false;
			}


			Closing = false;
            return;
        }

        _onClose();
    }

    public void Initialize()
    {
        _uiOptionWindow.Initialize();
        _uiMaterialWindow.Initialize();
    }

    public void SetSelectItem(ITEM clItem)
    {
        // Both panels are reset and the form is opened before the item is handed to them.
        Initialize();
        Open();

        _uiOptionWindow.SetSelectItem(clItem);
        _uiMaterialWindow.SetMaterialItemList(clItem);

    }

    public void OnClick_Hero(long i64HeroID, ITEM clItem)
    {
        // A null item, or one whose unique is zero or negative, is ignored and the form stays
        // unopened.
        if (clItem == null || clItem.i32ItemUnique <= 0)
        {
            return;
        }

        Initialize();
        Open();

        _uiOptionWindow.OnClick_Hero(i64HeroID, clItem);
        _uiMaterialWindow.SetMaterialItemList(clItem);



    }

	void _onChangeMaterial(long i64ItemID)
	{
		UnityEngine.Debug.LogError("_onChangeMaterial(" + i64ItemID + ")");

        _uiOptionWindow.SetMaterialItem(i64ItemID);

        
	}


    /////////////////////////////////////////////////////////////////


    public bool IsMaterialItem(int i32ItemUnique)
    {
        // The answer comes from the option window's state.
        return _uiOptionWindow.IsMaterialItem(i32ItemUnique);
    }



    public void InitOptionButton(ITEM _Item)
    {
        _uiOptionWindow.SetOptionButton(_Item);
    }


    #region Buttons

    #region << HELP >>

    void BtnClick_HelpInfo()
    {
        UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiHelpInfo != null)
        {
            uiHelpInfo.OpenHelpInfo(507, false);
        }
    }

    #endregion

    #endregion


}
