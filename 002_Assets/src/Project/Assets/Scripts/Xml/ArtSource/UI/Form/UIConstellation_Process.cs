/*
 * Popup for spending star shards to add potential to one hero. SetInfo reads the owned shard count
 * and fills the hero card, name, constellation and potential labels. It also resets the used count
 * to zero and caches a ratio chosen by rarity. The arrow buttons and the slider change the used
 * count, and _SetSliderGauge recomputes the remaining shards and the gain, which is the used count
 * times the ratio, truncated. The process button sends the hero ID, gain and used count in one
 * packet and locks itself for one second. ShowEffect plays a glow; its callback attaches it, sets
 * its render queue and requests a sound.
 */
using System;

using UnityEngine;

using PROTOCOL;
using PROTOCOL.GAME;

using Core.Memory;

using foundation;

//  별조각 - 잠재력 추가
public class UIConstellation_Process : UIForm
{
    //  < UI Components >
    UIButton _btnClose;
    UIButton _btnProcess;

    UIButton _btnLeft;
    UIButton _btnRight;
    UIButton _btnSlider;

    Transform _tfSolCard;

    UISlider _sliderGauge;

    UILabel _lbHeroName;
    UILabel _lbHeroPorentialNum;     //  캐릭터 보유 잠재력

    UILabel _lbHeroConstellationName;
    UILabel _lbHeroPorentialName;    //  별조각으로 증가시킬 잠재력 gettext 표시 문구

    UILabel _lbPorentialNum_Before;  //  별조각 투자하기 전 잠재력
    UILabel _lbPorentialNum_After;   //  별조각 투자후 잠재력, 별조각 1개당 증가하는 잠재력 1이 아님.

    UILabel _lbUseStarpowderNum;
    UILabel _lbCurStarpowderNum;

    //  < ~UI Components >

    //  선택한 영웅
    Int64 _i64HeroID;

    //  별조각 갯수
    Int64 _i64HasStarDustCount;
    Int64 _i64UseStarDustCount;

    /// <summary>
    /// The count last rendered by _SetSliderGauge. When a slider write from the arrow buttons
    /// rounds back to the same count, this causes the second update to be skipped.
    /// </summary>
    Int64 _i64OldUseStarDuseCount;

    //  별조각 비율상 상승되는 잠재력 (_i64UseStarDustCount * _fProportionHeroRarity)
    Int32 _i32CurPotential;
    /// <summary>
    /// The gain sent with the request; it stays zero until the used count changes.
    /// </summary>
    Int64 _i64RepPotential;

    //  영웅 아이템칸
    UISoldierCard _uiSolCard;

    //  영웅 등급에 따른 별조각 비율
    float _fProportionHeroRarity;

    /// <summary>
    /// Holds at most one glow; ShowEffect and Close destroy the previous one.
    /// </summary>
    SFXEffect _fxEffect = null;

    public override void BindUIControls()
    {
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

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, new EventDelegate.Callback(BtnClick_Close));
        BindEvent(_btnProcess, new EventDelegate.Callback(BtnClick_Process));

        BindEvent(_btnLeft, new EventDelegate.Callback(BtnClick_Decrease));
        BindEvent(_btnRight, new EventDelegate.Callback(BtnClick_Increase));

