using UnityEngine;

/// <summary>
/// The smithy form that dismantles a stone into lower ones ("Smithy_Stone_Dismantle"): the stone list on one side,
/// the dismantle panel on the other; choosing a stone in the list sets it in the dismantle panel.
/// Built as its twin UISmithy_Stone_Evolution is.
/// </summary>
public class UISmithy_Stone_Dismantle : UIForm
{
	private UIButton _btnHelpInfo = null;

	private UISmithy_Stone_Dismantle_MaterialList_CMovePanel _uiStoneDismantle_MaterialList = null;
	private UISmithy_Stone_Dismantle_Compose_CMovePanel _uiStoneDismantle_Compose = null;

	public override void BindUIControls()
	{
		this.BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnHelpInfo, new EventDelegate.Callback(BtnClick_HelpInfo));
	}

	public override void Init()
	{
		base.Init();

		if (_uiStoneDismantle_MaterialList == null)
		{
			_uiStoneDismantle_MaterialList = new UISmithy_Stone_Dismantle_MaterialList_CMovePanel();
			_uiStoneDismantle_MaterialList.Init(this);
		}

		if (_uiStoneDismantle_Compose == null)
		{
			_uiStoneDismantle_Compose = new UISmithy_Stone_Dismantle_Compose_CMovePanel();
			_uiStoneDismantle_Compose.Init(this);
		}
	}

	public override void Open()
	{
		base.Open();

		if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
		{
			UIFormManager.Instance.OpenNewTitle(
				foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1185"),
				_onClose,
				gameObject.name);
			UIFormManager.Instance.AddUIPopupList(this, true);
		}
	}

	public void Initialize()
	{
		_uiStoneDismantle_MaterialList.Initialize();
		_uiStoneDismantle_Compose.Initialize();
	}

	private void _onClose()
	{
		Close();

		foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, true);

		UIFormManager.Instance.MoveBackTitle();

		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy == null)
			return;

		uiIndoorSmithy.SetBackgroundPosition(UIIndoorSmithy.eSmithyPosition.eMain, true);
		uiIndoorSmithy.SetBlackSmithContents(UIIndoorSmithy.eSmithyPosition.eMain);
		uiIndoorSmithy.SetBottomMenuOnOff(true, false);
	}

	public override void CallbackClose()
	{
		UICutScene_StoneMake uiCutsceneStonemake = UIFormManager.Instance.FindUIForm<UICutScene_StoneMake>("Lobby_Direct_StoneMake");
		if (uiCutsceneStonemake != null && uiCutsceneStonemake.Visible)
		{
			// the stone cut-scene plays: the back key waits for it
			Closing = false;
		}
		else
		{
			_onClose();
		}
	}

	// A stone chosen in the list: the dismantle panel shows it.
	public void SetDismantleStone(int i32ItemUnique)
	{
		if (i32ItemUnique <= 0)
			return;

		_uiStoneDismantle_Compose.SetDismantleStone(i32ItemUnique);
	}

	private void BtnClick_HelpInfo()
	{
		UIHelpInfo uiInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiInfo != null)
		{
			uiInfo.OpenHelpInfo(508);
		}
	}
}
