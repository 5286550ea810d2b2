/*
 * Shows a popup for one constellation star that compares a hero's current skill with the skill the
 * star changes it into, and asks the server to raise that star's tier. SetInfo stores the hero,
 * star row, tier count and constellation level, then _SetTierInfo rebuilds the view from fresh
 * hero info. That view is either a before/after panel with the potential cost or a full panel once
 * the hidden tier maximum is reached. BtnClick_TierUp sends the request and locks the button for
 * one second. SetTierCount takes a new count, refreshes the view and starts the tier-up effect.
 * Init must find the constellation screen first, because Close and SetTierCount both call it.
 */
using UnityEngine;
using Core.Memory;
using MelreLix;
using foundation;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL;

public class UIConstellation_SkillPopup : UIForm
{
    private UISprite _spSkillIcon_Before = null;
    private UISprite _spSkillIcon_After = null;
    private UISprite _spSkillIcon_Max = null;

    private UILabel _lbStarPowerNum = null;

    private UILabel _lbSkillInfo_Before = null;
    private UILabel _lbSkillInfo_After = null;
    private UILabel _lbSkillInfo_Max = null;

    private UILabel _lbNeedPotentialNum = null;
    private UILabel _lbCurPotentialNum = null;

    private UIButton _btnSkillTierUp = null;

    private UIButton _btnClose = null;

    private Transform _tfSkill_Grade_Info = null;
    private Transform _tfSkill_Grade_Full = null;

    private long _i64HeroID = 0;
    private short _i16TierIndex = 0;
    private short _i16CurTierCount = 0;
    private byte _byCurConstellationLv = 0;
    /// <summary>
    /// Skill tree row of the star this popup shows. It supplies the tier index, icons, the changed
    /// skill unique and the data for the hidden maximum.
    /// </summary>
    private NrTableSkillTree_Info _skillTreeInfo;

    /// <summary>
    /// Set only by SetTierCount and cleared by SetInfo. It decides whether Close asks the
    /// constellation screen for a star glow.
    /// </summary>
    private bool _CreateTierUpEffect = false;
    /// <summary>
    /// The star object passed in by the caller. Its position is where Close places the glow.
    /// </summary>
    private GameObject _goEffectParent = null;
    
    private UIHeroManagement_Constellation _uiHeroManagementConstellation = null;


    // Use this for initialization
    public override void BindUIControls()
    {
        BindControl(ref _btnClose, "Btn_Close");
        BindControl(ref _btnSkillTierUp, "Btn_SkillUp");

        BindControl(ref _tfSkill_Grade_Info, "Skill_Grade_Info");
        BindControl(ref _tfSkill_Grade_Full, "Skill_Grade_Full");

        BindControl(ref _lbNeedPotentialNum, "Label_Potential_Num");
        BindControl(ref _lbCurPotentialNum, "Label_MyPotential_Num");


        // The before/after labels and icons are found under the info panel and the full-grade ones
        // under the full panel, so both transforms must be bound before these lines.
        BindControl(_tfSkill_Grade_Info, ref _lbSkillInfo_Before, "Label_SkillBefore");
        BindControl(_tfSkill_Grade_Info, ref _lbSkillInfo_After, "Label_SkillAfrer");

        BindControl(_tfSkill_Grade_Info, ref _spSkillIcon_Before, "Sprite_Icn_SkillBefore");
        BindControl(_tfSkill_Grade_Info, ref _spSkillIcon_After, "Sprite_Icn_SkillAfter");

        BindControl(_tfSkill_Grade_Full, ref _lbSkillInfo_Max, "Label_SkillGrade_Full");
        BindControl(_tfSkill_Grade_Full, ref _spSkillIcon_Max, "Sprite_Icn_SkillBefore_Full");
    }

    // Use this for initialization
    public override void BindUIEvents()
    {
        BindEvent(_btnSkillTierUp, BtnClick_TierUp);
        BindEvent(_btnClose, BtnClick_Close);
    }

    public override void CallbackClose()
    {
        BtnClick_Close();
    }

