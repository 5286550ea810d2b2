/*
 * A form that hosts the dismantle panel. Init creates the panel once and initializes it with this
 * form. Open adds a title bar when this object has none yet, then opens the panel. The back
 * button, CallbackClose and closing the result popup all end in _onClose. _onClose closes the form
 * and returns the smithy to item selection, in the inventory state that matches the dismantled
 * item.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UISmithy_Item_Dismantle : UIForm
{
    private UISmithy_Item_Dismantle_CMovePanel _uiSmithyItemDismantle_CmovePanel;

    #region UIForm's Virtual Methods
    public override void BindUIControls()
    {
    }

    public override void BindUIEvents()
    {
    }

    public override void Init()
    {
        base.Init();

        // The panel object is created once and reused; its own Init ignores calls after the first.
        if(_uiSmithyItemDismantle_CmovePanel == null)
        {
            _uiSmithyItemDismantle_CmovePanel = new UISmithy_Item_Dismantle_CMovePanel();
        }
        _uiSmithyItemDismantle_CmovePanel.Init(this);
    }

    public override void Open()
	{
		base.Open();

        // The title is added only when the manager holds no title data under this object's name,
        // so reopening does not stack titles.
        if (UIFormManager.Instance.IsTitleGameObjectData(gameObject.name) == false)
        {
            UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("2355"),
                                                new UIPanelTitle.ClickDelegateBack(this._onClose), gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
        }

        _uiSmithyItemDismantle_CmovePanel.Open();
    }

    public override void Close()
    {
        base.Close();

        _uiSmithyItemDismantle_CmovePanel.Close();
    }
    #endregion UIForm's Virtual Methods
    #region Event Handler
    /// <summary>
    /// Runs only when the smithy form can be obtained. It pops the title, then asks the item-select
    /// form which inventory state holds the dismantled item. eHero is used when that form is not
    /// found.
    /// </summary>
    public void _onClose()
	{
        Close();

        UIIndoorSmithy uiIndoorSmithy =
               UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uiIndoorSmithy != null)
        {
            UIFormManager.Instance.MoveBackTitle();

            UISmithy_Item_Select2.eINVEN_STATE eState = UISmithy_Item_Select2.eINVEN_STATE.eHero;

            UISmithy_Item_Select2 uiSmithyItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
            if (uiSmithyItemSelect != null)
            {
                eState = uiSmithyItemSelect.GetItemInvenState(_uiSmithyItemDismantle_CmovePanel.Item_Dismantle);
            }

            uiIndoorSmithy.Back_ItemSelect(eState);
        }
    }

    public override void CallbackClose()
    {
        base.CallbackClose();

        _onClose();
    }
    #endregion Event Handler

    #region Method
    /// <summary>
    /// Opening the panel resets its item and widgets before the new item is copied in.
    /// </summary>
    public void SetDismantleItem(ITEM clItem)
    {
        _uiSmithyItemDismantle_CmovePanel.Open();
        _uiSmithyItemDismantle_CmovePanel.SetDismantleItem(clItem);
    }

    #region Result
    /// <summary>
    /// A null result returns without opening the popup, so the form stays open.
    /// </summary>
    public void SetResultItem(cl_ITEM_DATA clItemData)
    {
        if(clItemData == null)
        {
            return;
        }

        UILuckyRoulette_ItemGet uiItemGet =
            UIFormManager.Instance.GetUIForm<UILuckyRoulette_ItemGet>("Inn_LuckyRoulette_ItemGet", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if (uiItemGet != null)
        {
            uiItemGet.SetItem(clItemData);
            uiItemGet.Open();
            // Closing the reward popup closes this form too, through _onClose.
            uiItemGet.OnClickClose = _onResultItemClose;
        }
    }

    private void _onResultItemClose()
    {
        _onClose();
    }
    #endregion Result
    #endregion Method
}
