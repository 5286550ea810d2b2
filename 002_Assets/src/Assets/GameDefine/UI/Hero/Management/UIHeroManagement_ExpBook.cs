/*
 * Runs the hero EXP-book screen. The player picks a hero and an EXP book, chooses how many books
 * to use, sees a preview of the resulting level and EXP bar, and sends a use request. Each
 * selection change first runs SetSelectEXPBookInfo, which loads the owned count, EXP per book and
 * the cap on usable books. It then runs SetSelectHeroInfo, which turns those values and the chosen
 * count into the preview labels and slider. After a use, SetEXPBookUseResult reloads the screen
 * and starts a timed effect. UpdateForm ends that effect and then shows a notice built from values
 * saved when the request was sent.
 */
using UnityEngine;
using Teldetec.COMMON;
using MelreLix;

public class UIHeroManagement_ExpBook : UIForm 
{	
	private UIHeroManagement_ExpBook_HeroList m_HeroCardList = null;
	private UIHeroManagement_ExpBook_BookList m_EXPBookList = null;

	private long m_nSelectedHeroID = 0;
	private int m_nSelectedEXPBookUniqueIdx = 0;

	private float m_fHeroEXPSlider = 0.0f;
	private string m_strHeroName = string.Empty;
	private string m_strHeroLevel = string.Empty;
	private string m_strHeroLevelUp = string.Empty;
	private string m_strHeroEXPPercent = string.Empty;

	/// <summary>
	/// Book counts for the current selection: owned copies of the chosen book, how many the player
	/// has chosen to use, EXP given per book, and how many books bring the hero to the level cap;
	/// the chosen count is kept within the last two.
	/// </summary>
	private long m_nSelectEXPBookNumber = 0;
	private long m_nUseEXPBookNumber = 0;
	private int m_nIncreaseEXP = 0;
	private long m_nNeedMaxEXPBook = 0;

	/// <summary>
	/// Result state saved in Send_EXPBookUseResult so the later notice and effect can use it after
	/// EXPBookInit has overwritten the live hero fields.
	/// </summary>
	private bool m_bResultLeader = false;
	private bool m_bResultLevelUp = false;
	private SFXEffect m_ResultEffect = null;
	private MelreLix.TimesUtility.CDelayTime m_ResultEffectTime = new MelreLix.TimesUtility.CDelayTime();
	private string m_strResultHeroName = string.Empty;
	private string m_strResultEXP = string.Empty;

	#region UI Component
	private UIButton m_OkBtn = null;
	private UIButton m_CntUpBtn = null;
	private UIButton m_CntDownBtn = null;
	private UIButton m_UseEXPBookItemCntBtn = null;

	private UISlider m_HeroEXPSlider = null;
	private UILabel m_HeroNameLabel = null;
	private UILabel m_HeroLevelLabel = null;
	private UILabel m_HeroLevelUpLabel = null;
	private UILabel m_HeroEXPPercentLabel = null;
	private UILabel m_OwnEXPBookItemCntLabel = null;
	private UIInput m_UseEXPBookItemCntInput = null;
	private Transform m_BlackBG = null;

	private UIButton _btnHelpInfo;
	#endregion
	#region Property

	public long SelectedHeroID 
	{
		get{ return m_nSelectedHeroID;}
		set{ m_nSelectedHeroID = value;}
	}
	
	public int SelectedEXPBookUniqueIdx 
	{
		get{ return m_nSelectedEXPBookUniqueIdx;}
	}
	
	#endregion

