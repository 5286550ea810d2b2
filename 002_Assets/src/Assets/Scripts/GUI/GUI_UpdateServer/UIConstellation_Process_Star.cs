/*
 * Runs a popup that lets the player give back part of a hero's potential for star powder, then
 * sends that choice to the server. SetInfo must run after Init, because it fills the soldier card
 * that Init creates. SetInfo loads the hero's potential count, the user's current item count and
 * the conversion rate, and resets every count to zero. The left and right buttons and the slider
 * each change _i64UsePotentialCount and then call _SetSliderGauge, which refreshes the labels and
 * recomputes _i64RepStarpowder. BtnClick_Process sends the used potential and that computed
 * amount, and locks its button for one second.
 */
using UnityEngine;
using Core.Memory;
using MelreLix;

using Teldetec.Framework.Stage;
using PROTOCOL;
using foundation;
using PROTOCOL.GAME;
using Teldetec.COMMON;

public class UIConstellation_Process_Star : UIForm
{
    private UIButton _btnClose = null;
    private UIButton _btnProcess = null;
    private UIButton _btnLeft = null;
    private UIButton _btnRight = null;
    private UIButton _btnSlider = null;

    private Transform _tfSolCard = null;
    private UISlider _sliderGauge = null;

    private UILabel _lbHeroName = null;
    private UILabel _lbHeroPorentialNum = null;
    private UILabel _lbHeroConstellationName = null;
    private UILabel _lbHeroPorentialName = null;

    private UILabel _lbPorentialNum_Before = null;
    private UILabel _lbPorentialNum_After = null;
    private UILabel _lbUseStarpowderNum = null;
    private UILabel _lbCurStarpowderNum = null;

    private long _i64HeroID = 0;
    private long _i64HasPotentialCount = 0;      //가지고있는 잠재력 갯수.

    private long _i64UsePotentialCount = 0;           //사용할 잠재력 갯수
    private long _i64OldUsePotentialCount = 0;     //슬라이드 용도.(이전에 셋팅했던 사용할 잠재력 갯수)

    private long _i64CurStarpowder = 0;         //현재 유저가 가지고 있는 별가루
    private long _i64RepStarpowder = 0;         //잠재력 반환하여 만들 별가루.

    private UISoldierCard _uiSolCard = null;

    /// <summary>
    /// Multiplier from used potential to returned star powder. SetInfo fills it from the
    /// POTENTIAL_REDUCATION common constant, not from the hero's rarity, and it stays 0 until
    /// SetInfo runs.
    /// </summary>
    private float _fProportionHeroRarity = 0;

    /// <summary>
    /// Glow created by ShowEffect, kept so that a repeat call or Close can destroy the previous
    /// one.
    /// </summary>
    private SFXEffect _fxEffect;
    

    // Use this for initialization
    public override void BindUIControls()
    {
        // Each field is bound to the control with the given name, so renaming a child in the
        // prefab means changing the matching string here.
        BindControl(ref _btnClose, "Btn_Close");
        BindControl(ref _btnProcess, "Btn_Process");
        BindControl(ref _btnLeft, "Btn_Left");
        BindControl(ref _btnRight, "Btn_Right");

        BindControl(ref _tfSolCard, "SolCard_Slot");

        BindControl(ref _sliderGauge, "UseStarpowder_Gauge_Bg");

        BindControl(ref _lbHeroName, "Label_Name");
        BindControl(ref _lbHeroPorentialNum, "Label_Potential");
        BindControl(ref _lbHeroConstellationName, "Label_Constellation");
        BindControl(ref _lbHeroPorentialName, "Label_Potential_Info");

        BindControl(ref _lbPorentialNum_Before, "Label_Before_Num");
        BindControl(ref _lbPorentialNum_After, "Label_After_Num");
        BindControl(ref _lbUseStarpowderNum, "Label_UseStarpowder_Num");
        BindControl(ref _lbCurStarpowderNum, "Label_Star_Num");
    }

    // Use this for initialization
    public override void BindUIEvents()
    {
        BindEvent(_btnClose, BtnClick_Close);
        BindEvent(_btnProcess, BtnClick_Process);
        BindEvent(_btnLeft, BtnClick_Decrease);
        BindEvent(_btnRight, BtnClick_Increase);
        // The gauge is bound like the buttons, so BtnClick_Slider runs on its event and reads the
        // gauge's current value.
        BindEvent(_sliderGauge, BtnClick_Slider);
    }

