/*
 * Fills one row of a guild list from a clGuildInfo_List passed through SetGridData, then relays
 * the row's two button presses to callbacks carried in that same data. SetGridData stores the
 * callbacks and guild ID, and SetGuildInfo writes the labels, symbol sprites and button visibility
 * from the guild record. A recommended row shows the recommend group and its sprite set, while any
 * other row shows the ranking group and the ranking sprite set. Either press calls its callback
 * with the stored guild ID and then disables both buttons for one second.
 */
using UnityEngine;
using System.Collections.Generic;
using foundation;
using MelreLix;

public class UIGuildInfo_List : MonoBehaviour
{
	public delegate void				DelegateClick(long i64GuildID);
	/// <summary>
	/// Set only through OnClick; while it is null, pressing Join does nothing at all, not even the
	/// lockout.
	/// </summary>
	private DelegateClick 				_onClick;

	public delegate void				DelegateClickDetailInfo(long i64GuildID);
	private DelegateClickDetailInfo 	_onClickDetailInfo;

	[SerializeField] private GameObject m_goRecommand;

	[SerializeField] private UILabel    m_lbGuildLevel;
	[SerializeField] private UILabel    m_lbGuildName;
	[SerializeField] private UILabel    m_lbGuildMember;
	[SerializeField] private UIButton   m_btJoin;

	[SerializeField] private GameObject m_goRanking;

	[SerializeField] private UILabel    m_lbRanking;
	[SerializeField] private UILabel    m_lbGuildPoint;

	[SerializeField] private UISprite   m_RecommendMark;
	[SerializeField] private UISprite   m_RecommendOutline;
	[SerializeField] private UISprite   m_RecommendPattern;

	[SerializeField] private UISprite   m_RankingMark;
	[SerializeField] private UISprite   m_RankingOutline;
	[SerializeField] private UISprite   m_RankingPattern;

	[SerializeField] private UILabel    m_lbGuildAutoJoin;

	[SerializeField] private UIButton   m_btDetailInfo;

	/// <summary>
	/// Guild ID passed to both callbacks; SetGridData sets it, but calling SetGuildInfo directly
	/// leaves it unchanged.
	/// </summary>
	public long 	m_i64GuildID;
	/// <summary>
	/// Scratch string reused for each localized text built in SetGuildInfo, so afterwards it holds
	/// whichever text was built last.
	/// </summary>
	public string   m_strText = string.Empty;

	public UIGuildInfo_List.DelegateClick OnClick
	{
		set { _onClick = value; }
	}

	public UIGuildInfo_List.DelegateClickDetailInfo OnClickDetailInfo
	{
		set { _onClickDetailInfo = value; }
	}

	void Awake()
	{
		// Clearing first leaves exactly one handler per button, dropping any handlers assigned in
		// the inspector.
		m_btJoin.onClick.Clear();
		m_btJoin.onClick.Add ( new EventDelegate ( Click_Join ) );

		m_btDetailInfo.onClick.Clear();
		m_btDetailInfo.onClick.Add ( new EventDelegate ( Click_DetailInfo ) );
	}

	public void SetGridData( object[] obj )
	{
		// The record must sit at index 1; a wrong type there makes the call a no-op, while an
		// array shorter than two throws IndexOutOfRangeException.
		clGuildInfo_List temp = obj[1] as clGuildInfo_List;
		if ( temp == null ) return;

		OnClick 		 = temp.OnClick;
		OnClickDetailInfo = temp.OnClickDetailInfo;

		m_i64GuildID = temp._GuildListInfo.i64GuildID;
		SetGuildInfo( temp._GuildListInfo, temp.bRecommand );
	}

