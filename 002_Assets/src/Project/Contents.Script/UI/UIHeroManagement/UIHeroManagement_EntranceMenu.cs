/*
 * Builds the slide-in entrance menu for hero management and routes each of its eight buttons to a
 * screen of UIHeroManagement_Manager. Init must run first: it sets the slide positions, finds the
 * panel and its buttons by child name, then wires each button's click handler. Each handler first
 * checks with the manager singleton whether a window is already open and, if so, calls
 * MoveBackTitle. It then opens the chosen management screen and records the matching
 * User.Instance.ContentsType. SetSelectButton is called with the manager's current screen type and
 * recolours the buttons so only the matching one shows the highlight sprites.
 */
using UnityEngine;

////@brief		무사관리 입구 메뉴
public class UIHeroManagement_EntranceMenu : CMovePanel
{
	/// <summary>
	/// UIHeroManagement_EntranceMenu에만 사용되는 Define
	/// 버튼 갯수와 순서에 영향을 주기 때문에 주의.
	/// </summary>
	public enum	eHEROMANAGEMENT_ENTRANCE_TYPE
	{
		/// <summary>
		/// The enum order gives each button's array index, so a new value added before eMax also
		/// needs a BindControl and a BindEvent line, and _setSelectButton will visit its slot.
		/// </summary>
		eENTRANCE_HEROINFO,
		eENTRANCE_HEROLIST,
		eENTRANCE_HEROEMPLOY,
		eENTRANCE_PICTORIALBOOK,
		eENTRANCE_TEAMEDIT,
		eENTRANCE_HEROSKILL,
		eENTRANCE_HEROEXPBOOK,
		eENTRANCE_CONSTELLATION,

		/// <summary>
		/// eMax is the button count (8); SetSelectButton also passes it to mean "no button
		/// selected", because no array index equals 8.
		/// </summary>
		eMax
	}

	/// <summary>
	/// The array is sized by eMax and indexed by casting the enum, so slots are filled only by
	/// _bindUIControls.
	/// </summary>
	private	UIButton[]		_btnEntranceMenu = new UIButton[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eMax];
	private string m_strText = string.Empty;
	
	//============================================================================
	// 기본
	//============================================================================
	public UIHeroManagement_EntranceMenu ()
	{

	}

	/// <summary>
	/// 무사관리 메뉴 초기화
	/// </summary>
	/// <param name="form">UIForm</param>
	public void	Init(UIForm	form)
	{
		// These steps must run in this order: _bindUIControls searches under _trMovePanel, and
		// _bindUIEvents hands over the buttons that binding stored.
		_init(form);
		
		_bindUIControls(form);
		
		_bindUIEvents(form);
	}
	
	private	void	_init(UIForm	form)
	{
		// _vBasePos and _vTargerPos are not declared here, so they belong to CMovePanel; they make
		// the panel move between x = -2445 and x = 0.
		_vBasePos		= new Vector3(-2445, 0f,0f);
		_vTargerPos		= new Vector3(0,0f,0f);
	}	
	
