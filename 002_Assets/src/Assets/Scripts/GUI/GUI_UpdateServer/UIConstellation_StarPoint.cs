/*
 * Runs one star button on the constellation screen. SetStar stores the hero, tier count and skill
 * tree row, shows the start, bronze or gold frame that matches the button type, and attaches a
 * glow effect. A click opens the skill popup for the four base tier types and the option popup for
 * any other, passing the stored count and the hero's constellation level read at click time.
 * SetTierCount only updates the count that the next click passes on.
 */
using UnityEngine;
using foundation;
using PROTOCOL.GAME;
using Teldetec.COMMON;
using PROTOCOL;

public class UIConstellation_StarPoint : MonoBehaviour
{
    public delegate void DelegateClick(short tierIndex);

    [SerializeField]
    private Transform _tfStart = null;
    [SerializeField]
    private Transform _tfBronze = null;
    [SerializeField]
    private Transform _tfSilver = null;
    [SerializeField]
    private Transform _tfGold = null;
    [SerializeField]
    private UISprite _spSkillIcon = null;
    [SerializeField]
    private UIButton _btnClick = null;

    private short _i16TierIndex = 0;
    private short _i16CurTierCount = 0;
    private long _i64HeroID = 0;

    private NrTableSkillTree_Info _skillTreeInfo;
    private DelegateClick _onClick;
    private SFXEffect _sfxEffect;


    public DelegateClick Click
    {
        set { _onClick = value; }
    }

    /// <summary>
    /// Returns null when no button is assigned.
    /// </summary>
    public GameObject StarButton
    {
        get
        {
            if (_btnClick == null)
                return null;

            return _btnClick.gameObject;
        }
    }

    void Awake()
    {
        // Hooks the click during Awake, so _btnClick must be assigned in the inspector before this
        // object wakes.
        _btnClick.onClick.Add(new EventDelegate(Btn_OnClick));
    }

    public short GetTierIndex()
    {
        return _i16TierIndex;
    }
    //별초기화
    public void SetStar(long heroID, short curTierCount, NrTableSkillTree_Info skillTreeInfo)
    {
        _i64HeroID = heroID;
        _i16CurTierCount = curTierCount;
        _skillTreeInfo = skillTreeInfo;
        _i16TierIndex = _skillTreeInfo.TierIndex;
        _spSkillIcon.spriteName = _skillTreeInfo.TierIcon;

        _SetBtnType(skillTreeInfo.eSkillTreeButtonType);
        _AddEffect();
    }

    private void _AddEffect()
    {
        // Removes the previous glow by its ID so that calling SetStar again does not stack
        // effects.
        if (_sfxEffect != null)
        {
            EffectManager.Instance.RemoveEffect(_sfxEffect.ID);
            _sfxEffect = null;
        }

        // START gets the silver glow, SQUARE or SILVER gets the gold glow, and any other type gets
        // no glow.
        if (_skillTreeInfo.eSkillTreeButtonType == eSKILL_TREE_BUTTON_TYPE.START)
        {
            var baseData = EffectUtility.MakeEffectBaseData(this.gameObject, "FX_UI_STARGLOW_SILVER");
            _sfxEffect = EffectManager.Instance.CreateEffect(baseData, new SFXEffect.CallBack(_EffectCallback));
        }
        else if (_skillTreeInfo.eSkillTreeButtonType == eSKILL_TREE_BUTTON_TYPE.eSTBT_SQUARE
                || _skillTreeInfo.eSkillTreeButtonType == eSKILL_TREE_BUTTON_TYPE.SILVER)
        {
            var baseData = EffectUtility.MakeEffectBaseData(this.gameObject, "FX_UI_STARGLOW_GOLD");
            _sfxEffect = EffectManager.Instance.CreateEffect(baseData, new SFXEffect.CallBack(_EffectCallback));
        }
    }

    void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.localRotation = Quaternion.identity;

        // Places the effect on its parent like the popup's callback does, but with render queue
        // 3006.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3006);
    }

    public void SetTierCount(short curTierCount)
    {
        _i16CurTierCount = curTierCount;
    }

    private void _SetBtnType(eSKILL_TREE_BUTTON_TYPE type)
    {
        // SILVER, SQUARE and CYCLE all show the gold frame, and no branch turns the silver frame
        // on. Any type not listed leaves the frames as they were.
        if (type == eSKILL_TREE_BUTTON_TYPE.START)
        {
            _tfStart.gameObject.SetActive(true);
            _tfBronze.gameObject.SetActive(false);
            _tfSilver.gameObject.SetActive(false);
            _tfGold.gameObject.SetActive(false);
        }
        else if (type == eSKILL_TREE_BUTTON_TYPE.BRONZE)
        {
            _tfStart.gameObject.SetActive(false);
            _tfBronze.gameObject.SetActive(true);
            _tfSilver.gameObject.SetActive(false);
            _tfGold.gameObject.SetActive(false);
        }
        else if (type == eSKILL_TREE_BUTTON_TYPE.SILVER
            || type == eSKILL_TREE_BUTTON_TYPE.eSTBT_SQUARE
            || type == eSKILL_TREE_BUTTON_TYPE.eSTBT_CYCLE)
        {
            _tfStart.gameObject.SetActive(false);
            _tfBronze.gameObject.SetActive(false);
            _tfSilver.gameObject.SetActive(false);
            _tfGold.gameObject.SetActive(true);
        }


    }

    private void Btn_OnClick()
    {
        // The level is read when the click happens, so it reflects any upgrade made since SetStar.
        var constellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(_i64HeroID);

        //별의 티어타입이 기본일경우.
        if (_skillTreeInfo.eSkillTierType[0] == eSkillTreeTierType.eSKILL_TREE_TIER_TYPE_BASE_START
            || _skillTreeInfo.eSkillTierType[0] == eSkillTreeTierType.eSKILL_TREE_TIER_TYPE_BASE_START + 1
            || _skillTreeInfo.eSkillTierType[0] == eSkillTreeTierType.eSKILL_TREE_TIER_TYPE_BASE_START + 2
            || _skillTreeInfo.eSkillTierType[0] == eSkillTreeTierType.eSKILL_TREE_TIER_TYPE_BASE_START + 3)
        {
            var uiPopup = UIFormManager.Instance.OpenUIForm<UIConstellation_SkillPopup>("HeroManagement_Constellation_SkillPopup", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiPopup != null)
            {
                uiPopup.SetInfo(_i64HeroID, _i16CurTierCount, constellationLv, _skillTreeInfo, gameObject);
            }
        }
        else //별의 티어타입이 추가옵션일경우.
        {
            var uiPopup = UIFormManager.Instance.OpenUIForm<UIConstellation_Popup>("HeroManagement_Constellation_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiPopup != null)
            {
                uiPopup.SetInfo(_i64HeroID, _i16CurTierCount, constellationLv, _skillTreeInfo, gameObject);
            }

        }
    }

    public eSKILL_TREE_BUTTON_TYPE GetSkillTreeButtonType()
    {
        // Returns NONE until SetStar has stored a row.
        if (_skillTreeInfo == null)
            return eSKILL_TREE_BUTTON_TYPE.NONE;

        return _skillTreeInfo.eSkillTreeButtonType;
    }
}