	public void SetGuildInfo( cl_GuildListInfo _GuildListInfo, bool bRecommand )
	{
		// Enabling first means a row refilled during its one-second lockout is clickable at once;
		// the pending coroutine later enables the buttons again.
		SetButtonEnable(true);

		m_lbGuildLevel.text = MelreLix.StringBuilder.StringFormat( "Lv.{0}", _GuildListInfo.byGuildLevel );
		m_lbGuildName.text = TKString.NEWString( _GuildListInfo.strGuildName );

		m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface ( "1987" );
		// The template receives the current member count in @NowNum@ and, on the next line, the
		// level's member cap from TableGuild_Level_Exp in @MaxNum@.
		m_strText = m_strText.Replace ( "@NowNum@", _GuildListInfo.i16GuildMember.ToString() );
		m_strText = m_strText.Replace ( "@MaxNum@", NrTSingleton<TableGuild_Level_Exp>.Instance.GetGuildMemberByLevel ( _GuildListInfo.byGuildLevel ).ToString() );
		m_lbGuildMember.text = m_strText;

		m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface ( "1079" );
		m_strText = m_strText.Replace ( "@num@", _GuildListInfo.i64GuildContribute.ToString() );
		m_lbGuildPoint.text = m_strText;

		SetGuildSymbol( bRecommand, _GuildListInfo.byGuildMark, _GuildListInfo.byGuildMarkColor,
						_GuildListInfo.byGuildOutline, _GuildListInfo.byGuildOutlineColor,
						_GuildListInfo.byGuildPattern, _GuildListInfo.byGuildPatternColor );

		if ( bRecommand )
		{
			m_goRecommand.SetActive ( true );
			m_goRanking.SetActive ( false );
		}
		else
		{
			m_goRecommand.SetActive ( false );
			m_goRanking.SetActive ( true );

			// Both values must be positive: rank 3 with contribution 0 shows "-", as does rank 0
			// with any contribution.
			if ( _GuildListInfo.i16Ranking > 0 && _GuildListInfo.i64GuildContribute > 0 )
			{
				m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface ( "1936" );
				m_strText = m_strText.Replace ( "{rank}", _GuildListInfo.i16Ranking.ToString() );
			}
			else
			{
				m_strText = MelreLix.StringBuilder.StringFormat( "-" );
			}

			m_lbRanking.text = m_strText;
		}

		// Join is hidden whenever the user belongs to any guild, not only to the one on this row.
		if( User.Instance.GetGuildID() > 0 )
		{
			m_btJoin.gameObject.SetActive ( false );
		}
		else
		{
			m_btJoin.gameObject.SetActive ( true );
		}
		// Only a value of exactly 1 picks the first text; every other byte value picks the second.
		if ( _GuildListInfo.byGuildAutoJoin == 1 )
		{
			m_lbGuildAutoJoin.text = NrTSingleton<TableText>.Instance.GetTextByInterface ( "2215" );
		}
		else
		{
			m_lbGuildAutoJoin.text = NrTSingleton<TableText>.Instance.GetTextByInterface ( "2216" );
		}

		// The detail button is hidden only on the row for the user's own guild; the first check
		// keeps a user guild ID of zero from matching a record whose ID is also zero.
		if( User.Instance.GetGuildID() > 0
		 && _GuildListInfo.i64GuildID == User.Instance.GetGuildID() )
		{
			m_btDetailInfo.gameObject.SetActive( false );
		}
		else
		{
			m_btDetailInfo.gameObject.SetActive( true );
		}
	}

	private void Click_Join()
	{
		if ( _onClick != null )
		{
			_onClick( m_i64GuildID );
			// The coroutine is started by name, so the string must match the ButtonEnable method
			// exactly; the callback runs before the buttons are disabled.
			StartCoroutine ( "ButtonEnable", 1.0f );
			SetButtonEnable(false);
		}
	}

	/// <summary>
	/// Waits fDelayTime seconds, then enables both buttons; if the GameObject is deactivated first,
	/// Unity stops the coroutine and the buttons stay disabled until SetGuildInfo runs again.
	/// </summary>
	private System.Collections.IEnumerator ButtonEnable( float fDelayTime )
	{
		yield return new WaitForSeconds( fDelayTime );
		SetButtonEnable(true);
	}

	private void SetButtonEnable( bool bEnable )
	{
		m_btJoin.isEnabled = bEnable;
		m_btDetailInfo.isEnabled = bEnable;
	}

