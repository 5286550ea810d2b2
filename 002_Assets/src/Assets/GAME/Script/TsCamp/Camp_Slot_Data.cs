/*
 * Manages one slot of the camp screen: it binds the slot's UI, shows it as empty, locked or
 * training, and counts the training time and experience. SetData picks the state and resets the
 * counters, and Update is then called with the current time in seconds. In the training state,
 * Update turns the time elapsed since the hero's start time into experience through the camp data
 * table and shows the timer and reward. When a hero leaves, a later SetData in the empty state
 * compares the stored hero snapshot with the inventory. If the hero gained experience,
 * UpdateLevelUpEffect plays a step-by-step gauge fill with level-up effects.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using MelreLix;
using foundation;

/// <summary>
/// Holds the state of one camp slot together with its bound widgets. BindUIControls and
/// CreateSoldierCard must run before SetData, because SetData writes to the labels, buttons and
/// soldier card without null checks.
/// </summary>
public class Camp_Slot_Data 
{
    /// <summary>
    /// Snapshot of the hero taken while the slot is in USE. It is kept after the hero leaves, so
    /// the next EMPTY SetData can compare its old Exp with the inventory value.
    /// </summary>
    public clHeroInfo m_HeroInfo = new clHeroInfo();

    /// <summary>
    /// Base experience added per animation tick. It is multiplied by m_i32RevisionAddExp.
    /// </summary>
    public const float ADD_EXP = 2f;
    
    #region UI BInding
    public Transform m_tfSlot;
    public Transform m_tfEmpty;
    public Transform m_tfLocked;
    public Transform m_tfTraining;
    public UIButton m_btRegister;
    public UIButton m_btReturn;
    public UILabel m_lbReturn;
    public UILabel m_lbCharName;
    public UILabel m_lbLV;
    public UILabel m_lbAddExp;
    public UISlider m_sdExp;
    public UILabel m_lbExp;
    public UISoldierCard m_SoldierCard;
    public Transform m_TranSoldierCard;
    public UILabel m_lbTimer;
    public UIButton m_btSlotOpen;
    public UILabel m_lbSlotOpen;  
    #endregion

    /// <summary>
    /// Set only by SetData. A null value makes Update skip the timer and reward calculation.
    /// </summary>
    public Teldetec.COMMON.CAMP_HERO_DATA m_CampHeroData = null;
    public NrTableCamp_Data_Table m_Camp_Data_Table = null;

    DelegateClick _onClick;
    public byte m_bySlotIndex = 0;
    public Teldetec.COMMON.eCAMP_SLOT_STATE m_eCampSlotState = 0;
    /// <summary>
    /// Last elapsed-seconds value written to the timer, so SetTimeText rebuilds the text only when
    /// the value changes.
    /// </summary>
    public long m_i64TrainingTime = 0;
    public long m_i64Hour = 0;
    public long m_i64Min = 0;
    public long m_i64Sec = 0;
    public long m_i64AddExp = 0;

    public bool m_bUpdateEffect = false;
    public long m_i64CurExp = 0;
    public long m_i64UpdateExp = 0;
    public short m_i16OldLevel = 0;
    public short m_i16Level = 0;
    public short m_i16MaxLevel = 0;
    public short m_i16NextLevel = 0;
    public UpdataTime m_Updatatime = new UpdataTime();
    public SFXEffect m_SFXEffect = null;
    public SFXEffect m_SFXEffectButton = null;

    /// <summary>
    /// Multiplier on ADD_EXP for the gain animation, sized so a large gain finishes in a bounded
    /// number of ticks.
    /// </summary>
    public int m_i32RevisionAddExp = 1;
    public delegate void DelegateClick(Camp_Slot_Data _Camp_Slot_Data);

    /// <summary>
    /// Write-only hook that receives this slot whenever any of its three buttons is pressed.
    /// </summary>
    public DelegateClick Click
    {
        set { _onClick = value; }
    }

    #region Create And Bind

    /// <summary>
    /// m_tfSlot must already be assigned. The Empty, Locked and Training containers are bound first
    /// because every later lookup searches inside one of them. The register and return buttons
    /// share the child name "Btn_Return" and are told apart only by their parent container.
    /// Clearing onClick before adding keeps a repeated bind from stacking duplicate handlers.
    /// </summary>
    public void BindUIControls(UIForm _UIForm)
    {
        //빈슬롯
        _UIForm.BindControl<Transform>(m_tfSlot, ref m_tfEmpty, "Empty");
        //슬롯 잠겨있음
        _UIForm.BindControl<Transform>(m_tfSlot, ref m_tfLocked, "Locked");
        //훈련중
        _UIForm.BindControl<Transform>(m_tfSlot, ref m_tfTraining, "Training");

        _UIForm.BindControl<UIButton>(m_tfEmpty.transform, ref m_btRegister, "Btn_Return");
        m_btRegister.onClick.Clear();
        m_btRegister.onClick.Add(new EventDelegate(BtnClick_Slot));

        _UIForm.BindControl<UIButton>(m_tfTraining.transform, ref m_btReturn, "Btn_Return");
        m_btReturn.onClick.Clear();
        m_btReturn.onClick.Add(new EventDelegate(BtnClick_Slot));

        _UIForm.BindControl<UILabel>(m_btReturn.transform, ref m_lbReturn, "Label_GetReward");


        _UIForm.BindControl<UILabel>(m_tfTraining, ref m_lbCharName, "Label_CharName");
        _UIForm.BindControl<UILabel>(m_tfTraining, ref m_lbLV, "Label_LV");
        _UIForm.BindControl<UILabel>(m_tfTraining, ref m_lbAddExp, "Label_EXP");
        _UIForm.BindControl<UISlider>(m_tfTraining, ref m_sdExp, "Progress Bar_Exp_1");
        _UIForm.BindControl<UILabel>(m_tfTraining, ref m_lbExp, "Label_Exp_Num");

        _UIForm.BindControl<UILabel>(m_tfTraining, ref m_lbTimer, "Timer");

        _UIForm.BindControl<UIButton>(m_tfLocked, ref m_btSlotOpen, "Btn_Unlock");
        _UIForm.BindControl<UILabel>(m_tfLocked, ref m_lbSlotOpen, "Label_Gold");
        m_btSlotOpen.onClick.Clear();
        m_btSlotOpen.onClick.Add(new EventDelegate(BtnClick_Slot));
    }

    /// <summary>
    /// Instantiates the card prefab under m_TranSoldierCard and resets its local position and scale
    /// so it sits at the anchor's origin. The USE branch of SetData calls SetCharacter on the
    /// result.
    /// </summary>
    public void CreateSoldierCard()
    {
        GameObject obj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", m_TranSoldierCard, false);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        m_SoldierCard = obj.GetComponent<UISoldierCard>();
    }

    #endregion Create And Bind

    /// <summary>
    /// Single entry point for the register, return and unlock buttons. It forwards this slot to the
    /// delegate, and a press does nothing when no delegate is set.
    /// </summary>
    public void BtnClick_Slot()
    {
        if(_onClick!=null)
        {
            _onClick(this);
        }
    }

    //Data
    public void SetData(byte bySlotIndex, Teldetec.COMMON.eCAMP_SLOT_STATE eCampSlotState, Teldetec.COMMON.CAMP_HERO_DATA _CampHeroData)
    {
       
        // The camp table is loaded only when a hero record exists. Update depends on this, because
        // it bails out when either value is null.
        m_CampHeroData = _CampHeroData;


        if (m_CampHeroData != null)
        {
            m_Camp_Data_Table = NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable(User.Instance.GetCampGrade());
        }
        else
        {
            m_Camp_Data_Table = null;
        }

        m_bySlotIndex = bySlotIndex;
        m_eCampSlotState = eCampSlotState;
        m_i64TrainingTime = 0;
        m_i64Hour = 0;
        m_i64Min = 0;
        m_i64Sec = 0;
        m_i64AddExp = 0;

        // Resets the timer to "00:00" and the reward to 0. Update writes these again only once
        // elapsed time is positive.
        m_lbTimer.text = StringBuilder.StringFormat("{0}:{1}", m_i64Min.ToString("00"), m_i64Sec.ToString("00"));
        m_lbAddExp.text = StringUtility.ConvertStringToMoney(m_i64AddExp);

        m_bUpdateEffect = false;
        m_i64CurExp = 0;
        m_i64UpdateExp = 0;
        m_i16OldLevel = 0;
        m_i16Level = 0;
        m_i16MaxLevel = 0;
        m_i16NextLevel = 0;
        // Any leftover receive-button effect from the previous state is deleted before the new
        // state is shown.
        RemoveEffectButton();
        switch (m_eCampSlotState)
        {
            case Teldetec.COMMON.eCAMP_SLOT_STATE.EMPTY:
                {
                    m_tfEmpty.gameObject.SetActive(true);
                    m_tfLocked.gameObject.SetActive(false);
                    m_tfTraining.gameObject.SetActive(false);
                    // A positive ID here means the snapshot still holds the hero that just left
                    // this slot.
                    if (m_HeroInfo.i64HeroID > 0) 
                    {
                        clHeroInfo HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(m_HeroInfo.i64HeroID);
                        // If the inventory copy has more Exp than the snapshot, the gain is
                        // animated. Otherwise the hero is announced as returned straight away and
                        // the snapshot is cleared.
                        if (HeroInfo != null && HeroInfo.Exp > m_HeroInfo.Exp)
                        {
                            m_i64CurExp = m_HeroInfo.Exp;
                            m_i64UpdateExp = HeroInfo.Exp;
                            m_i16OldLevel = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(m_HeroInfo.Exp, m_HeroInfo.GetGrade());
                            m_i16MaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(HeroInfo.GetGrade());
                            m_bUpdateEffect = true;
                            // The training panel is reused for the animation, with the return
                            // button disabled until the count reaches the new value.
                            m_btReturn.isEnabled = false;
                            m_tfEmpty.gameObject.SetActive(false);
                            m_tfTraining.gameObject.SetActive(true);

                            m_Updatatime.SetStartTime();
                            float iUpExp = (HeroInfo.Exp - m_HeroInfo.Exp);
                            // Example: a gain of 450 gives a multiplier of ceil(4.5) = 5 and a
                            // step of 2 * 5 = 10 per tick. That is ceil(450 / 10) = 45 steps,
                            // which is passed as the term.
                            m_i32RevisionAddExp = (int)System.Math.Ceiling(iUpExp / 100f);
                            int iTerm = (int)System.Math.Ceiling(iUpExp / (ADD_EXP * m_i32RevisionAddExp));
                            m_Updatatime.SetTermTime(iTerm);



                        }
                        else
                        {
                            SetReturnHeroNotify(m_HeroInfo.Kind);
                            m_HeroInfo.Init();
                        }
                    }
                }
                break;
            case Teldetec.COMMON.eCAMP_SLOT_STATE.LOCK:
                {
                    m_tfEmpty.gameObject.SetActive(false);
                    m_tfLocked.gameObject.SetActive(true);
                    m_tfTraining.gameObject.SetActive(false);
                    int iGold = 0;
                    // Only slot indexes 2 and 3 look up a gold cost. Any other locked index shows
                    // 0.
                    if(m_bySlotIndex==2)
                    {
                        iGold = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.CAMP_SLOT_EXTEND_01);
                    }
                    else if(m_bySlotIndex==3)
                    {
                        iGold = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.CAMP_SLOT_EXTEND_02);
                        // Only index 3 changes the unlock button's enabled state, and it does so
                        // based on whether SLOT_5 is open.
                        SetSlotOpenButton();
                    }
                    m_lbSlotOpen.text = iGold.ToString();

                }
                break;
            case Teldetec.COMMON.eCAMP_SLOT_STATE.USE:
                {
                    m_tfEmpty.gameObject.SetActive(false);
                    m_tfLocked.gameObject.SetActive(false);
                    m_tfTraining.gameObject.SetActive(true);
                    if (_CampHeroData != null)
                    {
                        
                        // The hero is copied from the inventory by the ID in the camp record. This
                        // fills the snapshot used later for the return comparison.
                        clHeroInfo HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(_CampHeroData.i64HeroID);
                        m_HeroInfo.Set( HeroInfo );
                        m_i16MaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(m_HeroInfo.GetGrade());
                        NrTableCharInfo TableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(m_HeroInfo.Kind);
                        if(TableCharInfo!=null)
                        {
                            m_lbCharName.text = TableCharInfo.strName;
                        }
                        SetLevel(m_HeroInfo.GetLevel());
                        m_SoldierCard.SetCharacter(m_HeroInfo.Kind, m_HeroInfo.i64HeroID, 0, m_HeroInfo.GetLevel(), eUIPanelType.eUIPanelType_None);
                        
                        
                     
                        SetExp();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Runs when the receive-button effect has been created. It takes the effect out of the
    /// manager's list, reparents it under the return button, scales and raises it, and moves the
    /// whole hierarchy to the UI layer at render queue 3025. If the parent is gone, it only removes
    /// the effect from the list.
    /// </summary>
    void _callbackEffectCreate(SFXEffect sfxEffect)
    {
        if (sfxEffect != null)
        {
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
        }

        if (sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null)
        {
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
            return;
        }

        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(1.14f, 0.95f, 1f);
        sfxEffect.transform.localPosition = new Vector3(0, 2f, 0);
        ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3025);
        // Shows the effect only if m_SFXEffectButton has already been assigned from the
        // CreateEffect call.
        if(m_SFXEffectButton!=null)
        {
            m_SFXEffectButton.gameObject.SetActive(true);
        }
    }


    public void SetSlotOpenButton()
    {
        if(!User.Instance.IsCampSlotOpen(Teldetec.COMMON.eCAMP_SLOT.SLOT_5))
        {
            m_btSlotOpen.isEnabled = false;
        }
        else
        {
            m_btSlotOpen.isEnabled = true;
        }
    }
    public void SetReturnHeroNotify(int i32CharKind)
    {
        NrTableCharInfo TableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(i32CharKind);

        if (TableCharInfo != null)
        {
            string str = NrTSingleton<TableText>.Instance.GetTextByNotify("91");
            str = str.Replace("@hero@", TableCharInfo.strName);
            UIFormManager.Instance.OpenNotify(str);
        }
        

    }
    public void SetLevel(short i16Level)
    {
        m_lbLV.text = StringBuilder.StringFormat("Lv.{0}", i16Level);
    }

    /// <summary>
    /// The gain animation advances on every call, before the checks below. It therefore keeps
    /// running after the slot turns empty and m_CampHeroData is cleared.
    /// </summary>
    public void Update(long i64NowTimeSec)
    {
        
        UpdateLevelUpEffect();
        if (m_CampHeroData == null || m_Camp_Data_Table == null || m_CampHeroData.i64StartTimeSec <= 0)
        {
            return;
        }

        //근무 시작 시간으로 얻은 타임
        long i64DiffTimeSec = i64NowTimeSec - m_CampHeroData.i64StartTimeSec;
        // Elapsed time is clamped to the table's maximum when the experience hits the table cap or
        // would reach the hero's level limit. SetTimeText then shows MAX.
        if (i64DiffTimeSec > 0)
        {
            long i64AddExp = m_Camp_Data_Table.GetAddExp(i64DiffTimeSec);
            if(i64AddExp== m_Camp_Data_Table.i64Max_Exp)
            {
                i64DiffTimeSec = m_Camp_Data_Table.i64MaxTimeSec;
            }
            short i16TargetLevel = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(i64AddExp + m_HeroInfo.Exp,m_HeroInfo.GetGrade());
            if(m_i16MaxLevel<=i16TargetLevel)
            {
                i64DiffTimeSec = m_Camp_Data_Table.i64MaxTimeSec;
            }
            
            SetTimeText(i64DiffTimeSec);
            SetRewardExpText(i64AddExp);
        }

    }

    /// <summary>
    /// Advances the gain animation by one step, paced by m_Updatatime. Each step recomputes the
    /// level from the running Exp, and the level label changes and a gauge level-up effect spawns
    /// only when the level rises below the cap. The step ends by adding the increment.
    /// </summary>
    public void UpdateLevelUpEffect()
    {

        if (!m_bUpdateEffect)
        {
            return;
        }
        if (!m_Updatatime.IscheckTime())
        {
            return;
        }
        

        

        m_i16Level = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(m_i64CurExp,m_HeroInfo.GetGrade());
        if (m_i16MaxLevel > m_i16Level)
        {
            if (m_i16Level > m_i16OldLevel)
            {
                SetLevel(m_i16Level);

                SFXEffect.BaseData BaseData = EffectUtility.MakeEffectBaseData(m_sdExp.gameObject, "FX_UI_GAUGE_LEVELUP");
                EffectManager.Instance.CreateEffect(BaseData, _LevelUpEffectCallback);
            }
        }
        m_i16NextLevel = (short)(m_i16Level + 1);
        
        // The gauge shows progress within the current level. For example, with level Exp 100, next
        // level 200 and current 150, the value is (150 - 100) / (200 - 100) = 0.5. If either row
        // is missing, the gauge is full.
        NrTableLevel_Exp TableLevel_ExpNow = NrTSingleton<TableLevel_Exp>.Instance.Get(m_i16Level);
        NrTableLevel_Exp TableLevel_ExpNext = NrTSingleton<TableLevel_Exp>.Instance.Get(m_i16NextLevel);
        if(TableLevel_ExpNow!=null&&TableLevel_ExpNext!=null)
        {
            
            float fExp = (TableLevel_ExpNext.EXP - TableLevel_ExpNow.EXP);
            
            float fCurExp = (m_i64CurExp - TableLevel_ExpNow.EXP);
            
            m_sdExp.value = fCurExp/fExp;
        }
        else
        {
            m_sdExp.value = 1.0f;
        }
        m_i16OldLevel = m_i16Level;
        // With no row for the current level, the count jumps by 100 instead of the scaled step.
        if(TableLevel_ExpNow!=null)
        {
            m_i64CurExp += (long)(ADD_EXP * m_i32RevisionAddExp);
        }
        else
        {
            m_i64CurExp+= 100;
        }
        m_Updatatime.GetSleepTime();
        //여기서 끝
        if (m_i64UpdateExp <= m_i64CurExp)
        {
            m_i64CurExp = m_i64UpdateExp;
            m_tfEmpty.gameObject.SetActive(true);
            m_tfTraining.gameObject.SetActive(false);
            
            m_btReturn.isEnabled = true;
            m_bUpdateEffect = true;

            if (m_SFXEffect != null)
            {
                m_SFXEffect = EffectManager.Instance.RemoveEffect(m_SFXEffect.ID);
            }

            SetReturnHeroNotify(m_HeroInfo.Kind);

            m_HeroInfo.Init();
        }
        SetExpText(m_i16Level, m_i16NextLevel, m_i16MaxLevel, m_i64CurExp);
    }
    
    /// <summary>
    /// At or past the table's maximum time, the timer reads MAX in grey. The receive-button effect
    /// is created once, and on later calls it is reactivated only while none of the add-hero,
    /// slot-confirm or upgrade forms is visible.
    /// </summary>
    public void SetTimeText(long i64TrainingTime)
    {
        if (i64TrainingTime >= m_Camp_Data_Table.i64MaxTimeSec)
        {
            m_lbTimer.text = StringBuilder.StringFormat("{0}MAX",COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.Grey));
            if (m_SFXEffectButton == null)
            {
                m_SFXEffectButton = EffectManager.Instance.CreateEffect(m_btReturn.gameObject, "FX_UI_RECIVEBUTTON", _callbackEffectCreate);
            }
            else
            {
                bool bActive = true;
                UILobby_Camp_AddHero UILobby_Camp_AddHero = UIFormManager.Instance.FindUIForm<UILobby_Camp_AddHero>("Lobby_Camp_AddHero");
                if (UILobby_Camp_AddHero != null && NGUITools.GetActive(UILobby_Camp_AddHero.UIObject))
                {
                    bActive = false;
                }

                UILobby_Camp_Slot_Confirm UILobby_Camp_Slot_Confirm = UIFormManager.Instance.FindUIForm<UILobby_Camp_Slot_Confirm>("Camp_Slot_Confirm");
                if (UILobby_Camp_Slot_Confirm != null && NGUITools.GetActive(UILobby_Camp_Slot_Confirm.UIObject))
                {
                    bActive = false;
                }

                UILobby_Camp_Upgrade UILobby_Camp_Upgrade = UIFormManager.Instance.FindUIForm<UILobby_Camp_Upgrade>("Lobby_Camp_Upgrade");
                if (UILobby_Camp_Upgrade != null && NGUITools.GetActive(UILobby_Camp_Upgrade.UIObject))
                {
                    bActive = false;
                }

                if (!m_SFXEffectButton.gameObject.activeSelf && bActive)
                {
                    m_SFXEffectButton.gameObject.SetActive(true);
                }
            }
            
        }
        else
        {
            if (m_i64TrainingTime != i64TrainingTime)
            {
                m_i64TrainingTime = i64TrainingTime;
                // Example: 3725 seconds gives 1 hour, (3725 - 3600) / 60 = 2 minutes and 3725 % 60
                // = 5 seconds, shown as "1:02:05". 125 seconds gives "02:05".
                m_i64Hour = m_i64TrainingTime / 3600;
                if (m_i64Hour > 0)
                {
                    m_i64Min = (m_i64TrainingTime - (m_i64Hour * 3600)) / 60;
                }
                else
                {
                    m_i64Min = m_i64TrainingTime / 60;
                }

                m_i64Sec = (m_i64TrainingTime % 60);
                if (m_i64Hour > 0)
                {
                    m_lbTimer.text = StringBuilder.StringFormat("{0}:{1}:{2}",
                    m_i64Hour,
                    m_i64Min.ToString("00"),
                    m_i64Sec.ToString("00")
                    );
                }
                else
                {

                    m_lbTimer.text = StringBuilder.StringFormat("{0}:{1}",
                    m_i64Min.ToString("00"),
                    m_i64Sec.ToString("00")
                    );
                }
            }
        }
    }
    /// <summary>
    /// Rewrites the money-formatted reward label only when the value changes.
    /// </summary>
    public void SetRewardExpText(long i64AddExp)
    {
        if (m_i64AddExp != i64AddExp)
        {
            m_i64AddExp = i64AddExp;
            m_lbAddExp.text = StringUtility.ConvertStringToMoney(m_i64AddExp);
        }
    }
    /// <summary>
    /// Reloads the camp table for the user's current camp grade, so Update uses the new grade's
    /// rates. Slots with no hero are left as they are.
    /// </summary>
    public void SetRefreshGrade()
    {
        if (m_CampHeroData != null)
        {
            m_Camp_Data_Table = NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable(User.Instance.GetCampGrade());
        }
    }
    /// <summary>
    /// Static fill for a hero in training. It reads the gauge rate from the table and shows the
    /// hero's stored Exp against the next level's requirement.
    /// </summary>
    public void SetExp()
    {
        float fExp = NrTSingleton<TableLevel_Exp>.Instance.GetExpRate(m_HeroInfo);
        m_sdExp.value = fExp;
        short i16MaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(m_HeroInfo.GetGrade());
        SetExpText(m_HeroInfo.GetLevel(), (short)(m_HeroInfo.GetLevel() + 1), i16MaxLevel, m_HeroInfo.Exp);
    }

    /// <summary>
    /// Below the level limit, shows "(exp/next level Exp)", for example "(350/500)", and leaves the
    /// label unchanged when the next level has no row. At the limit, Exp is shown over itself,
    /// which reads as full.
    /// </summary>
    public void SetExpText(short i16Level, short i16NextLEvel, short i16MaxLevel, long i64Exp)
    {
        
        if (i16MaxLevel > i16Level)
        {
            NrTableLevel_Exp TableLevel_Exp = NrTSingleton<TableLevel_Exp>.Instance.Get(i16NextLEvel);
            if (TableLevel_Exp != null)
            {
                m_lbExp.text = StringBuilder.StringFormat("({0}/{1})",
                    i64Exp,
                    TableLevel_Exp.EXP);
            }
            
        }
        else
        {
            m_lbExp.text = StringBuilder.StringFormat("({0}/{1})",
                    i64Exp,
                    i64Exp);
        }
    }
    /// <summary>
    /// Keeps the level-up effect in m_SFXEffect so RemoveEffect and the end of the animation can
    /// remove it. Render queue 3900 draws it above the button effect's 3025, and only the root
    /// object's layer is set.
    /// </summary>
    void _LevelUpEffectCallback(SFXEffect sfxEffect)
    {
        m_SFXEffect = sfxEffect;
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(1.7f, 0.8f, 1f);
        sfxEffect.transform.localPosition = new Vector3(98f, 0, 0);
        sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3900);
    }
    public void RemoveEffectAll()
    {
        RemoveEffect();
        RemoveEffectButton();
    }
    /// <summary>
    /// Detaches the effect from its parent before asking the manager to remove it, and always
    /// leaves the field null.
    /// </summary>
    public void RemoveEffect()
    {
        if (m_SFXEffect != null)
        {
            m_SFXEffect.transform.parent = null;
            m_SFXEffect = EffectManager.Instance.RemoveEffect(m_SFXEffect.ID);
            m_SFXEffect = null;
        }
    }

    public void RemoveEffectButton()
    {
        if (m_SFXEffectButton != null)
        {
            m_SFXEffectButton.Delete();
            m_SFXEffectButton = null;
        }
    }
    /// <summary>
    /// Applies only to slots in USE. Enabling activates the receive-button effect only when it is
    /// inactive, while disabling always deactivates it.
    /// </summary>
    public void SetEffectButton(bool bEnable) 
    {
        if(m_eCampSlotState!=Teldetec.COMMON.eCAMP_SLOT_STATE.USE )
        {
            return;
        }
        if (m_SFXEffectButton != null)
        {
            if (bEnable)
            {
                if (!NGUITools.GetActive(m_SFXEffectButton.gameObject))
                {
                    m_SFXEffectButton.gameObject.SetActive(bEnable);
                }

            }
            else
            {
                
                m_SFXEffectButton.gameObject.SetActive(bEnable);
            }
        }
    }
}
