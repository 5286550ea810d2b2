/*
 * Fills one row of the PvP ranking grid with a user's points, rank, level, name, wins and grade
 * mark. The grid calls SetGridData, which resets the row through Initialize and applies SetData
 * only to entries with a positive UserID. Tapping the hero-view button sends a detail request for
 * that user and disables the button; Update enables it again when the one-second timer expires.
 */
using UnityEngine;
using UnityEngine.UI;

using foundation;

using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIPVP_RankingList : MonoBehaviour
{
	[SerializeField] private UILabel    m_lbPoint;
	[SerializeField] private UILabel    m_lbRank;
	[SerializeField] private UILabel    m_lbUserLevel;
	[SerializeField] private UILabel    m_lbUserName;
	[SerializeField] private UILabel    m_lbWinCount;
	[SerializeField] private UISprite   m_spGradeMark;
	[SerializeField] private UISprite   m_spMyRank;
	[SerializeField] private UIButton   m_btHeroView;

	/// <summary>
	/// The UserID of the row shown; it is sent in the detail request and stored as the hero
	/// management target.
	/// </summary>
	private long						m_i64UserID;

	private MelreLix.TimesUtility.CDelayTime _cButtomTime	= new MelreLix.TimesUtility.CDelayTime();

	// Use this for initialization
	private void Start()
	{
	
	}
	
	// Update is called once per frame
	private void Update()
	{
		// The timer is checked each frame only while it is playing; Stop then keeps it from firing
		// again on later frames.
		if(_cButtomTime.isPlay() && _cButtomTime.CheckTime())
		{
			SetHeroViewButton(true);
			_cButtomTime.Stop();
		}
	}

	///////////////////////////////////////////////////////
	public void Initialize()
	{
		m_lbPoint.text    = "0pt";
		m_lbRank.text	  = "-위";
		m_lbUserLevel.text= "Lv.00";
		m_lbUserName.text = string.Empty;
		m_lbWinCount.text = "-승";

		m_spGradeMark.spriteName = "Win_T_Empty";
		m_spMyRank.gameObject.SetActive(false);

		// The handler is cleared before adding, so repeated Initialize calls from SetGridData
		// leave a single handler.
		m_btHeroView.onClick.Clear();
		EventDelegate.Add(m_btHeroView.onClick, _BtnClick_HeroView, false);
	}

	public void SetData(RANK_USER_BATTLEDATA_INFO data)
	{
		// Default colour tags prefix each label's text; the user's own row replaces all of them
		// with green.
		string rankColor	= "[EED37AFF]";
		string nameColor	= "[FF9C32FF]";
		string lvColor		= "[E49A4AFF]";

		m_spMyRank.gameObject.SetActive(false);

		m_i64UserID = data.UserID;
		if(data.UserID == User.Instance.UserID)
		{
			m_spMyRank.gameObject.SetActive(true);

			rankColor	= "[12E926]";
			nameColor	= "[12E926]";
			lvColor		= "[12E926]";

			// The user's own row hides the hero-view button; every other row shows it.
			m_btHeroView.gameObject.SetActive(false);
		}
		else
		{
			m_btHeroView.gameObject.SetActive(true);
		}

		m_lbPoint.text    = MelreLix.StringBuilder.StringFormat("{0}pt",data.BATTLEDATA.BattlePoint);
		m_lbRank.text	  = MelreLix.StringBuilder.StringFormat("{0}{1}위",rankColor,data.Rank);
		m_lbUserLevel.text= MelreLix.StringBuilder.StringFormat("{0}Lv.{1}",lvColor,data.BATTLEDATA.HeroLv);
		m_lbUserName.text = MelreLix.StringBuilder.StringFormat("{0}{1}",nameColor,TKMarshal.NEWString(data.name));
		m_lbWinCount.text = MelreLix.StringBuilder.StringFormat("{0}승",data.BATTLEDATA.VictoryCnt);

		// The grade mark keeps Initialize's empty sprite when the table has no entry for the
		// grade.
		NrTablePvPRankInfo rankInfo	= NrTSingleton<TablePvPRankInfo>.Instance.Get(data.BATTLEDATA.Grade);
		if(rankInfo != null)
		{
			m_spGradeMark.spriteName = rankInfo.strGradeMarkSpriteName;
		}
	}

	///////////////////////////////////////////////////////
	public void SetGridData(object[] obj)
	{
		Initialize();

		RANK_USER_BATTLEDATA_INFO	data	= obj[ 1 ] as RANK_USER_BATTLEDATA_INFO;

		if(data == null)
		{
			return;
		}

		// Rows with no data, or with a UserID of 0 or less, keep the placeholder texts from
		// Initialize.
		if(data.UserID > 0)
		{
			SetData(data);
		}
	}

	private void _BtnClick_HeroView()
	{
		var request = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ>();
		request.i64TargetUserID = m_i64UserID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_USER_DETAIL_INFO_REQ, request);
		// The request fields are set before sending, and the object goes back to the pool right
		// after.
		Core.Memory.ObjectPools.Release(request);
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID  = m_i64UserID;

		// The button stays disabled for one second; then Update enables it.
		SetButtonEnableTime();
		SetHeroViewButton(false);
	}

	///////////////////////////////////////////////////////
	private void SetButtonEnableTime()
	{
		_cButtomTime.Set(1.0f);
		_cButtomTime.Play();
	}
	private void SetHeroViewButton(bool isEnable)
	{
		m_btHeroView.enabled = isEnable;
	}
	
}
