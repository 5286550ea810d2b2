/*
 * Team-edit menu form whose five buttons each open the UIBattleTeamEdit2 form with a different
 * battle room type, plus a help button. SetShow and SetHide switch the shared hero-management view
 * on and off through manager singletons. CallbackClose either keeps the form open or hands the
 * back action to UIHeroManagement_Manager.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIHeroManagement_TeamEdit : UIForm
{
	Transform m_tfTeamEdit = null;
	UIButton _uiHelp;

	/// <summary>
	/// Index order 0 to 4 (scenario, raid, PVP, maze, temple) must match between BindUIControls and
	/// BindUIEvents.
	/// </summary>
	UIButton[] m_btTeamEdit = new UIButton[5];

	public override void BindUIControls()
	{		
		this.BindControl(ref m_tfTeamEdit, "DLG_HeroManage_TeamEdit");

		this.BindControl(m_tfTeamEdit, ref m_btTeamEdit[0],	 "Button_Scenario");
		this.BindControl(m_tfTeamEdit, ref m_btTeamEdit[1],	"Button_Raid");
		this.BindControl(m_tfTeamEdit, ref m_btTeamEdit[2],		"Button_PVP");
		this.BindControl(m_tfTeamEdit, ref m_btTeamEdit[3],	"Button_Maze");
		this.BindControl(m_tfTeamEdit, ref m_btTeamEdit[4],	"Button_Temple");

		this.BindControl(ref _uiHelp, "Btn_HelpInfo");
	}

	public override void BindUIEvents()
	{
		BindEvent(m_btTeamEdit[0],	new EventDelegate.Callback(BtnClick_Scenario));
		BindEvent(m_btTeamEdit[1],		new EventDelegate.Callback(BtnClick_Raid));
		BindEvent(m_btTeamEdit[2],		new EventDelegate.Callback(BtnClick_PVP));
		BindEvent(m_btTeamEdit[3],		new EventDelegate.Callback(BtnClick_Maze));
		BindEvent(m_btTeamEdit[4],	new EventDelegate.Callback(BtnClick_DepravityTemple)); 
		BindEvent(_uiHelp, new EventDelegate.Callback(BtnClick_Help));
	}

	private void BtnClick_Help()
	{
		// The help form opens under the 2D UI root; if it fails to open, nothing further happens.
		UIHelpInfo help = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (help != null)
		{
			help.OpenHelpInfo(608, true);
		}
	}

	public override void Init()
	{
		
	}

	public void BtnClick_Scenario()
	{
		SetOpenBattleTeamEdit(eBattleRoomType.eBattleRoomType_PVE);			// 시나리오
	}

	public void BtnClick_Raid()
	{
		SetOpenBattleTeamEdit(eBattleRoomType.eBattleRoomType_RAID);			// 레이드
	}

	public void BtnClick_PVP()
	{
		SetOpenBattleTeamEdit(eBattleRoomType.eBattleRoomType_PVP);			// PVP
	}

	public void BtnClick_Maze()
	{
		SetOpenBattleTeamEdit(eBattleRoomType.eBattleRoomType_MAZE);			// MAZE
	}

	public void BtnClick_DepravityTemple()
	{
		SetOpenBattleTeamEdit(eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE);
	}

	public override void Open()
	{
		base.Open();
	}
  
	public override void CallbackClose()
	{
		// Without a back button, the panel title's BackClick flag is cleared and Closing is set
		// back to false; otherwise the manager's _onBack takes over.
		if ( NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton() == false )
		{
			UIPanelTitle PanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");

			if ( null != PanelTitle )
				PanelTitle.BackClick = false;

			Closing = false;
		}
		else
			NrTSingleton<UIHeroManagement_Manager>.Instance._onBack();
	}

	public void SetShow()
	{
		// Shows the form, enables the camera, turns on the team-edit shadow and off the
		// hero-management shadow, switches light probes to character view, resets the view camera
		// and opens the team-edit menu before marking the main view shown.
		Show();
		
		NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);		
		NrTSingleton<ViewUIManager>.Instance.SetPostHeroManagement();

		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.TEAM_EDIT, true);
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.HERO_MANAGEMENT, false);

		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);

		NrTSingleton<UIHeroManagement_Manager>.Instance.InitViewCamera();			
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT, true, false);		
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetMainShow(true);
	}

	public void SetHide()
	{
		// Only hides the form and clears the main-view flag; the camera, shadow and probe settings
		// made in SetShow are left as they are.
		Hide();
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetMainShow(false);
	}

	public void SetOpenBattleTeamEdit(eBattleRoomType _eBattleRoomType)
	{
		UIBattleTeamEdit2 pkBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (pkBattleTeamEdit != null)
		{

            // The form is shown with JustShow before OpenHeroList loads the list for the chosen
            // room type.
            pkBattleTeamEdit.JustShow();
            pkBattleTeamEdit.OpenHeroList(_eBattleRoomType);
		}
	}
}
