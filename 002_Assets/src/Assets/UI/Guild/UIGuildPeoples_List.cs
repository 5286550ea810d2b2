/*
 * Drives one row in the guild battle member selection list. SetGridData copies a clGuildPeople
 * record into the row and shows up to two hero soldier cards, their summed fight power and the
 * member's name. It then decides which button to show. A member matched earlier on the current
 * server date, or one without both hero slots filled, is locked behind the disabled wait-time
 * button with a table text. Otherwise Select or Cancel is shown; clicking either calls the stored
 * callback, whose bool result says whether the member is now selected.
 */
using UnityEngine;
using System;
using Teldetec.Framework;
using Teldetec.COMMON;
using foundation;

///----------------------------------------------------------------------------
/// UIGuildPeoples_List : 길드 선택 리스트 창
///----------------------------------------------------------------------------
public class UIGuildPeoples_List : MonoBehaviour
{
	/// <summary>
	/// Returns true when the member counts as selected after the click, and the row then shows
	/// Cancel instead of Select.
	/// </summary>
	public delegate bool DelegateClick( GUILD_BATTLE_USER_INFO BattleUserInfo);
	private DelegateClick                   _onClick = null;

	public class clGuildPeople
	{
		public DelegateClick					OnClick;

		
		public GUILD_BATTLE_USER_INFO			guildBattleUserInfo = new GUILD_BATTLE_USER_INFO();
		public GUILD_BATTLE_MATCH_DATA			guildMatchData = new GUILD_BATTLE_MATCH_DATA();
		
		public int								GuildBattleType;//0일반 1제한

		public HERO_SORT_DATA					_HeroSortData = new HERO_SORT_DATA();

		public clGuildPeople(){
            guildBattleUserInfo.OnAcquire();
            guildMatchData.OnAcquire();
		}

		/// <summary>
		/// Copies field by field into this instance. The match data is passed through Add rather
		/// than Set.
		/// </summary>
		public void Set(clGuildPeople data){
			
			guildBattleUserInfo.Set( data.guildBattleUserInfo);
			guildMatchData.Add(data.guildMatchData);

			OnClick            = data.OnClick;
			GuildBattleType   = data.GuildBattleType;
			
			_HeroSortData.Set(data._HeroSortData);

		}
	}

	[SerializeField] public UIButton		btn_Select;
	[SerializeField] public UIButton		btn_Cancel;
	[SerializeField] public UIButton        btn_WaitTime;

	[SerializeField] public UILabel			lb_WaitTime;
	[SerializeField] public UILabel			lb_AttackPoint;
	[SerializeField] public UILabel			lb_UserName;

	[SerializeField] public Transform[]		tfSoldierCard = new Transform[2];

	/// <summary>
	/// One record per row object, refilled on each SetGridData call.
	/// </summary>
	private clGuildPeople GuildPeopleData = new clGuildPeople();
	
	/// <summary>
	/// True when the member can be selected. False shows the wait-time button in place of Select.
	/// </summary>
	bool				m_bIsUse = true;
	/// <summary>
	/// Cleared when either hero slot lacks a hero ID or kind.
	/// </summary>
	bool                m_bIsValidUser = true;

	private UISoldierCard[]				m_SolCard = new UISoldierCard[2];
	DateTime							m_MatchDate = new DateTime();

    /// <summary>
    /// 델리겟 정의(OnClickProc(void))
    /// </summary>
    public DelegateClick OnClick{
        set { _onClick = value; }
    }

    void Awake()
    {
        if (btn_Select != null)
        {
            btn_Select.onClick.Clear();
            // Select and Cancel share one handler. Which of them appears next depends only on the
            // callback's result.
            btn_Select.onClick.Add(new EventDelegate(_onClickSelect));
        }

		if ( btn_Cancel != null)
		{
			btn_Cancel.onClick.Clear();
			btn_Cancel.onClick.Add(new EventDelegate(_onClickSelect));
		}

		if (btn_WaitTime != null)
		{
			btn_WaitTime.onClick.Clear();
			// The wait-time button only displays lb_WaitTime and cannot be clicked.
			btn_WaitTime.isEnabled = false;
		}

		for (int i = 0; i < 2; i++)
		{
			// Expects tfSoldierCard to hold two anchors. Each gets a card that starts initialized
			// and hidden until SetGridData fills it.
			GameObject goSoldierCard = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", tfSoldierCard[i], false);
			goSoldierCard.transform.localPosition = Vector3.zero;
			goSoldierCard.transform.localScale = Vector3.one;
			m_SolCard[i] = goSoldierCard.GetComponent<UISoldierCard>();
			m_SolCard[i].Initialize();
			goSoldierCard.SetActive(false);
		}
	
		_SetUseGuildMemeber(true);
    }

