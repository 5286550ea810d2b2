/*
 * Shows one row of a raid ranking list (rank, points, name, level and portrait) and lets the
 * player request another ranker's detail info. SetGridData first resets the row through Initialize
 * and then fills it from the rank entry. The entry's user ID is kept in a field that the hero-view
 * click handler later sends. After a click the button is disabled, and Update turns it back on
 * once a one-second timer runs out.
 */
using UnityEngine;
using foundation;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;

public class UIEnterBattle_RaidRanker : MonoBehaviour
{
	#region UI Seri
#pragma warning disable 0169
	[SerializeField]
	private UILabel				_uiLabelRank;
	[SerializeField]
	private UILabel				_uiLabelPoint;
	[SerializeField]
	private UILabel				_uiLabelUserName;
	[SerializeField]
	private UILabel				_uiLabelUserLevel;
	[SerializeField]
	private UISprite			_uiSpritePortariat;
	[SerializeField]
	private UISprite			_uiSpriteMyRank;

	[SerializeField]
	private UIButton			m_btHeroView;
#pragma warning restore 0169
	#endregion

	private	long				m_i64UserID				= 0;

	private CDelayTime			_cButtomTime = new CDelayTime();

	public void Initialize()
	{
		// The placeholder portrait stays when the character kind of the entry has no row in the
		// char-info table.
		_uiSpritePortariat.spriteName = "win_hero_unknown";

		_uiLabelRank.text = string.Empty;
		_uiLabelPoint.text = string.Empty;
		_uiLabelUserName.text = string.Empty;
		_uiLabelUserLevel.text = string.Empty;

		_uiSpriteMyRank.gameObject.SetActive(false);

		// Clearing before adding keeps a reused row from collecting one handler per call, which
		// would send the request several times per click.
		m_btHeroView.onClick.Clear();
		EventDelegate.Add(m_btHeroView.onClick, _BtnClick_HeroView);
	}

	void Update()
	{
		// CheckTime is only asked while the timer runs, and Stop ends it so the button is
		// re-enabled once and not on every frame.
		if(_cButtomTime.isPlay() && _cButtomTime.CheckTime())
		{
			SetHeroViewButton(true);
			_cButtomTime.Stop();
		}
	}

	public void SetGridData(object[] obj)
	{
		Initialize();

		// obj must have at least two elements. If element 1 is not a rank entry, the row stays as
		// Initialize left it.
		Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO _info = obj[1] as Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO;
		if(_info == null)
			return;
		
		_SetData(_info);
	}

	void _SetData(Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO _info)
	{
		string szRankColor = "[EED37AFF]";
		string szNameColor = "[FF9C32FF]";
		string szLevelColor = "[E49A4AFF]";

		_uiSpriteMyRank.gameObject.SetActive(false);

		m_i64UserID = _info.UserID;

		// For the player's own row, the three labels share one highlight colour tag and the
		// hero-view button is hidden, so no detail request is sent for the player's own ID.
		if(_info.UserID == User.Instance.UserID)
		{
			_uiSpriteMyRank.gameObject.SetActive(true);
			szRankColor = szNameColor = szLevelColor = "[12E926]";

			m_btHeroView.gameObject.SetActive(false);
		}
		else
		{
			m_btHeroView.gameObject.SetActive(true);
		}


		NrTableCharInfo charinfoTable = NrTSingleton<TableCharInfo>.Instance.Get(_info.BATTLEDATA.Kind);
		if(charinfoTable != null)
		{
			_uiSpritePortariat.spriteName = charinfoTable.szPortraitpath;
		}

		// The label is the colour tag, the rank number and then an interface text suffix. For rank
		// 3 it reads "[EED37AFF]3" plus that suffix.
		_uiLabelRank.text = MelreLix.StringBuilder.StringFormat("{0}{1}{2}", szRankColor, _info.Rank, NrTSingleton<TableText>.Instance.GetText("interface","1426"));
		_uiLabelPoint.text = MelreLix.StringBuilder.StringFormat("{0}pt", MelreLix.StringUtility.ConvertStringToMoney(_info.BATTLEDATA.BattlePoint));
		_uiLabelUserName.text = MelreLix.StringBuilder.StringFormat("{0}{1}", szNameColor, TKMarshal.NEWString(_info.name));
		_uiLabelUserLevel.text = MelreLix.StringBuilder.StringFormat("{0}Lv.{1}", szLevelColor, _info.BATTLEDATA.HeroLv);
	}

	void _BtnClick_HeroView()
	{
		// The pooled packet goes back to the pool right after SendObject and must not be used
		// after that.
		GS_OTHER_USER_DETAIL_INFO_REQ packet = Core.Memory.ObjectPools.Acquire<GS_OTHER_USER_DETAIL_INFO_REQ>();
		packet.i64TargetUserID = m_i64UserID;

		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_USER_DETAIL_INFO_REQ, packet);

		Core.Memory.ObjectPools.Release(packet);

		// 유닛관리자 타겟 유저 ID 재 설정 위해
		NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID = m_i64UserID;

		// The button is disabled for one second, so repeated clicks cannot send a burst of
		// requests. Update re-enables it.
		SetButtonEnableTime();
		SetHeroViewButton(false);
	}

	#region Button Time
	void SetButtonEnableTime()
	{
		_cButtomTime.Set(1.0f);
		_cButtomTime.Play();
	}

	void SetHeroViewButton(bool isEnable)
	{
		// Only the UIButton component is toggled, so the button stays visible while it is
		// disabled.
		m_btHeroView.enabled = isEnable;
	}
	#endregion
}