	private	void	_bindUIControls(UIForm	form)
	{
		// The panel transform is bound first because every button lookup below is made beneath it.
		form.BindControl(ref _trMovePanel,"DLG_HeroManage_EntranceMenu");
		
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROINFO],		"Button_HeroManage",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROLIST],		"Button_HeroList",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEMPLOY],	"Button_HeroEmploy",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_PICTORIALBOOK],"Button_PictorialBook",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_TEAMEDIT],		"Button_TeamEdit",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROSKILL],		"Button_HeroSkill",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEXPBOOK],		"Button_EXPBook",0);
		form.BindControl(_trMovePanel,ref _btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_CONSTELLATION], "Button_Constellation", 0);
	}
	
	private	void	_bindUIEvents(UIForm	form)
	{
		// Each handler is bound to the array slot with the same enum index, so the slot order and
		// the handler order must match.
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROINFO],		_onClickHeroManage);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROLIST],		_onClickHeroList);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEMPLOY],	_onClickHeroEmploy);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_PICTORIALBOOK],_onClickPictorialBook);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_TEAMEDIT],		_onClickTeamEdit);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROSKILL],	_onClickHeroSkill);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEXPBOOK],	_onClickHeroEXPBook);
		form.BindEvent(_btnEntranceMenu[(int)eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_CONSTELLATION], _onClickConstellation);
	}
	
	public void	Open()
	{
		// Open only activates the panel's game object and does not set any position itself.
		NGUITools.SetActive(_trMovePanel.gameObject,true);
	}
	
	// HeroManagement Management Menu Click
	private	void	_onClickHeroManage()
	{
		// Any open management window is backed out before the new screen opens; the true or false
		// second argument to OpenManagementMenu differs between buttons.
		if(foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
			UIFormManager.Instance.MoveBackTitle();
	
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO, true );
		User.Instance.ContentsType = Define.eContentsType.HeroManagement;
	}
	
	// HeroManagement List Click
	private void _onClickHeroList()
	{
		if(foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
			UIFormManager.Instance.MoveBackTitle();

		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST, false);
		// In this handler the new-card flag is cleared after the list opens, while the skill, EXP
		// book and constellation handlers clear it before opening.
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsNewSoldierCard_Flag	= false;
		User.Instance.ContentsType = Define.eContentsType.HeroManagement_Hero;
	}
	
	// HeroManagement Employee Menu Click
	private	void	_onClickHeroEmploy()
	{
		if(foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
			UIFormManager.Instance.MoveBackTitle();

		// Only the employ button calls InitManagementMenu before OpenManagementMenu for its
		// screen.
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.InitManagementMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY );
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY, true);
		User.Instance.ContentsType = Define.eContentsType.HeroManagement_Employ;
	}
	
	// 도록
	private	void	_onClickPictorialBook()
	{
	}
	
	// 팀 편성 편집
	private	void	_onClickTeamEdit()
	{
		if(foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
			UIFormManager.Instance.MoveBackTitle();

		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT, true);
		User.Instance.ContentsType = Define.eContentsType.HeroManagement_TeamEdit;
	}

	// 스킬 강화
	private	void	_onClickHeroSkill()
	{ 	
		// The content-limit check comes before anything else. When CheckContentLimit returns true,
		// a notice with the limit's string is shown for 2.5 seconds and the method returns, so no
		// window is closed and ContentsType stays as it was.
		if( foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit( Teldetec.COMMON.eHEROCONTENTLIMIT.SkillUp ) )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<Hero_Contentlimit>.Instance.GetString( Teldetec.COMMON.eHEROCONTENTLIMIT.SkillUp),2.5f);
			return;
		}

		if(foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
			UIFormManager.Instance.MoveBackTitle();

		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsNewSoldierCard_Flag	= false;
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL, true);
		User.Instance.ContentsType = Define.eContentsType.HeroManagement_HeroSkill;
	}
	
	// 경혐치
	private void _onClickHeroEXPBook()
	{
			if(foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
				UIFormManager.Instance.MoveBackTitle();

			foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsNewSoldierCard_Flag = false;
			foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK, false);
			User.Instance.ContentsType = Define.eContentsType.HeroManagement_EXPBook;
	}

	// 별자리
	private void _onClickConstellation()
	{
		if (foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.isOpenWindow())
			UIFormManager.Instance.MoveBackTitle();

		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsNewSoldierCard_Flag	= false;
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION, false);
		User.Instance.ContentsType = Define.eContentsType.HeroManagement_Constellation;
	}


	
	/// <summary>
	/// 현재 활성화된 메뉴에 불을 킨다. (메뉴 버튼 색 변경)
	/// </summary>
	/// <param name="eUIType">Enum type.</param>
	public void	SetSelectButton(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE	eUIType )
	{
		// More than one screen can light the same button: both the employ screen and the employ
		// detail screen light the employ button. MAIN lights none. A screen type with no case here
		// leaves the sprites as they were.
		switch( eUIType )
		{
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eMax);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROINFO);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROLIST);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEMPLOY);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEMPLOY);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_PICTORIALBOOK:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_PICTORIALBOOK);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_TEAMEDIT);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROSKILL);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_HEROEXPBOOK);
			break;
		case UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION:
			_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE.eENTRANCE_CONSTELLATION);
			break;
		}
	}
	
	private	void	_setSelectButton(eHEROMANAGEMENT_ENTRANCE_TYPE	entranceType)
	{
		// The loop goes over every slot and compares it with the target index. For example,
		// eENTRANCE_HEROLIST (1) gives button 1 the highlight sprites and the other seven the
		// plain ones, and eMax (8) matches no slot, so all eight turn plain.
		for(int i=0 ; i < _btnEntranceMenu.Length ; ++i)
		{
			if(i == (int)entranceType)
			{
				// The normal, hover and pressed sprites are all set, so the button keeps the same
				// look when it is hovered or pressed.
				_btnEntranceMenu[i].normalSprite	= "icon_bg_weapontype_hl";
				_btnEntranceMenu[i].hoverSprite		= "icon_bg_weapontype_hl";
				_btnEntranceMenu[i].pressedSprite	= "icon_bg_weapontype_hl";
			}
			else
			{
				_btnEntranceMenu[i].normalSprite	= "icon_bg_weapontype";
				_btnEntranceMenu[i].hoverSprite		= "icon_bg_weapontype";
				_btnEntranceMenu[i].pressedSprite	= "icon_bg_weapontype";			
			}
		}
	}
}
