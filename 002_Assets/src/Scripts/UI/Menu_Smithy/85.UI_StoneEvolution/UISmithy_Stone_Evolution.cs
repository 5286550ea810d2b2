/*
 * Hosts the stone evolution screen. It creates a stone list panel and an upgrade panel on this
 * form, opens a title bar whose close callback is _onClose, and passes a stone chosen in the list
 * to the upgrade panel. Closing returns the view to the smithy's main position, unless a
 * stone-making cutscene is visible; in that case the close is cancelled.
 */
using UnityEngine;


public class UISmithy_Stone_Evolution : UIForm
{
	// UIForm :
	private UIButton _btnHelpInfo = null;

	// CMovePanel :
	private UISmithy_Stone_Evolution_MaterialList_CMovePanel _uiStoneEvolution_MaterialList = null;
	private UISmithy_Stone_Evolution_Compose_CMovePanel _uiStoneEvolution_Compose = null;

	// UIForm :
	public override void BindUIControls()
	{
		// UIForm :
		this.BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");
	}

	public override void BindUIEvents()
	{
		// UIForm :
		BindEvent(_btnHelpInfo, new EventDelegate.Callback(BtnClick_HelpInfo));
	}

	/// <summary>
	/// Each panel is created only when it is still null, so a repeated Init reuses it; both panels
	/// get this form to bind their controls.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// CMovePanel :
		if (_uiStoneEvolution_MaterialList == null)
		{
			_uiStoneEvolution_MaterialList = new UISmithy_Stone_Evolution_MaterialList_CMovePanel();
			_uiStoneEvolution_MaterialList.Init(this);
		}

		if (_uiStoneEvolution_Compose == null)
		{
			_uiStoneEvolution_Compose = new UISmithy_Stone_Evolution_Compose_CMovePanel();
			_uiStoneEvolution_Compose.Init(this);
		}
	}

	public override void Open()
	{
		base.Open();

		// The title and the popup registration are added only when no title exists yet for this
		// object's name, so reopening does not add a second one.
		if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
		{
			// TITLE :
			UIFormManager.Instance.OpenNewTitle(
																		foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1185"),
																		_onClose,
																		gameObject.name);
			UIFormManager.Instance.AddUIPopupList(this, true);
		}
	}

	/// <summary>
	/// Refreshes the list before the upgrade panel. It needs Init to have created both panels
	/// first.
	/// </summary>
	public void Initialize()
	{
		// INITIALIZE :
		_uiStoneEvolution_MaterialList.Initialize();

		// COMPOSE :
		_uiStoneEvolution_Compose.Initialize();			
	}

	// PRIVATE :
	// CALLBACK :
	private void _onClose()
	{
		// Closes the form, turns smithy camera rotation back on and steps the title back. It then
		// resets the smithy form to its main background, contents and bottom menu; those last
		// steps are skipped if that form is not found.
		Close();

		// 회전카메라 off 인게임 로비로 되돌아온다.
		foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, true);

		UIFormManager.Instance.MoveBackTitle();

		// 대장간 메인으로 보낸다.
		UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiIndoorSmithy == null)
			return;

		uiIndoorSmithy.SetBackgroundPosition(UIIndoorSmithy.eSmithyPosition.eMain, true);
		uiIndoorSmithy.SetBlackSmithContents(UIIndoorSmithy.eSmithyPosition.eMain);
		uiIndoorSmithy.SetBottomMenuOnOff(true, false);
	}
	/// <summary>
	/// While the cutscene is visible, back clicks on the title are turned off and Closing is set to
	/// false, which cancels this close. Otherwise the normal close path runs.
	/// </summary>
	public override void CallbackClose()
	{
		UICutScene_StoneMake uiCutsceneStonemake = UIFormManager.Instance.FindUIForm<UICutScene_StoneMake>("Lobby_Direct_StoneMake");
		// 지금 연출 중이면
		if (uiCutsceneStonemake != null && uiCutsceneStonemake.Visible)
		{
			// 백버튼 가능하도록
			UIPanelTitle uiTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if (uiTitle != null)
			{
				uiTitle.BackClick = false;
			}
			// 강제클로즈 막기
			Closing = false;
		}
		// 연출 중이 아니면
		else 
		{
			_onClose();
		}		
	}

	// CALLBACK :
	public void SetEvolutionStone(int i32ItemUnique)
	{
		// Non-positive uniques are ignored and never reach the upgrade panel.
		if (i32ItemUnique <= 0)
			return;

		// 승급창 설정 :
		_uiStoneEvolution_Compose.SetEvolutionStone(i32ItemUnique);
	}

	private void BtnClick_HelpInfo()
	{
		//도움말 연동
		UIHelpInfo uiInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");


		if (uiInfo != null)
		{
			uiInfo.OpenHelpInfo(508);
		}
	}
	/// <summary>
	/// Returns 0 both before Init has created the list panel and when the unique is not in the
	/// list.
	/// </summary>
	public int GetStonePosition(int itemunique)
	{
		if(_uiStoneEvolution_MaterialList == null) return 0;

		return _uiStoneEvolution_MaterialList.GetStonePosition(itemunique);
	}
}
