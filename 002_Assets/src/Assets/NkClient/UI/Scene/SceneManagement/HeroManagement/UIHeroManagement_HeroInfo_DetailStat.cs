/*
 * Fills one row of a stat grid: SetGridData pulls the row payload from slot 1 of the object array,
 * and SetStatInfo writes the stat name and the preformatted value into the two labels and copies
 * any hero info into m_HeroInfo.
 */
using UnityEngine;
using Teldetec.Framework;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIHeroManagement_HeroInfo_DetailStat : MonoBehaviour {

    [SerializeField]
    private UILabel m_lbStat;	// 유닛 스텟 이름 

    [SerializeField]
    private UILabel m_lbStatValue;	// 유닛 스텟 값

    public clHeroInfo m_HeroInfo = new clHeroInfo();

    /// <summary>
    /// Row payload; strStatValue is shown exactly as given.
    /// </summary>
    public class clUIHeroManagement_HeroInfo_DetailStat
    {
        public clHeroInfo _HeroInfo;
        public NrTableDetatilStat_Info _DetatilStat_Info;
        public string strStatValue = string.Empty;
    }

    private void Awake()
    { }


    public void SetGridData(object[] obj)
    {
        // Only slot 1 is read, so the array needs at least two entries.
        clUIHeroManagement_HeroInfo_DetailStat _clUIHeroManagement_HeroInfo_DetailStat = obj[1] as clUIHeroManagement_HeroInfo_DetailStat;
        if (_clUIHeroManagement_HeroInfo_DetailStat == null) return;

        SetStatInfo(_clUIHeroManagement_HeroInfo_DetailStat);
    }

    public void SetStatInfo(clUIHeroManagement_HeroInfo_DetailStat _HeroInfo_DetailStat)
    {
        // Without hero info, m_HeroInfo keeps its previous contents.
        if (_HeroInfo_DetailStat._HeroInfo != null)
        {
            m_HeroInfo.Set(_HeroInfo_DetailStat._HeroInfo);
        }
        // _DetatilStat_Info must be set, because its text is read without a check.
        m_lbStat.text = _HeroInfo_DetailStat._DetatilStat_Info.strText;
        m_lbStatValue.text = _HeroInfo_DetailStat.strStatValue;
    }
}
