/*
 * Popup for raising one constellation tier of a hero. SetInfo fills it from a skill-tree row and
 * the hero's tier count. _SetTierInfo then shows either the max-tier layout or the before/after
 * layout with costs, and _ShowHiddenTier toggles the hidden-tier notice. The up button sends a
 * tier-up request and locks itself for one second. SetTierCount refreshes the popup after a
 * tier-up and marks that a glow is owed. Close hides the tier-up effect on the constellation
 * management form and, when that mark is set, loads a star glow at the parent button's position.
 */
using System;

using UnityEngine;

using foundation;

//  별자리 티어 강화 팝업

public class UIConstellation_Popup : UIForm
{
    UISprite _spSkillIcon;  //  별자리 아이콘 이미지

    //  Skill_Grade
    UILabel _lbNowSkillTierGrade;   //  현재 별자리 티어
    UILabel _lbSkillTierMax;        //  별자리 레벨 최대일때 Label(Before)
    UILabel _lbSkillTierBefore;     //  Grade_Info > Label_Before
    UILabel _lbSkillTierAfter;      //  Grade_Info > Label_After
    UILabel _lbNeedPotentialNum;    //  레벨업 요구 잠재력
    UILabel _lbCurPotentialNum;     //  보유 잠재력
    UIButton _btnSkillTierUp;       //  강화 버튼
    //  ~Skill_Grade

    UIButton _btnClose;             //  창 닫기 버튼

    Transform _tfSkill_Grade_Info;  //  별자리 강화 전/후
    Transform _tfSkill_Grade_Full;  //  별자리 강화 완료

    /// <summary>
    /// Shown only for HIDDEN-type rows while the hero's constellation level is below the group's
    /// tier max count; _ShowHiddenTier keeps this rule.
    /// </summary>
    UILabel _lbHiddenTierLabel;

    //  GL_HERO_CONSTELLATION_TIER_UP_REQ
    Int64 _i64HeroID;           //  강화하고자 하는 HeroID
    Int16 _i16TierIndex;        //  TierIndex
    /// <summary>
    /// Tiers gained so far. It is compared with the hidden-tier cap to choose the layout and to
    /// decide whether the button may re-enable.
    /// </summary>
    Int16 _i16CurTierCount;
    byte _byCurConstellationLv; //  1 ~ 12
                                //  ~GL_HERO_CONSTELLATION_TIER_UP_REQ

    //  테이블 인덱스 정보 - 각 별자리들의 정보를 그룹으로 묶어줌
    NrTableSkillTree_Info _skillTreeInfo;

    //  강화 후 이펙트 생성 유무
    bool _CreateTierUpEffect;

    //  별자리 이펙트 부모 - 강화 전 별자리 버튼
    GameObject _goEffectParent;

    /// <summary>
    /// Looked up in Init; Close and SetTierCount call into it, so Init must run before either of
    /// them.
    /// </summary>
    UIHeroManagement_Constellation _uiHeroManagementConstellation;