        BindEvent(_sliderGauge, new EventDelegate.Callback(BtnClick_Slider));
    }

    public override void Close()
    {
        base.Close();

        // The glow is destroyed together with the form.
        if (_fxEffect != null)
        {
            GameObject.DestroyObject(_fxEffect);
            _fxEffect = null;
        }
    }

    public override void Init()
    {
        base.Init();

        // The card prefab is created once under the slot and reset to zero position and unit
        // scale. SetInfo uses _uiSolCard, so Init must come first.
        GameObject tmpGO = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _tfSolCard, false);
        tmpGO.transform.localPosition = Vector3.zero;
        tmpGO.transform.localScale = Vector3.one;
        _uiSolCard = tmpGO.GetComponent<UISoldierCard>();
    }

    public override void CallbackClose()
    {
        Close();
    }

    //  상단 처리
    public void SetInfo(Int64 heroID)
    {
        _i64HeroID = heroID;

        // The owned count is read from the item inventory by unique. It bounds the used count and
        // scales the slider.
        _i64HasStarDustCount = User.Instance.GetItemNumByUnique(420058);
        _i64UseStarDustCount = 0;               //  처음 들어왔을 때는 별조각 사용하지 않는다.

        _i64OldUseStarDuseCount = 0;            //  이전 별조각의 사용 갯수를 초기화 한다.

        _i64RepPotential = 0;                   //  별조각 비율상 상승되는 잠재력

        // The hero info is borrowed from the object pool, filled from the inventory and handed
        // back later in this method.
        Teldetec.COMMON.clHeroInfo tmpHeroInfo = ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByID(_i64HeroID, ref tmpHeroInfo);

        NrTableCharInfo tmpCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(tmpHeroInfo.Kind);

        _uiSolCard.Setcharacter_Other(tmpHeroInfo.Kind, tmpHeroInfo.GetLevel(), tmpHeroInfo.GetGrade(), tmpHeroInfo.byRarity);

        // The leader hero shows the player's name and any other hero shows the table name; the
        // same string fills the gain caption below.
        string StrName = User.Instance.HerosInvetory.IsLeader(_i64HeroID) ? User.Instance.Name : tmpCharInfo.strName;
        _lbHeroName.text = StrName;

        //  캐릭터 현재 잠재력
        byte bCurConstellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(_i64HeroID);
        // The number shown is the hero's constellation level from the inventory, formatted as
        // money.
        _lbHeroPorentialNum.text = MelreLix.StringBuilder.StringFormat("{0} : {1}", 
                                    NrTSingleton<TableText>.Instance.GetTextByInterface("2461"), 
                                    MelreLix.StringUtility.ConvertStringToMoney(bCurConstellationLv));

        //  별자리 종류 및 잠재력 종류 출력 - 2659
        _SetConstellation(tmpCharInfo.szSkillTreeGroup);

        //  사용가능한 별조각 갯수
        _lbCurStarpowderNum.text = MelreLix.StringUtility.ConvertStringToMoney(_i64HasStarDustCount);

        //  투자한 별조각 갯수
        _lbUseStarpowderNum.text = _i64UseStarDustCount.ToString();

        //  별조각 투자  
        _i32CurPotential = tmpHeroInfo.i32Potential;                                //  현재 영웅 잠재력 값
        _lbPorentialNum_Before.text = MelreLix.StringUtility.ConvertStringToMoney(_i32CurPotential);
        // "Before" and "after" start equal because nothing is used yet.
        _lbPorentialNum_After.text = MelreLix.StringUtility.ConvertStringToMoney(_i32CurPotential);

        //  상승될 잠재력 문구 표시
        string tmpStr = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref tmpStr, NrTSingleton<TableText>.Instance.GetTextByInterface("2660"),
                                                        "charname", StrName);

        _lbHeroPorentialName.text = tmpStr;

        //  영웅 정보 반환
        ObjectPools.Release(tmpHeroInfo);

        //  별조각 투자 갯수바 초기화
        _sliderGauge.value = 0;

        //  영웅 등급에 따른 별조각 비율을 받아옴
        _fProportionHeroRarity = _GetProportion_HeroRarity(tmpHeroInfo.byRarity);

    }
    
    public void ShowEffect()
    {
        // Any live glow is destroyed first, so repeated calls leave a single effect.
        if (_fxEffect != null)
        {
            GameObject.DestroyObject(_fxEffect);
            _fxEffect = null;
        }

        SFXEffect.BaseData fxBaseData = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_STARDUSTGLOW");
        // The effect is built with this form's GameObject as its parent in the base data;
        // _EffectCallback places it.
        _fxEffect = EffectManager.Instance.CreateEffect(fxBaseData, _EffectCallback);
    }

    //  별자리 종류 
    private void _SetConstellation(string skillTreeGroup)
    {
        string tmpStr = string.Empty;

        // The first row of the hero's skill-tree group decides the constellation. Its TierID is
        // cast to the constellation enum and mapped to one of twelve interface text IDs.
        NrTableSkillTree_Info skillTreeInfo = NrTSingleton<TableSkillTree_Info>.Instance.Get(skillTreeGroup, 0);
        if (skillTreeInfo != null)
        {
            switch ((Teldetec.COMMON.eConstellationType)skillTreeInfo.TierID)
            {
                case Teldetec.COMMON.eConstellationType.Aries:                      //  1. 물리
                    tmpStr = "2509";
                    break;
                case Teldetec.COMMON.eConstellationType.Taurus:                        //  2. 마법
                    tmpStr = "2510";
                    break;
                case Teldetec.COMMON.eConstellationType.Gemini:                   //  3. 인문
                    tmpStr = "2511";
                    break;
                case Teldetec.COMMON.eConstellationType.Cancer:                       //  4. 사회
                    tmpStr = "2512";
                    break;
                case Teldetec.COMMON.eConstellationType.Leo:                 //  5. 생명
                    tmpStr = "2513";
                    break;
                case Teldetec.COMMON.eConstellationType.Virgo:                //  6. 지구
                    tmpStr = "2514";
                    break;
                case Teldetec.COMMON.eConstellationType.Libra:           //  7. 체육
                    tmpStr = "2515";
                    break;
                case Teldetec.COMMON.eConstellationType.Scorpio:                //  8. 예체능
                    tmpStr = "2516";
                    break;
                case Teldetec.COMMON.eConstellationType.Sagittarius:      //  9. 기술
                    tmpStr = "2517";
                    break;
                case Teldetec.COMMON.eConstellationType.Capricormus:                    //  10. 민속학
                    tmpStr = "2518";
                    break;
                case Teldetec.COMMON.eConstellationType.Aquarius:                      //  11. 패션
                    tmpStr = "2519";
                    break;
                case Teldetec.COMMON.eConstellationType.Pisces:              //  12. 문화
                    tmpStr = "2520";
                    break;
            }
        }

        string strRes = string.Empty;
        // The chosen constellation name fills the constelName parameter of the interface text.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strRes, NrTSingleton<TableText>.Instance.GetTextByInterface("2659"),
                                                        "constelName", NrTSingleton<TableText>.Instance.GetTextByInterface(tmpStr));
        _lbHeroConstellationName.text = strRes;
    }

    private void BtnClick_Close()
    {
        Close();
    }

    //  슬라이더
    private void BtnClick_Slider()
    {
        //  입력받은 별조각과 현재별조각 갯수가 일치하지 않는 경우가 발생하므로 Round 처리
        _i64UseStarDustCount = (int)Mathf.Round(_sliderGauge.value * _i64HasStarDustCount);

        // Resets a negative result to zero. When no shards are owned the product is already zero.
        if (_i64UseStarDustCount < 1 && (_i64HasStarDustCount == 0 || _i64UseStarDustCount < 0))
        {
            _i64UseStarDustCount = 0;
        }

        // false: the value came from the slider, so the gauge is not written back.
        _SetSliderGauge(false);
    }

    //  사용처리
    private void BtnClick_Process()
    {
        _btnProcess.isEnabled = false;
        // Locks the button, and Invoke re-enables it after one second whatever the reply.
        Invoke("_InitProcessBtn", 1);

        // The packet is borrowed from the pool, filled, sent and released straight after
        // SendObject.
        GS_HERO_CONSTELLATION_POTENTIAL_REQ tmpPKT = ObjectPools.Acquire<GS_HERO_CONSTELLATION_POTENTIAL_REQ>();
        tmpPKT.HeroID = _i64HeroID;
        tmpPKT.UsePotentialCount = (int)_i64RepPotential;
        tmpPKT.UseStarDustCount = _i64UseStarDustCount;            //  사용하는 별조각 갯수
        SendPacket.GetInstance().SendObject(187, tmpPKT);

        ObjectPools.Release(tmpPKT);

    }

    private void _InitProcessBtn()
    {
        _btnProcess.isEnabled = true;
    }

    //  Btn_Decrease   -   감소하다.
    private void BtnClick_Decrease()
    {
        // Clamped at zero. true makes _SetSliderGauge move the slider to match the count.
        --_i64UseStarDustCount;
        if (_i64UseStarDustCount < 0)
        {
            _i64UseStarDustCount = 0;
        }
        
        _SetSliderGauge(true);
    }

    //  Btn_Increase    -   증가하다.
    private void BtnClick_Increase()
    {
        // Clamped to the owned count.
        ++_i64UseStarDustCount;
        
        if (_i64UseStarDustCount > _i64HasStarDustCount)
        {
            _i64UseStarDustCount = _i64HasStarDustCount;
        }

        _SetSliderGauge(true);
    }

    //  이동바등 변경시 해당내역 표시
    private void _SetSliderGauge(bool slider)
    {
        // The count has not changed since the last render, so there is nothing to update.
        if (_i64OldUseStarDuseCount == _i64UseStarDustCount)
        {
            return;
        }

        _i64OldUseStarDuseCount = _i64UseStarDustCount;

        if (slider == true)
        {
            // e.g. 3 of 12 shards used puts the slider at 0.25.
            _sliderGauge.value = (float)_i64UseStarDustCount / _i64HasStarDustCount;
        }
        
        _lbUseStarpowderNum.text = MelreLix.StringUtility.ConvertStringToMoney(_i64UseStarDustCount);

        // The remaining shards shown are the owned count minus the used count.
        _lbCurStarpowderNum.text = MelreLix.StringUtility.ConvertStringToMoney(_i64HasStarDustCount - _i64UseStarDustCount);

        //  잠재력 상승치 = (투자갯수 * 비율)
        _i64RepPotential = (Int64)(_i64UseStarDustCount * _fProportionHeroRarity);
        // The gain is the used count times the ratio, truncated toward zero; e.g. 7 shards at a
        // ratio of 1.5 gives 10.5, so 10, which is shown added to the current potential.
        _lbPorentialNum_After.text = MelreLix.StringUtility.ConvertStringToMoney(_i32CurPotential + _i64RepPotential);

    }

    //  영웅 레어 등급에 따른 별조각 비율
    private float _GetProportion_HeroRarity(int type)
    {
        // NORMAL, EPIC and UNIQUE read their ratios from the common constant table. Any other
        // rarity gets 0, which makes every gain zero.
        switch ((Teldetec.COMMON.COMMON_Type.eHERO_RARITY)type)
        {
            case Teldetec.COMMON.COMMON_Type.eHERO_RARITY.NORMAL:
                return NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.PROPORTION_POTENTAIL_HERORARITY_NOMAL);
            case Teldetec.COMMON.COMMON_Type.eHERO_RARITY.EPIC:
                return NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.PROPORTION_POTENTAIL_HERORARITY_RARE);
            case Teldetec.COMMON.COMMON_Type.eHERO_RARITY.UNIQUE:
                return NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.PROPORTION_POTENTAIL_HERORARITY_LEGEND);
            default:
                return 0;
        }

    }

    private void _EffectCallback(SFXEffect sfxEffect)
    {
        // The effect is attached to the base data's parent, scaled by its effect info scale, and
        // reset to zero local position and identity rotation.
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.localRotation = Quaternion.identity;

        // The render queue is set on the renderers under the effect's GameObject.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3060);

        // 잠재력 상승 사운드를 출력한다.
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "SKILL-UPGRADE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }
}