	#region Init
	public override void BindUIControls ()
	{
		this.BindControl( ref m_OkBtn,"Btn_OK" );
		this.BindControl( ref m_CntUpBtn,"Btn_CountUp" );
		this.BindControl( ref m_CntDownBtn,"Btn_CountDown" );
		// The same "Input" control is bound both as a button and as the input field, so a click
		// gives BtnClick_InputCnt's notices and input events go to Input_Cnt.
		this.BindControl( ref m_UseEXPBookItemCntBtn,"Input" );
		
		this.BindControl( ref m_HeroEXPSlider,"PrgBar_Hero_Lv_EXP_Prg" );
		this.BindControl( ref m_HeroNameLabel, "Hero_Name" );
		this.BindControl( ref m_HeroLevelLabel,"Label_MyLevel" );
		this.BindControl( ref m_HeroLevelUpLabel,"Label_MyLevelUp" );
		this.BindControl( ref m_HeroEXPPercentLabel,"Label_Hero_Enchant_EXP" );
		this.BindControl( ref m_OwnEXPBookItemCntLabel,"Label_MyFullItemCount" );
		this.BindControl( ref m_UseEXPBookItemCntInput,"Input" );
		this.BindControl( ref m_BlackBG,"Black_Bg" );

		this.BindControl( ref _btnHelpInfo, "Btn_HelpInfo" );
	}
	
	public override void BindUIEvents ()
	{
		BindEvent( m_OkBtn, BtnClick_Ok );
		BindEvent( m_CntUpBtn, BtnClick_CntUp );
		BindEvent( m_CntDownBtn, BtnClick_CntDown );
		BindEvent( m_UseEXPBookItemCntBtn, BtnClick_InputCnt );
		BindEvent( m_UseEXPBookItemCntInput, Input_Cnt );

		BindEvent( _btnHelpInfo, BtnClick_HelpInfo );
	}
	
	public override void Init()
	{
		base.Init();

		// The list helpers are created once and kept across calls, but both are re-initialised
		// with this form on every Init.
		if( null == m_HeroCardList )
		{
			m_HeroCardList = new UIHeroManagement_ExpBook_HeroList();
		}

		if( null == m_EXPBookList )
		{
			m_EXPBookList = new UIHeroManagement_ExpBook_BookList();
		}

		m_HeroCardList.Init( this );
		m_EXPBookList.Init( this );
	}
	#endregion
	
	#region Open
	public override void Open ()
	{
		base.Open();

		// The effect object is created only on the first Open; later opens reuse it.
		ResultEffectInit();
		EXPBookInit( User.Instance.GetLeaderHeroID(), true );
	}
	#endregion
	
	public override void Close ()
	{
		// Passing false hides a running effect without showing the result notice.
		SetResultEffectEnd( false );

		if( null != m_HeroCardList )
		{
			m_HeroCardList.Close();
		}
	
		base.Close();
	}

	public override void UpdateForm ()
	{
		// Polls the effect timer each update; when it runs out, the effect ends and the result
		// notice appears.
		if( false == m_ResultEffectTime.isPlay() )
		{
			return;
		}

		if( true == m_ResultEffectTime.CheckTime() )
		{
			SetResultEffectEnd( true );
		}
	}

	public override void CallbackClose ()
	{
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose ();
	}

	#region Button Event
	private void BtnClick_Ok()
	{
		OkEXPBook();
	}

	private void BtnClick_CntUp()
	{
		IncreaseEXPBookUse();
	}

	private void BtnClick_CntDown()
	{
		DecreaseEXPBookUse();
	}