    public override void BindUIControls()
    {
        BindControl(ref _spSkillIcon, "Sprite_Icn");
        BindControl(ref _lbNowSkillTierGrade, "Label_Grade");
        BindControl(ref _lbHiddenTierLabel, "Label_NotYet");
        BindControl(ref _lbNeedPotentialNum, "Label_Potential_Num");
        BindControl(ref _lbCurPotentialNum, "Label_MyPotential_Num");

        BindControl(ref _tfSkill_Grade_Info, "Grade_Info");
        BindControl(ref _tfSkill_Grade_Full, "Grade_Full");
        BindControl(_tfSkill_Grade_Full, ref _lbSkillTierMax, "Label_Before");
        BindControl(_tfSkill_Grade_Info, ref _lbSkillTierBefore, "Label_Before");
        // The lookup string must match the child's name in the prefab exactly as written,
        // including its spelling.
        BindControl(_tfSkill_Grade_Info, ref _lbSkillTierAfter, "Label_Afrer");
        
        BindControl(ref _btnClose, "Btn_Close");
        BindControl(ref _btnSkillTierUp, "Btn_Up");
        
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnSkillTierUp, new EventDelegate.Callback(BtnClick_TierUp));
        BindEvent(_btnClose, new EventDelegate.Callback(BtnClick_Close));
    }

    public override void Init()
    {
        base.Init();
        _uiHeroManagementConstellation = UIFormManager.Instance.GetUIForm<UIHeroManagement_Constellation>
                            ("HeroManagement_Constellation", "UI Root (2D)", TsLoadRequest.LoadType.None);
    }

    public override void Close()
    {
        base.Close();

        //  강화 후 이펙트가 생성되더라도 UIForm이 Close하면서 이펙트 날아가는 것을 방지
        _uiHeroManagementConstellation.HideTierUpEffect();

        // SetInfo clears this flag and only SetTierCount sets it, so the glow appears only when a
        // tier-up landed during this opening.
        if (_CreateTierUpEffect == true)
        {
            _uiHeroManagementConstellation.LoadStarGlowEffect(_goEffectParent.transform.position);
        }
    }

    //  별자리 버튼 클릭시 팝업
    public void SetInfo(Int64 heroID, Int16 curTierCount, byte curConstellationLv, NrTableSkillTree_Info skillTreeInfo, GameObject goParent)
    {
        // Reopening for another tier re-enables the button; _SetTierInfo disables it again if that
        // tier is already full.
        _btnSkillTierUp.isEnabled = true;

        _CreateTierUpEffect = false;

        _i64HeroID = heroID;
        _i16TierIndex = skillTreeInfo.TierIndex;
        _i16CurTierCount = curTierCount;

        _skillTreeInfo = skillTreeInfo;
        _byCurConstellationLv = curConstellationLv;

        _goEffectParent = goParent;

        _spSkillIcon.spriteName = skillTreeInfo.TierIcon;

        // The cap comes from GetHiddenTierMax using the button type and the row's TierMax, not
        // from TierMax alone; e.g. tier count 3 with a cap of 5 reads "3/5".
        short tierMax = User.Instance.GetHiddenTierMax(_i64HeroID, _skillTreeInfo.eSkillTreeButtonType, _skillTreeInfo.TierMax);
        _lbNowSkillTierGrade.text = MelreLix.StringBuilder.StringFormat("{0}/{1}",  curTierCount, tierMax);
        
        // This must follow the assignments above, because _SetTierInfo and _ShowHiddenTier read
        // the stored hero ID, tier count, level and row.
        _SetTierInfo();
        _ShowHiddenTier();
        
    }

    //  숨겨진 별자리 티어 표시 - _lbHiddenTierLabel
    private void _ShowHiddenTier()
    {
        // Three outcomes: a non-HIDDEN row hides the notice; a level at or above the group's tier
        // max count hides it; otherwise it is shown.
        if (_skillTreeInfo.eSkillTreeButtonType != Teldetec.COMMON.eSKILL_TREE_BUTTON_TYPE.HIDDEN)
        {
            //  활성화 조건 아니면 해당 라벨 텍스트는 꺼준다.
            if (_lbHiddenTierLabel.gameObject.activeInHierarchy == true)
            {
                _lbHiddenTierLabel.gameObject.SetActive(false);
            }

            return;
        }

        // The group's tier max count comes from the table by TreeGroup; e.g. level 12 against a
        // count of 12 hides the notice.
        if (_byCurConstellationLv >= NrTSingleton<TableSkillTree_Info>.Instance.GetGroupTierMaxCount(_skillTreeInfo.TreeGroup))
        {
            //  조건에 만족하면 꺼줌.
            if (_lbHiddenTierLabel.gameObject.activeInHierarchy == true)
            {
                _lbHiddenTierLabel.gameObject.SetActive(false);
            }

            return;
        }

        //  위의 조건에 해당하지 않다면 처리
        if (_lbHiddenTierLabel.gameObject.activeInHierarchy == false)
        {
            _lbHiddenTierLabel.gameObject.SetActive(true);
        }

    }

    //  강화하여 별자리 버튼 티어 갱신 및 이펙트 생성
    public void SetTierCount(Int16 curTierCount)
    {
        // Makes Close load the star glow later.
        _CreateTierUpEffect = true;

        _i16CurTierCount = curTierCount;
        // The level is re-read from the inventory so that the next cost lookup (level + 1) uses
        // its current value instead of the one passed to SetInfo.
        _byCurConstellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(_i64HeroID);

        short tierMax = User.Instance.GetHiddenTierMax(_i64HeroID, _skillTreeInfo.eSkillTreeButtonType, _skillTreeInfo.TierMax);
        _lbNowSkillTierGrade.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", _i16CurTierCount, tierMax);

        _SetTierInfo();

        // The effect is placed at the icon's position; Close hides it again.
        _uiHeroManagementConstellation.ShowTierUpEffect(_spSkillIcon.transform.position);

    }

    //  별자리 틔어 강화
    private void _SetTierInfo()
    {
        Teldetec.COMMON.clHeroInfo clHero;
        clHero = User.Instance.HerosInvetory.GetHeroInfoByID(_i64HeroID);

        // The value for the current tier count at the hero's rarity, using only the row's first
        // tier type. It feeds both the max-tier text and the "before" text.
        float value = NrTSingleton<TableSkillTree_TierDetail>.Instance.GetValue((int)_skillTreeInfo.eSkillTierType[0], clHero.byRarity, _i16CurTierCount);

        short tierMax = User.Instance.GetHiddenTierMax(_i64HeroID, _skillTreeInfo.eSkillTreeButtonType, _skillTreeInfo.TierMax);

        //  강화 전 후의 별자리 정보를 표시
        //  강화 완료
        if (_i16CurTierCount >= tierMax)
        {
            // At or past the cap, the button stays off and both potential labels are hidden; e.g.
            // "5/5" shows only the full layout.
            _btnSkillTierUp.isEnabled = false;

            _tfSkill_Grade_Full.gameObject.SetActive(true);
            _tfSkill_Grade_Info.gameObject.SetActive(false);

            _lbNeedPotentialNum.gameObject.SetActive(false);
            _lbCurPotentialNum.gameObject.SetActive(false);

            _lbSkillTierMax.text = NrTSingleton<TableText>.Instance._GetSkillTreeToolTipText(_skillTreeInfo.TierExplain, value);

        }
        else    //  아직 강화 할 여지가 있음.
        {
            _tfSkill_Grade_Full.gameObject.SetActive(false);
            _tfSkill_Grade_Info.gameObject.SetActive(true);

            _lbNeedPotentialNum.gameObject.SetActive(true);
            _lbCurPotentialNum.gameObject.SetActive(true);

            _lbCurPotentialNum.text = MelreLix.StringUtility.ConvertStringToMoney(clHero.i32Potential);

            // The cost is read for the next constellation level; e.g. level 4 reads the Exp row
            // for 5. If no row is found, the label keeps its previous text.
            int tmpConstellationlv = _byCurConstellationLv + 1;
            NrTableSkillTree_Exp inputTable = NrTSingleton<TableSkillTree_Exp>.Instance.Get((short)tmpConstellationlv);
            if (inputTable != null)
            {
                _lbNeedPotentialNum.text = MelreLix.StringUtility.ConvertStringToMoney(inputTable.Exp);
            }


            //  강화 하기 전
            if (_i16CurTierCount == 0)
            {

                // With zero tiers gained there is no current effect to describe, so a fixed
                // interface text replaces the tooltip.
                _lbSkillTierBefore.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2694");

            }
            else
            {
                //  강화 하기 전
                _lbSkillTierBefore.text = NrTSingleton<TableText>.Instance._GetSkillTreeToolTipText(_skillTreeInfo.TierExplain, value);
            }
            

            //  강화 한 후

            value = NrTSingleton<TableSkillTree_TierDetail>.Instance.GetValue((int)_skillTreeInfo.eSkillTierType[0], clHero.byRarity, (short)(_i16CurTierCount + 1));
            // The same lookup at tier count + 1 gives the preview; e.g. a count of 2 shows the
            // value for tier 3.
            _lbSkillTierAfter.text = NrTSingleton<TableText>.Instance._GetSkillTreeToolTipText(_skillTreeInfo.TierExplain, value);

        }
    }

    public override void CallbackClose()
    {
        // Routes the generic close through the same path as the close button, so Close's effect
        // handling runs.
        BtnClick_Close();
    }

    private void BtnClick_TierUp()
    {
        // Ignores clicks while the button is locked or the tier is full.
        if (_btnSkillTierUp.isEnabled == false)
        {
            return;
        }
        _btnSkillTierUp.isEnabled = false;

        // Unity's Invoke calls _InitTierUpBtn after one second. The request below carries the tier
        // count and level as they stand now.
        Invoke("_InitTierUpBtn", 1);

        User.Instance.Send_GS_HERO_CONSTELLATION_TIER_UP_REQ(_i64HeroID, _i16TierIndex, _i16CurTierCount, _byCurConstellationLv, _skillTreeInfo);
    }

    private void _InitTierUpBtn()
    {
        // Re-enables only while below the cap, so once SetTierCount has raised the count to the
        // cap the button stays off.
        short tierMax = User.Instance.GetHiddenTierMax(_i64HeroID, _skillTreeInfo.eSkillTreeButtonType, _skillTreeInfo.TierMax);

        //  최고 단계까지 도달 하지 않은 경우에는 버튼을 다시 활성화 시킨다.
        if (_i16CurTierCount < tierMax)
        {
            _btnSkillTierUp.isEnabled = true;
        }
    }

    private void BtnClick_Close()
    {
        Close();
    }
}
