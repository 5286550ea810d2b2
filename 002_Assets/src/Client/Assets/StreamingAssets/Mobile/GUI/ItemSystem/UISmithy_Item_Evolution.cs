/*
 * An evolution screen built from an evolution window and a material window. Init creates both once
 * and wires the material window's change callback, so a selected material ID goes on to the
 * evolution window. The entry points SetSelectItem, SetSelectItem_ShortCut and OnClick_Hero each
 * reset both windows and open the form. They then give the item to the evolution window and build
 * the material list from it. Closing returns the smithy to item selection in the hero state,
 * unless the item-make cutscene is visible.
 */
using System;
using UnityEngine;
using Teldetec.COMMON;
using Teldetec.Memory;
using foundation;

public class UISmithy_Item_Evolution : UIForm
{
    private UIButton _btnHelpInfo;

    private UISmithy_Item_Evolution_EvolutionWindow_CMovePanel _uiEvolutionWindow;
    private UISmithy_Item_Evolution_MaterialWindow_CMovePanel _uiMaterialWindow;

    #region UIForm's Virtual Methods
    public override void Init()
    {
        base.Init();

        if(_uiEvolutionWindow == null)
        {
            _uiEvolutionWindow = new UISmithy_Item_Evolution_EvolutionWindow_CMovePanel();
        }
        if(_uiMaterialWindow == null)
        {
            _uiMaterialWindow = new UISmithy_Item_Evolution_MaterialWindow_CMovePanel();
        }

        // The callback is assigned before Init, so it is in place before any material list is
        // built.
        _uiMaterialWindow.OnChangeMaterial = _onChangeMaterial;

        _uiEvolutionWindow.Init(this);
        _uiMaterialWindow.Init(this);
    }
    public override void Open()
    {
        // Both panels are shown immediately, the title's back button leads to _onClose, and the
        // form is registered as a popup.
        base.Open();

        _uiEvolutionWindow.ShowDirect();
        _uiMaterialWindow.ShowDirect();

        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("2108"),
                   new UIPanelTitle.ClickDelegateBack(_onClose), gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);

        UIFormManager.Instance.AddUIPopupList(this, true);
    }

    public override void BindUIControls()
    {
        this.BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
    }
    #endregion UIForm's Virtual Methods

    #region Event Handler
    /// <summary>
    /// Always returns to the hero inventory state, unlike the dismantle form, which asks the select
    /// form.
    /// </summary>
    private void _onClose()
    {
        Close();

        UIIndoorSmithy uiIndoorSmithy =
             UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if (uiIndoorSmithy != null)
        {
            UIFormManager.Instance.MoveBackTitle();
            uiIndoorSmithy.Back_ItemSelect(UISmithy_Item_Select2.eINVEN_STATE.eHero);
        }
    }
    #region TsUIBase's Virtual Methods
    /// <summary>
    /// While the item-make cutscene is visible, it clears the title's BackClick, sets Closing to
    /// false and returns, so the form stays open. Otherwise it leaves through _onClose.
    /// </summary>
    public override void CallbackClose()
    {
        UICutScene_ItemMake uiItemMake = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
        if (uiItemMake != null
            && uiItemMake.Visible == true)
        {
            UIPanelTitle uipanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (uipanelTitle != null)
            {
                uipanelTitle.BackClick = false;
            }

            Closing = false;
            return;
        }

        _onClose();
    }
    #endregion TsUIBase's Virtual Methods
    #endregion Event Handler

    #region Method
    public void Initialize()
    {
        _uiEvolutionWindow.Initialize();
        _uiMaterialWindow.Initialize();
    }

    public void SetSelectItem_ShortCut(ITEM Item)
    {
        // Both windows are reset before the form opens, so the previous item and material are not
        // shown.
        Initialize();
        Open();

        _uiEvolutionWindow.SetSelectItem(Item);
        _uiMaterialWindow.SetMaterialItemList(Item);
    }

    public void SetSelectItem(ITEM clItem)
    {
        Initialize();
        Open();

        _uiEvolutionWindow.SetSelectItem(clItem);
        _uiMaterialWindow.SetMaterialItemList(clItem);
    }

    public void OnClick_Hero(Int64 i64HeroID, ITEM clItem)
    {
        Initialize();
        Open();

        _uiEvolutionWindow.OnClick_Hero(i64HeroID, clItem);
        _uiMaterialWindow.SetMaterialItemList(clItem);
    }

    #region Event Handler
    /// <summary>
    /// Receives 0 when the material selection is cleared and passes it on unchanged.
    /// </summary>
    private void _onChangeMaterial(Int64 i64ItemID)
    {
        Debug.LogError("_onChangeMaterial("+ i64ItemID + ")");
        _uiEvolutionWindow.SetMaterialItem(i64ItemID);
    }
    #endregion Event Handler

    public bool IsMaterialItem(int i32ItemUnique)
    {
        return _uiEvolutionWindow.IsMaterialItem(i32ItemUnique);
    }
    #endregion Method

    private void BtnClick_HelpInfo()
    {
        // Opens the help form and, if it loads, shows help entry 504 in it.
        UIHelpInfo uiHelp = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiHelp != null)
        {
            uiHelp.OpenHelpInfo(504, false);
        }
    }
}
