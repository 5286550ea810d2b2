/*
 * Draws one hero row in the camp add-hero list and reports a press of its select button back to
 * the owning form. The grid hands each row a clCamp_AddHero_Info through SetGridData, which copies
 * the hero into the row's own m_HeroInfo and stores the row's click callback. Click_Select then
 * passes the row itself to that callback, and the caller reads the hero from m_HeroInfo.
 */
using UnityEngine;
using foundation;

public class UILobby_Camp_AddHero_Info : MonoBehaviour
{
    /// <summary>
    /// Row data built by the camp add-hero form: the hero to show, the callback for selection, and
    /// sort data filled when the list is built.
    /// </summary>
    public class clCamp_AddHero_Info
    {
	    public Teldetec.COMMON.clHeroInfo			        _HeroInfo;
	    public DelegateClick					    OnClickHeroInfo;
	    public Teldetec.COMMON.HERO_SORT_DATA             _HeroSortData = new Teldetec.COMMON.HERO_SORT_DATA();
    }

    public delegate void DelegateClick(UILobby_Camp_AddHero_Info _Camp_AddHero_Info);
	private DelegateClick					             _onClick;                     
    
    #region Field

	[SerializeField] private UISoldierCard      m_SoldierCard;
	[SerializeField] private UILabel			m_lbName;
    [SerializeField] private UILabel            m_lbLevel;
    [SerializeField] private UISlider           m_sdExp;
    [SerializeField] private UIButton           m_btSelect;
	[SerializeField] private UILabel			m_lbExp;

    public Teldetec.COMMON.clHeroInfo            m_HeroInfo = new Teldetec.COMMON.clHeroInfo();

    #endregion Field

    #region Base Method

    //================================================================================
    // 델리게이트 속성
    //================================================================================
    public DelegateClick                Click
    {
        set { _onClick = value; }
    }

	// Use this for initialization
	private void Awake()
	{
        // Clears any existing handlers before adding Click_Select so that one press calls it once.
        if (m_btSelect != null)
        {
            m_btSelect.onClick.Clear();
			m_btSelect.onClick.Add(new EventDelegate(Click_Select));
        }			
	}

    #endregion Base Method

    #region Public Method

    public void SetGridData(object[] obj)
    {
        // The row's data sits at index 1 of the array; any other type leaves the row unchanged.
        clCamp_AddHero_Info Camp_AddHero = obj[1] as clCamp_AddHero_Info;
        if (Camp_AddHero == null)
            return;

        SetHeroInfo(Camp_AddHero._HeroInfo);
		_onClick 					= Camp_AddHero.OnClickHeroInfo;
    }

    public void SetHeroInfo(Teldetec.COMMON.clHeroInfo _HeroInfo)
    {
        // Copied into this row's own instance, which the callback reads after Click_Select.
        m_HeroInfo.Set(_HeroInfo);

        NrTableCharInfo heroinfo = NrTSingleton<TableCharInfo>.Instance.Get(m_HeroInfo.Kind);
        m_lbName.text   = heroinfo.strName;
        m_lbLevel.text  = MelreLix.StringBuilder.StringFormat("Lv.{0}", m_HeroInfo.GetLevel());
        
        m_SoldierCard.SetCharacter(m_HeroInfo.Kind, m_HeroInfo.i64HeroID, 
            0, m_HeroInfo.GetLevel(), eUIPanelType.eUIPanelType_None);
        float fTemp = NrTSingleton<TableLevel_Exp>.Instance.GetExpRate(m_HeroInfo);
        m_sdExp.value = fTemp;

        // 최대 레벨일때 
        short sMaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(m_HeroInfo.GetGrade());
        // Below the grade's level limit, the label shows current experience over the table value
        // for the next level; a level 10 hero reads the row for level 11. A missing row leaves the
        // label text as it was, and at the limit the experience is shown over itself.
        if (sMaxLevel > _HeroInfo.GetLevel())
        {
            NrTableLevel_Exp cTable = NrTSingleton<TableLevel_Exp>.Instance.Get((short)(m_HeroInfo.GetLevel() + 1));
            if (cTable != null)
            {
                m_lbExp.text = MelreLix.StringBuilder.StringFormat("({0}/{1})", m_HeroInfo.Exp, cTable.EXP);
            }
        }
        else
        {
            m_lbExp.text = MelreLix.StringBuilder.StringFormat("({0}/{1})", m_HeroInfo.Exp, _HeroInfo.Exp);
        }
    }

    #endregion Public Method

    #region Event Method

    private void Click_Select()
    {
		if (_onClick != null)
			_onClick(this);
    }

    #endregion Event Method
}
