/*
 * Wraps a soldier card, created in Awake under m_goSolcardParent, together with a label for a
 * clear probability. SetHeroInfo copies a hero into the cached clHeroInfo, fills the card in one
 * of two modes by hero ID and resets the probability to zero. SetProbabillity is then called to
 * show real values. Initialize clears the probability, card and hero for reuse.
 */
using Teldetec.COMMON;
using UnityEngine;

public class UIExpeditionSolcard : MonoBehaviour
{
    [SerializeField]
    private UILabel m_lbClearProbabillity;

    [SerializeField]
    private GameObject m_goSolcardParent;

    /// <summary>
    /// Holds the last value given to SetProbabillity and is zero after Initialize and after
    /// SetHeroInfo.
    /// </summary>
    private long m_i64ClearProbabillity;
    private UISoldierCard m_solCard;
    private clHeroInfo m_HeroInfo;

    public long i64ClearProbabillity
    {
        get { return m_i64ClearProbabillity; }
    }
    /// <summary>
    /// Awake must run before SetHeroInfo, which uses both m_solCard and m_HeroInfo.
    /// </summary>
    private void Awake()
    {
        // 솔카드 초기화
        var obj = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", m_goSolcardParent.transform, false);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        m_solCard = obj.GetComponent<UISoldierCard>();
        m_solCard.Initialize();

        if (m_HeroInfo == null)
        {
            m_HeroInfo = new clHeroInfo();
        }
    }

    public void Initialize()
    {
        m_i64ClearProbabillity = 0;

        if (m_solCard != null)
        {
            m_solCard.Initialize();
        }

        if (m_HeroInfo != null)
        {
            m_HeroInfo.Init();
        }
    }

    public void SetHeroInfo(clHeroInfo heroInfo)
    {
        m_HeroInfo.Set(heroInfo);

        if (m_HeroInfo.i64HeroID <= 0)// 추천 영웅
        {
            // The card is filled from the passed heroInfo, not the copy, and a hero ID of zero or
            // less uses the path without an ID.
            m_solCard.Setcharacter_Other(heroInfo.Kind, heroInfo.GetLevel(), heroInfo.GetGrade(), heroInfo.byRarity);
            m_solCard.SetSpriteDefault(true);
        }
        else
        {
            m_solCard.SetCharacter(heroInfo.Kind, heroInfo.i64HeroID, 0, heroInfo.GetLevel(), eUIPanelType.eUIPanelType_None);
            m_solCard.SetSpriteDefault(false);
        }

        SetProbabillity(0, 0);
    }

    public void SetProbabillity(long probabillity, long heroSpec)
    {
        m_i64ClearProbabillity = probabillity;
        // Shows both numbers as percentages, e.g. 45 and 10 give "45% [10%]"; only the first is
        // stored.
        m_lbClearProbabillity.text = MelreLix.StringBuilder.StringFormat("{0}% [{1}%]", new object[] { m_i64ClearProbabillity, heroSpec });

        // Positive values get the custom color, and zero or negative values turn gray.
        if (probabillity > 0)
        {
            m_lbClearProbabillity.color = MelreLix.ShaderUtility.NewHSV(233f, 223f, 191f, 255f);
        }
        else
        {
            m_lbClearProbabillity.color = Color.gray;
        }
    }

    public long GetHeroID()
    {
        // Returns 0 when no hero info exists, the same value as an unset ID.
        if (m_HeroInfo == null)
        {
            return 0;
        }

        return m_HeroInfo.i64HeroID;
    }
}