	private void BtnClick_InputCnt()
	{
		// Only warns when no book is selected or the hero cannot take more books; the count itself
		// changes through Input_Cnt.
		if( 0 == m_nSelectedEXPBookUniqueIdx )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("303"),2.5f );
			return;
		}
		if( 0 >= m_nNeedMaxEXPBook )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("87"),2.5f );
			return;
		}
	}

	private void Input_Cnt()
	{
		InputEXPBookUse();
	}

	private void BtnClick_HelpInfo()
	{
		UIHelpInfo pForm = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None);

		if( null != pForm )
		{
			pForm.OpenHelpInfo( 605, false );
		}
	}
	#endregion

	#region EXPBook
	private void OkEXPBook()
	{
		if( 0 >= m_nSelectedEXPBookUniqueIdx )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("303"),2.5f );
		}
		else if( 0 >= m_nNeedMaxEXPBook )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("87"),2.5f );
		}
		else if( 0 >= m_nUseEXPBookNumber )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("304"),2.5f );
		}
		else
		{
			// Past the notices, a missing hero or zero owned books sends nothing and shows no
			// message.
			if( 0 >= m_nSelectedHeroID || 0 >= m_nSelectEXPBookNumber )
			{
				return;
			}

			Send_EXPBookUseResult();
		}
	}

	private void IncreaseEXPBookUse()
	{
		if( 0 == m_nSelectedEXPBookUniqueIdx )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("303"),2.5f );
			return;
		}
		if( 0 >= m_nNeedMaxEXPBook )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("87"),2.5f );
			return;
		}
		if( 0 == m_nSelectedHeroID )
		{
			return;
		}

		// The count wraps: with 5 owned and 8 needed, pressing up at 5 resets it to 0 instead of
		// going to 6.
		if( m_nSelectEXPBookNumber <= m_nUseEXPBookNumber || m_nNeedMaxEXPBook <= m_nUseEXPBookNumber  )
		{
			m_nUseEXPBookNumber = 0;
		}
		else
		{
			++m_nUseEXPBookNumber;
		}

		SetSelectHeroInfo();
		SetSelectEXPBookUI();
	}

	private void DecreaseEXPBookUse()
	{
		if( 0 == m_nSelectedEXPBookUniqueIdx )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("303"),2.5f );
			return;
		}

		if( 0 >= m_nNeedMaxEXPBook )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("87"),2.5f );
			return;
		}

		if( 0 == m_nSelectedHeroID )
		{
			return;
		}

		if( 0 >= m_nUseEXPBookNumber )
		{
			// Wraps the other way: at 0, pressing down jumps to min(8 needed, 5 owned) = 5.
			m_nUseEXPBookNumber = System.Math.Min( m_nNeedMaxEXPBook, m_nSelectEXPBookNumber );
		}
		else
		{
			--m_nUseEXPBookNumber;
		}

		SetSelectHeroInfo();
		SetSelectEXPBookUI();
	}

	private void InputEXPBookUse()
	{
		if( null == m_UseEXPBookItemCntInput )
		{
			return;
		}

		// An incomplete selection, an empty field or any minus sign turns the text into "0" before
		// parsing, so no negative count gets through.
		if( 0 == m_nSelectedEXPBookUniqueIdx || 0 == m_nSelectedHeroID || 0 >= m_nSelectEXPBookNumber || string.Empty == m_UseEXPBookItemCntInput.value || true == m_UseEXPBookItemCntInput.value.Contains("-") )
		{
			m_UseEXPBookItemCntInput.value = "0";
		}

		long nInputValue = long.Parse( m_UseEXPBookItemCntInput.value );
		if( nInputValue == m_nUseEXPBookNumber )
		{
			return;
		}

		// Positive input is clamped to both caps: typing 12 with 8 needed and 5 owned gives 5,
		// which is written back to the field.
		if( 0 < nInputValue )
		{
			if( nInputValue > m_nNeedMaxEXPBook )
			{
				nInputValue = m_nNeedMaxEXPBook;
			}
			if( nInputValue > m_nSelectEXPBookNumber )
			{
				nInputValue = m_nSelectEXPBookNumber;
			}

			m_UseEXPBookItemCntInput.value = nInputValue.ToString();
		}

		m_nUseEXPBookNumber = nInputValue;
	
		SetSelectHeroInfo();
		SetSelectEXPBookUI();
	}
	#endregion

	#region Hero
	private void EXPBookInit(long nSelectedHeroID, bool bSortInit )
	{
		if( null == m_HeroCardList || null == m_EXPBookList )
		{
			return;
		}

		//리셋
		m_nSelectedHeroID = nSelectedHeroID;
		// The book selection is cleared before SetSelectEXPBookInfo, which zeroes the counts;
		// SetSelectHeroInfo then previews the hero with no books applied.
		m_nSelectedEXPBookUniqueIdx = 0;
		SetSelectEXPBookInfo();
		SetSelectHeroInfo();

		//오픈
		m_HeroCardList.Open( bSortInit );
		// Opening the lists comes after the reset so they start from the cleared selection.
		m_EXPBookList.Open();
	}

	public void SelectEXPBookHero( long _SelectedHeroSerialNumber, bool bIsCheckHero, bool bIsCheckBook )
	{
		if( null == m_HeroCardList )
		{
			return;
		}
		// With bIsCheckHero, choosing the hero that is already selected changes nothing.
		if( true == bIsCheckHero && m_nSelectedHeroID == _SelectedHeroSerialNumber )
		{
			return;
		}
		
		m_nSelectedHeroID = _SelectedHeroSerialNumber;
		m_HeroCardList.ResetToggle( m_nSelectedHeroID );
		// Re-selects the current book with bIsCheckBook; when that is false, the same index still
		// passes the check, so the cap and preview are recomputed for the new hero.
		SelectEXPBookItem( m_nSelectedEXPBookUniqueIdx, bIsCheckBook );
	}

	public void SelectEXPBookItem( int nItemUniqueIdx, bool bIsCheck )
	{
		if( null == m_EXPBookList )
		{
			return;
		}

		// With bIsCheck, choosing the book that is already selected changes nothing.
		if( true == bIsCheck && m_nSelectedEXPBookUniqueIdx == nItemUniqueIdx )
		{
			return;
		}

		m_nSelectedEXPBookUniqueIdx = nItemUniqueIdx;
		m_EXPBookList.ResetToggle( nItemUniqueIdx );
		SetSelectEXPBookInfo();
		SetSelectHeroInfo();
	}

	private void SetSelectHeroInfo()
	{
		if( 0 >= m_nSelectedHeroID )
		{
			m_strHeroName = string.Empty;
			m_strHeroLevel = "[9faefc]Lv.[e3e8ff]0";
			m_strHeroLevelUp = "[9faefc]Lv.[e3e8ff]0";
			m_strHeroEXPPercent = "[fbbb77]0%";
			m_fHeroEXPSlider = 0.0f;
		}
		else
		{
			clHeroInfo pSelectedHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID( m_nSelectedHeroID );
			if( null == pSelectedHeroInfo )
			{
				return ;
			}
			NrTableCharInfo pHeroTable = foundation.NrTSingleton<TableCharInfo>.Instance.Get( pSelectedHeroInfo.Kind );
			if( null == pHeroTable )
			{
				return ;
			}

			// The leader hero shows the user's name instead of the table name.
			if( true == User.Instance.HerosInvetory.IsLeader( m_nSelectedHeroID ) )
			{
				m_strHeroName = MelreLix.StringBuilder.StringFormat("[fff4d3]{0}",User.Instance.Name);
			}
			else
			{
				m_strHeroName = MelreLix.StringBuilder.StringFormat("[fff4d3]{0}",pHeroTable.strName);
			}

			// A hero at its grade's level limit shows the limit as both current and preview level,
			// a full bar and an interface text where the percentage would go.
			if( true == foundation.NrTSingleton<TableHero_Level_Limit>.Instance.IsMaxLevel( pSelectedHeroInfo ) )
			{
				short nCurLevel = foundation.NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit( pSelectedHeroInfo.GetGrade() );
				m_strHeroLevel = MelreLix.StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}",nCurLevel);
				m_strHeroLevelUp = MelreLix.StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}",nCurLevel);
				m_strHeroEXPPercent = MelreLix.StringBuilder.StringFormat("[fbbb77]{0}",foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("377"));
				m_fHeroEXPSlider = 1.0f;
			}
			else
			{
				short nCurLevel = pSelectedHeroInfo.GetLevel();
				short nNextLevel = GetNextLevel( nCurLevel, pSelectedHeroInfo.Exp, pSelectedHeroInfo.GetGrade() );
				short nMaxLevel = foundation.NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit( pSelectedHeroInfo.GetGrade() );
				m_strHeroLevel = MelreLix.StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}",nCurLevel);

				// Picks the EXP range for the bar: with no level gain it is current to current+1;
				// when the preview reaches the cap it is cap-1 to cap; otherwise it is the preview
				// level to the one after.
				if( nCurLevel == nNextLevel )
				{
					m_strHeroLevelUp = MelreLix.StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}",nCurLevel);
					SetHeroPreviewResult( pSelectedHeroInfo.Exp, nCurLevel, (short)(nCurLevel+1), nMaxLevel );
				}
				else if( nNextLevel == nMaxLevel )
				{
					m_strHeroLevelUp = MelreLix.StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}",nMaxLevel);
					SetHeroPreviewResult( pSelectedHeroInfo.Exp, (short)(nMaxLevel-1), nMaxLevel, nMaxLevel );
				}
				else if( nNextLevel < nMaxLevel )
				{
					m_strHeroLevelUp = MelreLix.StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}",nNextLevel);
					SetHeroPreviewResult( pSelectedHeroInfo.Exp, nNextLevel, (short)(nNextLevel+1), nMaxLevel );
				}
			}
		}

		SetSelectHeroUI();
	}

	private void SetSelectHeroUI()
	{
		if( null == m_HeroEXPSlider || null == m_HeroEXPPercentLabel || null == m_HeroNameLabel || null == m_HeroLevelLabel || null == m_HeroLevelUpLabel )
		{
			return;
		}

		m_HeroNameLabel.text = m_strHeroName;
		m_HeroLevelLabel.text = m_strHeroLevel;
		m_HeroLevelUpLabel.text = m_strHeroLevelUp;
		m_HeroEXPPercentLabel.text = m_strHeroEXPPercent;

		m_HeroEXPSlider.value = m_fHeroEXPSlider;
	}

	private short GetNextLevel( short nCurLevel, long nCurEXP, byte byGrade )
	{
		// With no book selected the preview level is the current level.
		if( 0 >= m_nSelectedEXPBookUniqueIdx )
		{
			return nCurLevel;
		}
		
		//현재 레벨
		NrTableLevel_Exp pTable = foundation.NrTSingleton<TableLevel_Exp>.Instance.Get( nCurLevel );
		if( null == pTable )
		{
			return nCurLevel;
		}

		// The preview adds per-book EXP times the chosen count: 150 EXP plus 2 books of 50 gives
		// 250 EXP, which the table turns into a level for the hero's grade.
		return foundation.NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp( nCurEXP + (m_nIncreaseEXP * m_nUseEXPBookNumber), byGrade );
	}

	private long GetMaxLevelEXPBook()
	{
		clHeroInfo pSelectedHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID( m_nSelectedHeroID );
		if( null == pSelectedHeroInfo )
		{
			return 0;
		}

		if( 0 == m_nIncreaseEXP )
		{
			return 0;
		}

		//최대 레벨
		NrTableLevel_Exp pMaxLevelEXPTable = foundation.NrTSingleton<TableLevel_Exp>.Instance.Get( foundation.NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit( pSelectedHeroInfo.GetGrade() )  );
		if( null == pMaxLevelEXPTable )
		{
			return 0;
		}

		// EXP still missing to reach the EXP entry of the grade's level limit; none missing means
		// no books are needed.
		long nMaxEXPBookCnt = pMaxLevelEXPTable.EXP - pSelectedHeroInfo.Exp;
		if( 0 >= nMaxEXPBookCnt )
		{
			return 0;
		}
		
		// Integer division plus one: 750 missing EXP with 100 per book gives 7 + 1 = 8 books.
		return ((nMaxEXPBookCnt/m_nIncreaseEXP)+1);
	}

	private void SetHeroPreviewResult( long nCurEXP, short nEXPLevel, short nNextLevel, short nMaxLevel )
	{
		//EXP
		NrTableLevel_Exp pEXPTable = foundation.NrTSingleton<TableLevel_Exp>.Instance.Get( nEXPLevel );
		NrTableLevel_Exp pNextEXPTable = foundation.NrTSingleton<TableLevel_Exp>.Instance.Get( nNextLevel );
		NrTableLevel_Exp pMaxLevelEXPTable = foundation.NrTSingleton<TableLevel_Exp>.Instance.Get( nMaxLevel );
		if( null == pEXPTable || null == pNextEXPTable || null == pMaxLevelEXPTable )
		{
			return;
		}

		// EXP after the books is clamped to the cap level's entry, and the bar fraction is
		// measured between two level entries: with entries 200 and 300 and 250 EXP, the bar shows
		// 0.5 and the label shows "50.00%".
		float fDivision = Mathf.Clamp( nCurEXP + ( m_nIncreaseEXP * m_nUseEXPBookNumber), 0, pMaxLevelEXPTable.EXP) - pEXPTable.EXP ;
		float fDenominator = pNextEXPTable.EXP - pEXPTable.EXP;
		m_fHeroEXPSlider = fDivision / fDenominator;
		m_strHeroEXPPercent = MelreLix.StringBuilder.StringFormat("[fbbb77]{0}%",(m_fHeroEXPSlider*100.0f).ToString( "N2" ));
	}
	#endregion

	#region EXPBook
	private void SetSelectEXPBookInfo()
	{
		if( null == m_UseEXPBookItemCntInput )
		{
			return;
		}

		//리셋
		m_nUseEXPBookNumber = 0;
		m_nNeedMaxEXPBook = 0;
		// The count field stays disabled unless the chosen hero can still take at least one book.
		m_UseEXPBookItemCntInput.enabled = false;

		if( 0 >= m_nSelectedEXPBookUniqueIdx )
		{
			m_nSelectEXPBookNumber = 0;
			m_nIncreaseEXP = 0;
		}
		else
		{
			ITEM_INFO pItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo( m_nSelectedEXPBookUniqueIdx );
		
			// A missing item, or one failing the attribute check, returns before the owned count,
			// EXP per book, cap and UI are refreshed.
			if( null == pItemInfo || false == pItemInfo.IsItemAtb( 8589934592L ) )
			{
				return;
			}

			m_nSelectEXPBookNumber = User.Instance.ItemInventory.GetItemNumByItemUnique( m_nSelectedEXPBookUniqueIdx );
			// EXP per book is read from the item's first integer parameter.
			m_nIncreaseEXP = pItemInfo.i32Param[0];
			m_nNeedMaxEXPBook = GetMaxLevelEXPBook();

			if( 0 < m_nNeedMaxEXPBook )
			{
				m_UseEXPBookItemCntInput.enabled = true;
			}
		}
	
		SetSelectEXPBookUI();
	}

	private void SetSelectEXPBookUI()
	{
		if( null == m_OwnEXPBookItemCntLabel || null == m_UseEXPBookItemCntInput || null == m_HeroLevelUpLabel )
		{
			return;
		}

		//갯수
		m_OwnEXPBookItemCntLabel.text = m_nSelectEXPBookNumber.ToString();
		m_UseEXPBookItemCntInput.value = m_nUseEXPBookNumber.ToString();
		// The preview level label is shown only while at least one book is chosen.
		if( 0 < m_nUseEXPBookNumber )
		{
			m_HeroLevelUpLabel.gameObject.SetActive( true );
		}
		else
		{
			m_HeroLevelUpLabel.gameObject.SetActive( false );
		}
	}

	private void Send_EXPBookUseResult()
	{
		ITEM_INFO pItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo( m_nSelectedEXPBookUniqueIdx );
		if( null == pItemInfo )
		{
			return ;
		}

		eITEM_POSTYPE ePItemPos = Define_Item.GetItemPosTypeByItemType(pItemInfo.eItemType);
		ITEM pItem = User.Instance.ItemInventory.GetItemByItemUnique( (short)ePItemPos, pItemInfo.i32ItemUnique );
		if( null == pItem )
		{
			return;
		}

		//패킷 락
		if( false == foundation.NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_USE_EXP_BOOK_REQ, true) )
		{
			return;
		}

		// The leader flag, the current name label and the total EXP (count times per-book EXP) are
		// saved now, because the reload after the result replaces them.
		m_bResultLeader = User.Instance.HerosInvetory.IsLeader( m_nSelectedHeroID );
		m_strResultHeroName = m_strHeroName;
		m_strResultEXP = (m_nUseEXPBookNumber * m_nIncreaseEXP).ToString();
		// The request is taken from the object pool, filled with the hero, the item slot and the
		// count, sent, then released back to the pool.
		PROTOCOL.GAME.GS_ITEM_USE_EXP_BOOK_REQ pData = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ITEM_USE_EXP_BOOK_REQ>();
		pData.i64HeroID = m_nSelectedHeroID;
		pData.i16PosType = pItem.i16PosType;
		pData.i16ItemPos = pItem.i16ItemPos;
		pData.i64ItemNum = m_nUseEXPBookNumber;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_USE_EXP_BOOK_REQ, pData );
		Core.Memory.ObjectPools.Release( pData );

		//패킷 언락
		foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_USE_EXP_BOOK_REQ, false);
	}

	public void SetEXPBookUseResult( bool bLevelUp )
	{
		m_bResultLevelUp = bLevelUp;
		EXPBookInit( m_nSelectedHeroID, false );

		// The book effect plays for every result except a leader level-up; a leader result also
		// refreshes the lobby user info.
		if( false == m_bResultLevelUp || false == m_bResultLeader )
		{
			SetResultEffectStart();
		}
		
		if( true == m_bResultLeader )
		{
			UILobbyMain pForm = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3","UI Root (2D)");
			if( null != pForm )
			{
				pForm.SetUserInfo();
			}
		}
	}

	private void ResultEffectInit()
	{
		if( null == m_ResultEffect )
		{
			var baseData = EffectUtility.MakeEffectBaseData( "FX_DIRECT_BOOKCOMP" );
			m_ResultEffect = EffectManager.Instance.CreateEffect( baseData, ResultEffectCallback );
		}
	}

	private void ResultEffectCallback( SFXEffect sfxEffect )
	{
		if ( null == sfxEffect )
		{
			return;
		}
		// The effect is attached to this form at unit scale and origin, given a render queue, and
		// hidden until SetResultEffectStart plays it.
		sfxEffect.transform.parent = base.gameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.GetChild(0).localScale = Vector3.one;
		
		//Set Render Queue
		ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, 3100 );

		//Active off
		sfxEffect.transform.gameObject.SetActive( false );
	}

	private void SetResultEffectStart()
	{
		if( null == m_ResultEffect || null == m_BlackBG || null == m_ResultEffectTime )
		{
			return;
		}

		//사운드 재생
		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "ETC", "BOOK-COMP", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

		m_BlackBG.gameObject.SetActive( true );
		m_ResultEffect.SetPlay();
		// The timer runs for the effect's lifetime; UpdateForm ends the effect when it expires.
		m_ResultEffectTime.Set( m_ResultEffect.baseData.LifeTime );
		m_ResultEffectTime.Play();
	}

	private void SetResultEffectEnd( bool bNotify )
	{
		if( null == m_ResultEffect || null == m_BlackBG || null == m_ResultEffectTime )
		{
			return;
		}

		m_BlackBG.gameObject.SetActive( false );
		m_ResultEffect.gameObject.SetActive( false );
		m_ResultEffectTime.Stop();
		if( true == bNotify )
		{
			SetResultNotify();
		}
	}

	private void SetResultNotify()
	{
		string strNotify = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("293");
		// Fills the notice template's name and EXP placeholders with the values saved at send
		// time.
		strNotify = strNotify.Replace( "[@name@]", m_strResultHeroName );
		strNotify = strNotify.Replace( "[@exp@]", m_strResultEXP );
		UIFormManager.Instance.OpenNotify( strNotify,2.5f );
	}

	public bool IsResultEffect()
	{
		// For a leader level-up, the result counts as running while the user level-up form is
		// visible; otherwise it runs while the effect timer plays.
		if( true == m_bResultLevelUp && true == m_bResultLeader )
		{
			UIUserLevelUP pForm = UIFormManager.Instance.FindUIForm<UIUserLevelUP>("User_LevelUP_dlg");
			if( null == pForm )
			{
				return false;
			}

			return pForm.Visible;
		}

		if( null == m_ResultEffectTime )
		{
			return false;
		}

		return m_ResultEffectTime.isPlay();
	}
	#endregion
}