    /// <summary>
    /// 그리드에서 출력할 데이터 상세화
    /// </summary>
    /// <param name="obj"></param>
    public void SetGridData(object[] obj)
    {
        clGuildPeople info = obj[1] as clGuildPeople;
        if (info == null)
        {
            return;
        }

        
        GuildPeopleData.Set(info);
        OnClick        = GuildPeopleData.OnClick;

		//대기시간 체크
		if ( GuildPeopleData.guildMatchData.byIsUse     == 0 || GuildPeopleData.guildMatchData.MatchUserID <= 0)
		{
			_SetUseGuildMemeber(true);
		}
		else
		{ 
			// A match counts as still pending only when its server date equals today's corrected
			// server date. Times of day are ignored, so a match at 23:50 the day before unlocks
			// once the server date changes.
			m_MatchDate = COMMON_Type.GetDateTimeByTicks(GuildPeopleData.guildMatchData.MatchServerTime);
			DateTime ServerTODaytime = COMMON_Type.GetCorrectTime();
			if (m_MatchDate.Date == ServerTODaytime.Date)
			{ 
				_SetUseGuildMemeber(false);
				lb_WaitTime.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2241");
			}
			else
			{
				_SetUseGuildMemeber(true);
			}
		}

		//정보 설정
		long l_TotalPower = 0;

		m_bIsValidUser = true;
		for ( int i=0; i < 2; i++ )
		{
			if (m_SolCard[i] == null)
				continue;

			// A slot is shown only when both its hero ID and kind are positive. An empty slot
			// hides the card and marks the member invalid.
			if ( GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].i64HeroID > 0 &&
				 GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].Kind > 0          )
			{
				m_SolCard[i].Setcharacter_Other(GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].Kind, GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].GetLevel(), GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].GetGrade(),
												GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].byRarity);
				m_SolCard[i].gameObject.SetActive(true);

				// For battle type 1, the first hero (index 0) is drawn with SetSpriteDefault(true)
				// and left out of the total. Heroes at 3000 and 2000 give 2000 this way, while
				// type 0 gives 5000.
				if (GuildPeopleData.GuildBattleType == 1 && i + 1 == 1)//제한되어 있으면서 첫번째 리더는 공격력 합산 제한
				{
					m_SolCard[i].SetSpriteDefault(true);
				}
				else
				{
					m_SolCard[i].SetSpriteDefault(false);
					l_TotalPower += GuildPeopleData.guildBattleUserInfo._AI_HERO_DATA._Hero[i].i32FightPower;
				}
			}
			else
			{
				m_SolCard[i].Initialize();
				m_SolCard[i].gameObject.SetActive(false);
				m_bIsValidUser = false;
			}
		}

        string s_TotalPower = string.Empty;

        // The total replaces the number parameter in interface text 1931.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref s_TotalPower, NrTSingleton<TableText>.Instance.GetTextByInterface("1931"), "number",   l_TotalPower);

		lb_AttackPoint.text = s_TotalPower;//길드 공격력
		
		lb_UserName.text = TKString.NEWString(GuildPeopleData.guildBattleUserInfo.name);

		// An invalid member is locked even if the wait-time check made it selectable, and the wait
		// text is overwritten with text 1148.
		if (m_bIsValidUser)
		{ 
			if (m_bIsUse)
			{
				UIGuildBattle_PeopleList pUIGuildBattle_PeopleList = UIFormManager.Instance.GetUIForm<UIGuildBattle_PeopleList>("Guild_PeopleList");
				// Asks the Guild_PeopleList form whether MatchUserID is already selected, so a
				// reused row shows Cancel or Select to match that form.
				bool bTure = pUIGuildBattle_PeopleList.IsSelectUserByUserID(GuildPeopleData.guildMatchData.MatchUserID);
				_SetSelectBtn(bTure);
			}
		}
		else
		{
			_SetUseGuildMemeber(false);
			lb_WaitTime.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1148");//공란 표시
		}

    }

	/// <summary>
	/// Toggles only Select and the wait-time button. btn_Cancel keeps its current visibility.
	/// </summary>
	void _SetUseGuildMemeber( bool isUse)
	{
		m_bIsUse = isUse;
		if (btn_Select != null)
		{ 
			btn_Select.gameObject.SetActive(isUse);
		}
		if (btn_WaitTime != null)
		{
			btn_WaitTime.gameObject.SetActive(isUse == false);
		}
	}

    void _onClickSelect()
    {
        if (_onClick != null)
        {
			// The callback's return value decides the buttons: true shows Cancel and false shows
			// Select.
			bool bChange = _onClick(GuildPeopleData.guildBattleUserInfo);
			_SetSelectBtn(bChange);
        }
    }
	void _SetSelectBtn(bool isSelect)
	{
		if (isSelect == true)
		{ 
			btn_Select.gameObject.SetActive(false);
			btn_Cancel.gameObject.SetActive(true);
		}
		else
		{ 
			btn_Select.gameObject.SetActive(true);
			btn_Cancel.gameObject.SetActive(false);
		}
	}
}