	/// <summary>
	/// Looks up sprite names and hex color strings for mark, outline and pattern in
	/// TableGuildSymbol and applies them to the sprite set chosen by bRecommand; a missing table,
	/// or any missing sprite in the chosen set, returns before anything changes, so the sprites
	/// keep their previous look.
	/// </summary>
	private void SetGuildSymbol( bool bRecommand, byte byGuildMark, byte byGuildMarkColor, byte byGuildOutline, byte byGuildOutlineColor, byte byGuildPattern, byte byGuildPatternColor )
	{
		TableGuildSymbol tblGuildSymbol = NrTSingleton<TableGuildSymbol>.Instance;

		if( tblGuildSymbol == null ) return;

		if ( bRecommand )
		{
			if( m_RecommendMark == null || m_RecommendOutline == null || m_RecommendPattern == null )
				return;

			m_RecommendMark.spriteName = tblGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Mark, byGuildMark );
			m_RecommendMark.color = StringUtility.GetColorToHex ( NrTSingleton<TableGuildSymbol>.Instance.GetData( TableGuildSymbol.GuildSymbolType.ST_MarkColor, byGuildMarkColor ), 255 );

			m_RecommendOutline.spriteName = tblGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Outline, byGuildOutline );
			m_RecommendOutline.color = StringUtility.GetColorToHex ( NrTSingleton<TableGuildSymbol>.Instance.GetData( TableGuildSymbol.GuildSymbolType.ST_OutlineColor, byGuildOutlineColor ), 255 );

			m_RecommendPattern.spriteName = tblGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Pattern, byGuildPattern ); 
			m_RecommendPattern.color = StringUtility.GetColorToHex ( NrTSingleton<TableGuildSymbol>.Instance.GetData( TableGuildSymbol.GuildSymbolType.ST_PatternColor, byGuildPatternColor ), 255 );
		}
		else
		{
			if( m_RankingMark == null || m_RankingOutline == null || m_RankingPattern == null )
				return;

			m_RankingMark.spriteName = tblGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Mark, byGuildMark );
			m_RankingMark.color = StringUtility.GetColorToHex ( NrTSingleton<TableGuildSymbol>.Instance.GetData( TableGuildSymbol.GuildSymbolType.ST_MarkColor, byGuildMarkColor ), 255 );

			m_RankingOutline.spriteName = tblGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Outline, byGuildOutline );
			m_RankingOutline.color = StringUtility.GetColorToHex ( NrTSingleton<TableGuildSymbol>.Instance.GetData( TableGuildSymbol.GuildSymbolType.ST_OutlineColor, byGuildOutlineColor ), 255 );

			m_RankingPattern.spriteName = tblGuildSymbol.GetData( TableGuildSymbol.GuildSymbolType.ST_Pattern, byGuildPattern ); 
			m_RankingPattern.color = StringUtility.GetColorToHex ( NrTSingleton<TableGuildSymbol>.Instance.GetData( TableGuildSymbol.GuildSymbolType.ST_PatternColor, byGuildPatternColor ), 255 );
		}
	}

	/// <summary>
	/// Same flow as Click_Join but for the detail callback; both presses share the lockout, so
	/// either one blocks the other for a second.
	/// </summary>
	void Click_DetailInfo()
	{
		if( _onClickDetailInfo != null )
		{
			_onClickDetailInfo( m_i64GuildID );
			StartCoroutine ( "ButtonEnable", 1.0f );
			SetButtonEnable(false);
		}
	}

	/// <summary>
	/// Row payload handed in as element 1 of SetGridData's array; bRecommand chooses which group
	/// and which sprite set the row uses.
	/// </summary>
	public class clGuildInfo_List
	{
		public UIGuildInfo_List.DelegateClick 	   OnClick;
		public UIGuildInfo_List.DelegateClickDetailInfo OnClickDetailInfo;
		public cl_GuildListInfo _GuildListInfo;

		public bool bRecommand;
	}
}
