/*
 * Drives the hero-management submenu panel. Init binds a transform and five menu buttons from the
 * form, then wires each button to a handler that asks the UIHeroManagement_Manager singleton to
 * open one submenu. The promotion and skill handlers first check a content limit and show a
 * 2.5-second notify instead when it is blocked. Promotion also checks the grade held in
 * m_HeroInfo, which SetHeroInfo fills.
 */
using UnityEngine;
using foundation;

public class UIHeroManagement_SubMenu_CMovePanel : CMovePanel
{
	UILabel _labelPromotion;
	/// <summary>
	/// Indexes 0 to 4 must match the order of the bindings in _bindUIControls and the handlers in
	/// _bindUIEvents; index 4 is also the button toggled by _ChangePromotionBtn.
	/// </summary>
	UIButton[] _btnMenu = new UIButton[5];
	/// <summary>
	/// Constructed up front so _onClickPromotion can call GetGrade even before any SetHeroInfo
	/// call.
	/// </summary>
	Teldetec.COMMON.clHeroInfo m_HeroInfo = new Teldetec.COMMON.clHeroInfo();

	public void Init(UIForm form)
	{
		// Controls must be bound before events, since _bindUIEvents passes the bound buttons to
		// BindEvent.
		_init(form);
		_bindUIControls(form);
		_bindUIEvents(form);
	}

	void _init(UIForm form)
	{
	}

	void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trMovePanel,	"DLG_HeroManage_SubMenu");
		form.BindControl(_trMovePanel, ref _btnMenu[0],	"Button_Promotion");
		form.BindControl(_trMovePanel, ref _btnMenu[1], "Button_Skill_Mange");
		form.BindControl(_trMovePanel, ref _btnMenu[2], "Button_DetailView");
		form.BindControl(_trMovePanel, ref _btnMenu[3], "Button_Evaluate");
		form.BindControl(_trMovePanel, ref _btnMenu[4], "Button_ChangeWeapon");
		form.BindControl(_trMovePanel, ref _labelPromotion, "Label_Promotion");		
	}

	void _bindUIEvents(UIForm form)
	{
		form.BindEvent(_btnMenu[0],	new EventDelegate.Callback(_onClickPromotion));
		form.BindEvent(_btnMenu[1],	new EventDelegate.Callback(_onClickSkillManager));
		form.BindEvent(_btnMenu[2],	new EventDelegate.Callback(_onClickDetailView));
		form.BindEvent(_btnMenu[3],	new EventDelegate.Callback(_onClickEvaluate));
		form.BindEvent(_btnMenu[4], new EventDelegate.Callback(_onClickChangeWeapon));
	}

	void _onClickPromotion()
	{
		// Hero Promotion 기능 제한 확인.
		if ( NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.Promotion) == true )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<Hero_Contentlimit>.Instance.GetString(Teldetec.COMMON.eHEROCONTENTLIMIT.Promotion), 2.5f ); 

			return;
		}

		// Grade 6 or above is rejected with a notify text; grades below 6 fall through to open the
		// promotion submenu.
		if ( m_HeroInfo.GetGrade() >= 6 )
		{			
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("217"), 2.5f ); 
			return;
		}
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_PROMOTION);
	}

	void _onClickSkillManager()
	{
		// Skill Manage 기능 제한 확인.
		if ( NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.SkillUp) == true )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<Hero_Contentlimit>.Instance.GetString(Teldetec.COMMON.eHEROCONTENTLIMIT.SkillUp), 2.5f ); 

			return;
		}
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_SKILL_MANAGER);
	}

	void _onClickDetailView()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_DETAILVIEW);
	}

	void _onClickEvaluate()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_EVALUATE);
	}

	void _onClickChangeWeapon()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_CHANGE_WEAPON);
	}

	public void SetHeroInfo(long i64HeroID)
	{
		// Button visibility is decided from the ID alone, before the inventory lookup, so it
		// changes even when no hero is found.
		_ChangePromotionBtn(i64HeroID);

		Teldetec.COMMON.clHeroInfo HeroInfo =	User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);

		// A missing hero resets m_HeroInfo with Init instead of keeping the previously selected
		// hero's data.
		if ( null != HeroInfo ) 
			m_HeroInfo.Set(HeroInfo);
		else 
			m_HeroInfo.Init();
	}

	void _ChangePromotionBtn(long i64HeroID )
	{
		// ID 0 counts as main, as does the leader; any other hero ID hides the button at index 4.
		bool isMain = i64HeroID == 0 || User.Instance.HerosInvetory.IsLeader(i64HeroID);
		// SetActive is only called when the active state actually differs.
		if(_btnMenu[4].gameObject.activeSelf != isMain)
			_btnMenu[4].gameObject.SetActive(isMain);
	}
}
