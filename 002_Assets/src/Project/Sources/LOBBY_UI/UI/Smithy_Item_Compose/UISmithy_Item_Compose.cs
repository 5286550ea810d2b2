/*
 * Hosts the item compose screen, which has a compose panel and a material panel that it creates
 * and sets up only once. The entry points SetSelectItem and OnClick_Hero reset both panels, open
 * the form and then pass the chosen item to each panel. When the material panel reports a new
 * material ID, _onChangeMaterial forwards it to the compose panel. Closing returns to the smithy's
 * item select screen, but is refused while the item-make cut-scene form is visible.
 */
using System;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UISmithy_Item_Compose : UIForm
{
	// Define PRIVATE VARIABLE
	private UIButton _btnHelpInfo = null;

	// Define UI Control
	// CMoves
	private UISmithy_Item_Compose_ComposeWindow_CMovePanel _uiComposeWindow = null;
	private UISmithy_Item_Compose_MaterialWindow_CMovePanel _uiMaterialWindow = null;


	// Funtions
	public override void Init()
	{
		base.Init();

		// The panels are created only once, so later Init calls keep the existing instances.
		if (_uiComposeWindow == null)
		{
			_uiComposeWindow = new UISmithy_Item_Compose_ComposeWindow_CMovePanel();
		}

		if (_uiMaterialWindow == null)
		{
			_uiMaterialWindow = new UISmithy_Item_Compose_MaterialWindow_CMovePanel();
		}

		// The callback is wired before the panels are initialized.
		_uiMaterialWindow.OnChangeMaterial = _onChangeMaterial;

		_uiComposeWindow.Init(this);
		_uiMaterialWindow.Init(this);
	}

	public override void Open()
	{
		base.Open();

		// The item select form is closed when this screen opens.
		UIFormManager.Instance.CloseUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");

		_uiComposeWindow.ShowDirect();
		_uiMaterialWindow.ShowDirect();
		// _onClose is passed as the title's back callback, so the back action uses the same close
		// path.
		UIFormManager.Instance.OpenNewTitle( TableText.Instance.GetTextByInterface("2107"),
											 _onClose,
											 gameObject.name,
											 string.Empty,
											 UIPanelTitle.eNotifyTransformePosition.eLeft );

		UIFormManager.Instance.AddUIPopupList(this, true);
	}
	
	public override void BindUIControls()
	{
		BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
	}

	private void _onClose()
	{
		Close();


		// The title moves back and the item select returns to the hero state only when the indoor
		// smithy form is found.
		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy",
																						"UI Root (2D)",
																						TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy != null)
		{
			UIFormManager.Instance.MoveBackTitle();
			uiIndoorSmithy.Back_ItemSelect(UISmithy_Item_Select2.eINVEN_STATE.eHero);
		}
	}

	public override void CallbackClose()
	{
		UICutScene_ItemMake uics = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
		if( uics != null &&
			uics.Visible == true )
		{
			UIPanelTitle title  = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if( title != null )
			{
				// While the cut-scene is showing, the title's back flag is cleared and Closing is
				// reset, so the form stays open.
				title.BackClick = false;
			}

			Closing = false;
			return;
		}

		_onClose();
	}

	public void Initialize()
	{
		_uiComposeWindow.Initialize();
		_uiMaterialWindow.Initialize();
	}

	public void SetSelectItem( ITEM clItem )
	{
		// The panels are reset before Open and before the new item is set, so nothing from an
		// earlier selection remains.
		Initialize();
		Open();

		_uiComposeWindow.SetSelectItem(clItem);
		_uiMaterialWindow.SetMaterialItemList(clItem);
	}

	public void OnClick_Hero( Int64 i64HeroID, ITEM clItem )
	{
		Initialize();
		Open();

		_uiComposeWindow.OnClick_Hero(i64HeroID, clItem);
		_uiMaterialWindow.SetMaterialItemList(clItem);
	}

	/// <summary>
	/// Material picks from the material panel reach the compose panel here.
	/// </summary>
	private void _onChangeMaterial(Int64 i64ItemID)
	{
		Debug.LogError("_onChangeMaterial(" + i64ItemID + ")");
		_uiComposeWindow.SetMaterialItem(i64ItemID);
	}

	void BtnClick_HelpInfo()
	{
		UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");

		if (null != uiHelpInfo)
		{
			uiHelpInfo.OpenHelpInfo(503, false);
		}
	}
}