    public override void Close()
    {
        base.Close();

        // Destroys the glow only if ShowEffect made one, and clears the field so the next open
        // starts without it.
        if (_fxEffect != null) {
            GameObject.DestroyObject(_fxEffect);
            _fxEffect = null;
        }
    }

    public override void Init()
    {
        base.Init();
        // Instantiates the soldier card under the slot and resets its transform so it sits at the
        // slot's origin at unit scale. SetInfo relies on _uiSolCard being set here.
        GameObject goSolCard = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _tfSolCard);
        goSolCard.transform.localPosition = Vector3.zero;
        goSolCard.transform.localScale = Vector3.one;
        _uiSolCard = goSolCard.GetComponent<UISoldierCard>();
    }

    public override void CallbackClose()
    {
        Close();
    }

    public void SetInfo(long heroID)
    {
        _i64HeroID = heroID;
        // The hero info is taken from a pool and filled by the inventory lookup. It goes back to
        // the pool near the end of this method, so no field may keep it.
        var pHeroInfo = ObjectPools.Acquire<clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByID(_i64HeroID, ref pHeroInfo);

        NrTableCharInfo pTableInfo = TableCharInfo.Instance.Get(pHeroInfo.Kind);

        //캐릭터카드 정보셋팅.
        _uiSolCard.Setcharacter_Other(pHeroInfo.Kind, pHeroInfo.GetLevel(), pHeroInfo.GetGrade(), (byte)pHeroInfo.byRarity);

        // Every open starts with nothing used, so the old count, the return amount and the slider
        // all match the zero labels set below.
        _i64HasPotentialCount = pHeroInfo.i32Potential;
        _i64UsePotentialCount = 0;
        _i64OldUsePotentialCount = 0;
        _i64RepStarpowder = 0;
        // _i64CurStarpowder is the user's held count of the item with this fixed unique.
        _i64CurStarpowder = User.Instance.GetItemNumByUnique(420058);


        //캐릭터이름
        string heroName = (User.Instance.HerosInvetory.IsLeader(_i64HeroID) == true)
            ? User.Instance.Name : pTableInfo.strName;
        // The leader hero shows the user's own name instead of the table name, and the text
        // template below reuses the same name.
        _lbHeroName.text = heroName;

        //캐릭터잠재력
        byte bHerolConstellation = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(_i64HeroID);
        // This label shows the hero's constellation level from the inventory, not the potential
        // count, next to interface text 2461.
        _lbHeroPorentialNum.text = StringBuilder.StringFormat("{0} : {1}",
                                                                   TableText.Instance.GetTextByInterface("2461"),
                                                                   StringUtility.ConvertStringToMoney(bHerolConstellation));
        //성좌명
        _SetConstellation(pTableInfo.szSkillTreeGroup);

        //현재 가지고 있는 잠재력 수
        _lbCurStarpowderNum.text = StringUtility.ConvertStringToMoney(_i64HasPotentialCount);
        //사용할 잠재력 수
        _lbUseStarpowderNum.text = _i64UsePotentialCount.ToString();

        //잠재력 소비후 별가루 변화수치.
        _lbPorentialNum_Before.text = StringUtility.ConvertStringToMoney(_i64CurStarpowder);
        // Before and after show the same amount because nothing is used yet. _SetSliderGauge later
        // updates only the after label.
        _lbPorentialNum_After.text = StringUtility.ConvertStringToMoney(_i64CurStarpowder);

        //성좌이름
        string str = string.Empty;
        // Builds str from template 2660, putting the displayed hero name in place of the charname
        // parameter.
        TextParser.Instance.ReplaceParam(ref str,
                                                                   TableText.Instance.GetTextByInterface("2660"),
                                                                   "charname", heroName);
        _lbHeroPorentialName.text = str;

        // Released only after the last read of pHeroInfo above.
        ObjectPools.Release(pHeroInfo);
        // Zeroing the gauge matches the zeroed counts. Because _i64OldUsePotentialCount is also 0,
        // a later slider event that rounds to 0 changes nothing in _SetSliderGauge.
        _sliderGauge.value = 0;

        _fProportionHeroRarity = _GetProportion_Potention();
    }

    public void ShowEffect()
    {
        // Destroys any earlier glow so only one exists, then creates a new one on this form's
        // object. _EffectCallback places it once it is created.
        if (_fxEffect != null)
        {
            GameObject.DestroyObject(_fxEffect);
            _fxEffect = null;
        }

        var baseData = EffectUtility.MakeEffectBaseData(this.gameObject, "FX_UI_STARDUSTGLOW");
        _fxEffect = EffectManager.Instance.CreateEffect(baseData, _EffectCallback);
    }

    /// <summary>
    /// Maps the tier id of the group's row at index 0 to one of twelve sign text keys, then fills
    /// template 2659's constelName parameter with that text. If no row is found or the tier id has
    /// no case, the key stays empty.
    /// </summary>
    private void _SetConstellation(string skillTreeGroup)
    {
        string constellationName = string.Empty;
        var skillTreeInfo = TableSkillTree_Info.Instance.Get(skillTreeGroup, 0);
        if (skillTreeInfo != null)
        {
            switch ((eConstellationType)skillTreeInfo.TierID)
            {
                case eConstellationType.Aries:
                    constellationName = "2509";
                    break;
                case eConstellationType.Taurus:
                    constellationName = "2510";
                    break;
                case eConstellationType.Gemini:
                    constellationName = "2511";
                    break;
                case eConstellationType.Cancer:
                    constellationName = "2512";
                    break;
                case eConstellationType.Leo:
                    constellationName = "2513";
                    break;
                case eConstellationType.Virgo:
                    constellationName = "2514";
                    break;
                case eConstellationType.Libra:
                    constellationName = "2515";
                    break;
                case eConstellationType.Scorpio:
                    constellationName = "2516";
                    break;
                case eConstellationType.Sagittarius:
                    constellationName = "2517";
                    break;
                case eConstellationType.Capricormus:
                    constellationName = "2518";
                    break;
                case eConstellationType.Aquarius:
                    constellationName = "2519";
                    break;
                case eConstellationType.Pisces:
                    constellationName = "2520";
                    break;
                default:
                    break;
            }
        }

        //성좌명
        string str = string.Empty;
        TextParser.Instance.ReplaceParam(ref str,
                                                                   TableText.Instance.GetTextByInterface("2659"),
                                                                   "constelName", TableText.Instance.GetTextByInterface(constellationName));
        _lbHeroConstellationName.text = str;
    }
    //------------------------------CLICK-------------------------------
    //10 : 닫기버튼 클릭
    private void BtnClick_Close()
    {
        Close();
    }
    //20 : 슬라이더 클릭 (사용할 별가루 설정)
    private void BtnClick_Slider()
    {
        if (_i64UsePotentialCount > _i64HasPotentialCount)
        {
            _i64UsePotentialCount = _i64HasPotentialCount;
        }

        // Turns the gauge's 0..1 value into a whole count: value times the held count, rounded.
        // For example, 0.3 of 7 held gives 2.1, which becomes 2.
        _i64UsePotentialCount = (int)Mathf.Round(_sliderGauge.value * _i64HasPotentialCount);

        // Clamps a negative result to 0. With nothing held, the count is always 0.
        if (_i64UsePotentialCount < 1)
        {
            if (_i64HasPotentialCount == 0)
            {
                _i64UsePotentialCount = 0;
            }
            else if (_i64UsePotentialCount < 0)
            {
                _i64UsePotentialCount = 0;
            }
        }

        // Passes false so that the gauge, which the user is moving, is not written back.
        _SetSliderGauge(false);
    }

    private void BtnClick_Process()
    {
        // The button stays disabled for one second. Invoke calls _InitProcessBtn by its name, so
        // that string must match the method name.
        _btnProcess.isEnabled = false;

        Invoke("_InitProcessBtn", 1f);

        Debug.LogWarning("사용잠재력::" + _i64UsePotentialCount);
        Debug.LogWarning("환원될별가루::" + _i64RepStarpowder);

        // The request comes from the pool and is released as soon as SendObject returns. It is
        // sent under the number 191.
        var pSendInfo = ObjectPools.Acquire<GS_HERO_POTENTIAL_REDUCTION_REQ>();
        pSendInfo.HeroID = _i64HeroID;
        // The used count is cast to int for the packet, while the powder amount goes as the long
        // that _SetSliderGauge computed.
        pSendInfo.UsePotentialCount = (int)_i64UsePotentialCount;
        pSendInfo.UseStarDustCount = _i64RepStarpowder;

        SendPacket.GetInstance().SendObject(191, pSendInfo);
        ObjectPools.Release(pSendInfo);
    }

    private void _InitProcessBtn()
    {
        _btnProcess.isEnabled = true;
    }

    private void BtnClick_Decrease()
    {
        // Steps down by one and never goes below 0. Passing true then moves the gauge to match.
        _i64UsePotentialCount--;

        if (_i64UsePotentialCount < 0)
        {
            _i64UsePotentialCount = 0;
        }

        _SetSliderGauge(true);
    }

    private void BtnClick_Increase()
    {
        // Steps up by one and never goes past the held count. Passing true then moves the gauge to
        // match.
        _i64UsePotentialCount++;
        if (_i64UsePotentialCount > _i64HasPotentialCount)
        {
            _i64UsePotentialCount = _i64HasPotentialCount;
        }

        _SetSliderGauge(true);
    }

    /// <summary>
    /// Returns early when the count equals the last one applied, so repeated events with the same
    /// value change nothing, and a gauge update that arrives again through BtnClick_Slider with the
    /// same rounded count stops here.
    /// </summary>
    private void _SetSliderGauge(bool slider)
    {
        if (_i64OldUsePotentialCount == _i64UsePotentialCount)
        {
            return;
        }
        _i64OldUsePotentialCount = _i64UsePotentialCount;


        if (slider)
        {
            // The gauge is set to used divided by held. For example, 3 used of 12 held gives 0.25.
            _sliderGauge.value = (float)((double)_i64UsePotentialCount /
                                 (double)_i64HasPotentialCount);
        }

        _lbUseStarpowderNum.text = StringUtility.ConvertStringToMoney(_i64UsePotentialCount);
        // _lbCurStarpowderNum shows the potential left after use, which is held minus used.
        _lbCurStarpowderNum.text = StringUtility.ConvertStringToMoney(_i64HasPotentialCount - _i64UsePotentialCount);

        // The return amount is the used count times the rate, cut toward zero by the long cast.
        // For example, 3 used at a rate of 2.5 gives 7.5, which becomes 7.
        _i64RepStarpowder = (long)(_i64UsePotentialCount * _fProportionHeroRarity);
        //잠재력 소비후 별가루 변화수치.
        _lbPorentialNum_After.text = StringUtility.ConvertStringToMoney(_i64CurStarpowder + _i64RepStarpowder);
    }



    /// <summary>
    /// Returns the common constant for rarity N, R or SR, and 0 for any other rarity value.
    /// </summary>
    private float _GetProportion_HeroRarity(int type)
    {
        switch ((COMMON_Type.eHERO_RARITY)type)
        {
            case COMMON_Type.eHERO_RARITY.HERO_RARITY_N:
                return TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.PROPORTION_POTENTAIL_HERORARITY_NOMAL);
            case COMMON_Type.eHERO_RARITY.HERO_RARITY_R:
                return TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.PROPORTION_POTENTAIL_HERORARITY_RARE);
            case COMMON_Type.eHERO_RARITY.HERO_RARITY_SR:
                return TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.PROPORTION_POTENTAIL_HERORARITY_LEGEND);
        }

        return 0;
    }

    //------------------------잠재력 제자리 돌려놓기 이벤트------------------
    private float _GetProportion_Potention()
    {
        // A single shared constant, the same for every hero.
        return TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.POTENTIAL_REDUCATION);
    }

    /// <summary>
    /// Parents the effect under the object stored in its base data, scales it by the effect's
    /// fScale, zeroes its position and rotation, and applies render queue 3060 through
    /// ShaderUtility. It then requests a sound clip whose download callback plays it.
    /// </summary>
    void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.localRotation = Quaternion.identity;

        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3060);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "SKILL-UPGRADE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }
}