    public override void Init()
    {
        base.Init();

        // Looks up the already loaded constellation form by name under "UI Root (2D)". Close and
        // SetTierCount use it without a null check.
        _uiHeroManagementConstellation = UIFormManager.Instance.GetUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation",
                                                                                                          "UI Root (2D)",
                                                                                                          TsLoadRequest.LoadType.None);

    }

    public override void Close()
    {
        base.Close();

        // Every close hides the tier-up effect. The star glow is requested only after SetTierCount
        // ran during this open.
        _uiHeroManagementConstellation.HideTierUpEffect ();

        if (_CreateTierUpEffect == true)
        {
            _uiHeroManagementConstellation.LoadStarGlowEffect (_goEffectParent.transform.position );
        }
    }

    public void SetInfo(long heroID, short curTierCount, byte curPoterntial, NrTableSkillTree_Info skillTreeInfo, GameObject goParent)
    {
        // A fresh open never plays the glow. The button is enabled here, and _SetTierInfo disables
        // it again if the star is already full.
        _CreateTierUpEffect = false;

        _btnSkillTierUp.isEnabled = true;
        _i64HeroID = heroID;
        _i16CurTierCount = curTierCount;
        _i16TierIndex = skillTreeInfo.TierIndex;
        _skillTreeInfo = skillTreeInfo;
        _byCurConstellationLv = curPoterntial;
        _goEffectParent = goParent;

        _SetTierInfo();
    }

    private void _SetTierInfo()
    {
        var pHeroInfo = ObjectPools.Acquire<clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByID(_i64HeroID, ref pHeroInfo);

        // Finds the hero's skill slot by matching the row's first tier type against BASE_START
        // plus 0 to 6. For example, BASE_START+2 picks skillArray[2] and index 2. With no match,
        // the index stays -1 and the unique stays 0.
        int nSkillIndex = -1;
        int nSkillUnique = 0;
        short[] skillArray = TableCharInfo.Instance.Get(pHeroInfo.Kind).i16SkillUnique;
        for (short i = 0; i < 7; ++i)
        {
            if (_skillTreeInfo.eSkillTierType[0] == (eSkillTreeTierType.eSKILL_TREE_TIER_TYPE_BASE_START + i))
            {
                nSkillUnique = skillArray[i];
                nSkillIndex = i;
                break;
            }
        }

        // Uses the hero's hidden tier maximum for this button type, starting from the row's
        // TierMax. At or above it, the full panel is shown and the upgrade button is disabled.
        short tierMax = User.Instance.GetHiddenTierMax (_i64HeroID , _skillTreeInfo.eSkillTreeButtonType , _skillTreeInfo.TierMax);
        if (_i16CurTierCount >= tierMax)
        {
            _btnSkillTierUp.isEnabled = false;
            _tfSkill_Grade_Info.gameObject.SetActive(false);
            _tfSkill_Grade_Full.gameObject.SetActive(true);
            _lbNeedPotentialNum.gameObject.SetActive(false);
            _lbCurPotentialNum.gameObject.SetActive(false);

            _spSkillIcon_Max.spriteName = _skillTreeInfo.TierIcon;
            // The full panel describes the changed skill, ChangeSkillUnique, rather than the
            // hero's original skill.
            _lbSkillInfo_Max.text = _ShowSkillToolTip(pHeroInfo.i64SkillLevel, nSkillIndex, _skillTreeInfo.ChangeSkillUnique, pHeroInfo.iGrade);
        }
        else
        {
            _tfSkill_Grade_Info.gameObject.SetActive(true);
            _tfSkill_Grade_Full.gameObject.SetActive(false);
            _lbNeedPotentialNum.gameObject.SetActive(true);
            _lbCurPotentialNum.gameObject.SetActive(true);

            _lbCurPotentialNum.text = MelreLix.StringUtility.ConvertStringToMoney(pHeroInfo.i32Potential);

            //현재누적티어 +1 해서 다음 업데이트되어야 하는 레벨. 마스터스킬의 스킬티어가 바뀔경우가 발생할 시 티어와 레벨이 항상 일치해서 다음레벨 체크
            int curTierNum = _byCurConstellationLv + 1;
            // The cost row is keyed by constellation level plus one. For example, level 4 reads
            // the Exp of row 5. If that row is missing, the label keeps its previous text.
            NrTableSkillTree_Exp exptInfo = TableSkillTree_Exp.Instance.Get((short)curTierNum);
            if (exptInfo != null)
            {
                _lbNeedPotentialNum.text = StringUtility.ConvertStringToMoney(exptInfo.Exp);
            }

            //스킬아이콘.
            string iconName = string.Empty;
            // Slots 0 to 2 read the icon from the battle skill table. Any other index reads it
            // from the passive table with the unique cast to short.
            if (nSkillIndex == 0 || nSkillIndex == 1 || nSkillIndex == 2)
            {
                iconName = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(nSkillUnique).strSkillIconName;
            }
            else
            {
                iconName = foundation.NrTSingleton<TablePassive_Info>.Instance.Get((short)nSkillUnique).strSkillIconName;
            }


            _spSkillIcon_Before.spriteName = iconName;
            _spSkillIcon_After.spriteName = _skillTreeInfo.TierIcon;
            //스킬팁창

            _lbSkillInfo_Before.text = _ShowSkillToolTip(pHeroInfo.i64SkillLevel, nSkillIndex, nSkillUnique, pHeroInfo.iGrade);
            // Before describes the slot's current skill unique, and after describes the row's
            // ChangeSkillUnique, both at the same skill level and grade.
            _lbSkillInfo_After.text = _ShowSkillToolTip(pHeroInfo.i64SkillLevel, nSkillIndex, _skillTreeInfo.ChangeSkillUnique, pHeroInfo.iGrade);
        }




        // Released only after every read of pHeroInfo above.
        ObjectPools.Release(pHeroInfo);
    }

    public void SetTierCount(short curTierCount)
    {
        // Marks that an upgrade happened, so Close will request the glow at the star.
        _CreateTierUpEffect = true;
        _i16CurTierCount = curTierCount;

        // Rereads the constellation level because an upgrade can change it, and with it the cost
        // row that _SetTierInfo reads.
        _byCurConstellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(_i64HeroID);
        _SetTierInfo();

        // The effect is placed at the full-panel icon's position even when the info panel is the
        // one shown.
        _uiHeroManagementConstellation.ShowTierUpEffect(_spSkillIcon_Max.transform.position);
    }

    private string _ShowSkillToolTip(long i64SkillLevel, int skillIndex, int skillUnique, byte grade)
    {
        // Reads this slot's level from the packed skill level value, treating 0 or below as level
        // 1.
        int nSkillLevel = COMMON_Type.GetSkillLevelByUnion(i64SkillLevel, (short)skillIndex);
        if (nSkillLevel <= 0)
        {
            nSkillLevel = 1;
        }

        string strExp = string.Empty;
        string strName = string.Empty;

        // Slots 0 to 2 use the battle skill table, and dash skills there give an empty tooltip.
        // Slot 3 uses the passive table. Any other index skips both tables and passes empty text
        // keys to _GetSkillTooltipText. A missing row returns an empty string.
        if (skillIndex == 0 || skillIndex == 1 || skillIndex == 2)
        {
            NrTableBattle_Skill_Info pTableInfo = TableBattle_Skill_Info.Instance.Get(skillUnique);
            if (pTableInfo == null)
                return string.Empty;

            //대쉬스킬일 경우 사용되지 않아 패스.
            if (pTableInfo.IsDashSkill() == true)
            {
                return string.Empty;
            }

            strExp = pTableInfo.siTextKey_Explain;
            strName = pTableInfo.siTextKey;
        }
        else if (skillIndex == 3)
        {
            NrTablePassive_Info pTableInfo = TablePassive_Info.Instance.Get((short)skillUnique);
            if (pTableInfo == null)
                return string.Empty;

            strExp = pTableInfo.siTextKey_Explain;
            strName = pTableInfo.strTextKey;
        }

        return TableText.Instance._GetSkillTooltipText(strExp
                                                        , skillIndex
                                                        , nSkillLevel
                                                        , skillUnique
                                                        , grade);
    }

    //------------------------------CLICK-------------------------------
    //10 : 성자티어업 버튼
    private void BtnClick_TierUp()
    {
        // Ignores clicks while the button is locked, then locks it. Invoke calls _InitTierUpBtn by
        // name after one second, and the request carries the values stored at SetInfo or
        // SetTierCount.
        if (_btnSkillTierUp.isEnabled == false)
        {
            return;
        }
        _btnSkillTierUp.isEnabled = false;

        Invoke("_InitTierUpBtn", 1f);

        User.Instance.Send_GS_HERO_CONSTELLATION_TIER_UP_REQ(_i64HeroID, 
                                                            _i16TierIndex, 
                                                            _i16CurTierCount, 
                                                            _byCurConstellationLv, 
                                                            _skillTreeInfo);
    }

    private void _InitTierUpBtn()
    {
        // Re-enables the button only while the stored count is still below the hidden maximum, so
        // a star that has become full stays locked.
        short tierMax = User.Instance.GetHiddenTierMax (_i64HeroID , _skillTreeInfo.eSkillTreeButtonType , _skillTreeInfo.TierMax);
        if (_i16CurTierCount < tierMax)
        {
            _btnSkillTierUp.isEnabled = true;
        }
    }

    //20 : 닫기버튼 클릭
    private void BtnClick_Close()
    {
        Close();
    }

}
