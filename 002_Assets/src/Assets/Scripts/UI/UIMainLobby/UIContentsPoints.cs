/*
 * Displays one lobby row for a content type: its title, remaining uses or points, an icon, a
 * refill timer and a done mark. The row's type is set by SetType or SetGridData. Update calls
 * SetPointInformation every frame, so every label is rebuilt from current User and table data each
 * frame. Start fills the per-type refill intervals, in seconds, that SetLabelAndText uses to cap
 * its countdown. In most cases a usable row gets an orange title and a hidden done mark, and a
 * spent row gets a light grey title with the mark shown.
 */
using MelreLix;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class UIContentsPoints : MonoBehaviour
{
    [SerializeField]
    private UILabel _lbContentTitle = null;
    [SerializeField]
    private UILabel _lbPointCount = null;
    [SerializeField]
    private UILabel _lbPoint_AddTime = null;
    [SerializeField]
    private UISprite _lbPoint_ICON;
    [SerializeField]
    private UISprite _spCompelete;


    /// <summary>
    /// Last remaining-seconds value written to the timer label; the text is rebuilt only when this
    /// value changes.
    /// </summary>
    private long m_i64RemainTimceSec;

    /// <summary>
    /// Refill interval in seconds, indexed by the eACTIONPOWER_TYPE value; sized for the five types
    /// Start fills.
    /// </summary>
    private long[] m_i64UpdateTimeSecSystem = new long[5];

    /// <summary>
    /// Defaults to Scenario, so a row whose type was never set shows scenario action power.
    /// </summary>
    public NrTablePoint_List.eTypePoint _eType = NrTablePoint_List.eTypePoint.Scenario;

    private clROULETTE_DATA _clRouletteData = null;

    /// <summary>
    /// Refreshes every frame, so counts and the countdown follow User data without any explicit
    /// update call.
    /// </summary>
    private void Update()
    {
        SetPointInformation();
    }

    private void Start()
    {
        // The constants are in minutes and are converted to seconds; for example, a value of 6
        // gives 360.
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.SCENARIO] = (long)(TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.ACTIONPOW_UPDATE_MINUTE) * 60);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.RAID] = (long)(TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.RAIDWILL_UPDATE_MINUTE) * 60);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.PVP] = (long)(TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.PVPWILL_UPDATE_MINUTE) * 60);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.MAZE] = (long)(TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.MAZEWILL_UPDATE_MINUTE) * 60);
        m_i64UpdateTimeSecSystem[(int)eACTIONPOWER_TYPE.SKILLPOINT] = (long)(TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILLPOINT_UPDATE_MINUTE) * 60);
    }

    public void SetGridData(object[] obj)
    {
        // Expects the row's PointType at index 1; any other object there leaves the type and the
        // labels unchanged.
        PointType objPointType = obj[1] as PointType;
        if (objPointType != null)
        {
            _eType = objPointType.eType;
            SetPointInformation();
        }
    }

    public void SetType(NrTablePoint_List.eTypePoint eType)
    {
        _eType = eType;
    }



    public void SetPointInformation()
    {
        // Turned on for every type first; types without a refill timer switch it off again in
        // their own case.
        _lbPoint_AddTime.gameObject.SetActive(true);

        switch (_eType)
        {
            case NrTablePoint_List.eTypePoint.Scenario:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("2395");

                    SetLabelAndText(eACTIONPOWER_TYPE.SCENARIO, ref _lbPointCount, ref _lbPoint_AddTime);

                    _lbPoint_ICON.spriteName = "icon_ap";

                    _spCompelete.gameObject.SetActive(false);

                    _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                }
                break;
            case NrTablePoint_List.eTypePoint.DailyRaid:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("113");

                    _lbPoint_AddTime.gameObject.SetActive(false);

                    // When DayRaidUpdateTime is 0, the stored count is replaced by the
                    // DAYRAIDWILL_MAX_NUM constant. The count is then clamped to 3, so 5 shows
                    // "3/3", and 0 shows "0/3" with the done mark.
                    UserDayRaidData dayRaidData = User.Instance.m_UserDayRaidManager.GetData();

                    int dayRaidCount = dayRaidData.DayRaidNum;

                    if (dayRaidData.DayRaidUpdateTime == 0)
                    {
                        dayRaidCount = TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.DAYRAIDWILL_MAX_NUM);
                    }

                    if (dayRaidCount > 3)
                    {
                        dayRaidCount = 3;
                    }

                    string dayRaidText = string.Format("{0}/{1}", dayRaidCount, 3);

                    if (dayRaidCount > 0)
                    {
                        _lbPointCount.text = dayRaidText;

                        _spCompelete.gameObject.SetActive(false);

                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else
                    {
                        _lbPointCount.text = dayRaidText;

                        _spCompelete.gameObject.SetActive(true);

                        _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                    }

                    _lbPoint_ICON.spriteName = "Icon_WeekRaid";
                }
                break;
            case NrTablePoint_List.eTypePoint.Raid:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("1232");

                    SetLabelAndText(eACTIONPOWER_TYPE.RAID, ref _lbPointCount, ref _lbPoint_AddTime);

                    _lbPoint_ICON.spriteName = "icon_key";

                    _spCompelete.gameObject.SetActive(false);

                    _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                }
                break;
            case NrTablePoint_List.eTypePoint.PVP:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("286");

                    SetLabelAndText(eACTIONPOWER_TYPE.PVP, ref _lbPointCount, ref _lbPoint_AddTime);

                    _lbPoint_ICON.spriteName = "icon_PVP";

                    _spCompelete.gameObject.SetActive(false);

                    _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                }
                break;
            case NrTablePoint_List.eTypePoint.MAZE_BATTLE:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("1229");

                    SetLabelAndText(eACTIONPOWER_TYPE.MAZE, ref _lbPointCount, ref _lbPoint_AddTime);

                    _lbPoint_ICON.spriteName = "icon_maze";

                    _spCompelete.gameObject.SetActive(false);

                    _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                }
                break;
            case NrTablePoint_List.eTypePoint.DEPARAVITY_TEMPLE:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("1268");                    

                    // 유물 도전 횟수 제거하고 쿨타임으로 변경.
                    _lbPoint_AddTime.gameObject.SetActive(false);

                    // Only the restart state decides the look: not restarting shows text 2665 as
                    // available, and restarting shows text 2666 with the done mark.
                    if (!User.Instance.m_NewDepravityTempleManager.IsRestartState())
                    {
                        //3회 다 도전 횟수 모두 소진.[%1분 뒤 초기화 됩니다.]
                        _lbPointCount.text = TableText.Instance.GetTextByInterface("2665");

                        _spCompelete.gameObject.SetActive(false);

                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else
                    {
                        //[%1분 뒤 초기화 됩니다.]
                        _lbPointCount.text = TableText.Instance.GetTextByInterface("2666");

                        _spCompelete.gameObject.SetActive(true);

                        _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                    }

                    _lbPoint_ICON.spriteName = "Icon_Depravity";
                }
                break;
            case NrTablePoint_List.eTypePoint.EXPEDITION:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("2397");

                    // Remaining expeditions out of a fixed 4: one used shows "3/4". Zero or fewer
                    // remaining shows the done mark.
                    int expeditionCount = 4 - User.Instance.GetExpeditionCount();

                    _lbPointCount.text = string.Format("{0}/{1}", expeditionCount, 4);

                    _lbPoint_AddTime.gameObject.SetActive(false);

                    if (expeditionCount > 0)
                    {
                        _spCompelete.gameObject.SetActive(false);
                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else
                    {
                        _spCompelete.gameObject.SetActive(true);
                        _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                    }

                    _lbPoint_ICON.spriteName = "Icon_expediton";
                }
                break;
            case NrTablePoint_List.eTypePoint.GUILD_PVP:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("750");

                    // Guild PvP reads slot 1 of OneDay_BattleRewardInfo. Clamping the count to the
                    // table maximum keeps the remaining value at 0 or more: a maximum of 5 with 7
                    // battles shows "0/5".
                    int battleCount = User.Instance.OneDay_BattleRewardInfo[1].BattleCnt;

                    int maxCount = TableGuildContentsReward.Instance.GetMaxWinByBattleType(eONEDAY_BATTLE_TYPE.eGUILD_PVP);

                    if (battleCount > maxCount)
                    {
                        battleCount = maxCount;
                    }

                    _lbPointCount.text = StringBuilder.StringFormat("{0}/{1}", maxCount - battleCount, maxCount);

                    _lbPoint_AddTime.gameObject.SetActive(false);

                    if ((maxCount - battleCount) > 0)
                    {
                        _spCompelete.gameObject.SetActive(false);

                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else
                    {
                        _spCompelete.gameObject.SetActive(true);

                        _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                    }

                    _lbPoint_AddTime.gameObject.SetActive(false);

                    _lbPoint_ICON.spriteName = "Icon_Guild_PVP";
                }
                break;
            case NrTablePoint_List.eTypePoint.GUILD_DAYRAID:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("2398");

                    _lbPoint_AddTime.gameObject.SetActive(false);

                    // The reward-info slot is the battle type's enum value minus one, and the
                    // maximum comes from the table row's challenge count. If no row is found, the
                    // count label keeps its previous text.
                    eONEDAY_BATTLE_TYPE batttleType = COMMON_Type.GetGuildOneDayBattleTypeByMapID(eGuildBattleType.GUILD_DAYRAID);

                    int type = (int)batttleType - 1;

                    eONEDAY_REWARD_INDEX index = TableGuildContentsReward.Instance.GetGuildOneDay_RewardATB(batttleType, 0);
                    
                    var tb_row = TableGuildContentsReward.Instance.GetGuildOneDay_RewardInfoByAtb(batttleType, (int)index);

                    if (tb_row != null)
                    {
                        int battleCount = User.Instance.OneDay_BattleRewardInfo[type].BattleCnt;

                        int maxCount = tb_row.i32Chanllenge_Cnt;

                        _lbPointCount.text = StringBuilder.StringFormat("{0}/{1}", maxCount - battleCount, maxCount);

                        if ((maxCount - battleCount) > 0)
                        {
                            _spCompelete.gameObject.SetActive(false);

                            _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                        }
                        else
                        {
                            _spCompelete.gameObject.SetActive(true);

                            _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                        }
                    }

                    _lbPoint_ICON.spriteName = "Icon_Guild_Suppression";
                }
                break;
            case NrTablePoint_List.eTypePoint.ROULETTE:
                {
                    _lbContentTitle.text = TableText.Instance.GetTextByInterface("1830"); //룰렛

                    _lbPoint_AddTime.gameObject.SetActive(false);

                    _spCompelete.gameObject.SetActive(false);

                    // The roulette buffer is taken from ObjectPools on first use and kept
                    // afterwards; Add receives the user's roulette data on every refresh.
                    if (null == _clRouletteData)
                    {
                        _clRouletteData = ObjectPools.Acquire<clROULETTE_DATA>();
                    }
                        
                    _clRouletteData.Add(User.Instance.GetRouletteData());
                    // Sets a provisional look from the day count; the branches below can override
                    // it.
                    if(0 != _clRouletteData.i16DayCount)
                    {
                        //활성완료
                        _spCompelete.gameObject.SetActive(false);
                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else
                    {
                        //완료
                        _spCompelete.gameObject.SetActive(true);
                        _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                    }

                    short maxCount_roulette = (short)TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_USE_LIMIT);
                                            
                    // Until tutorial 13 is complete, the row shows a fixed "5/5" as available.
                    // After that, a day count and last time both 0, or a pending reset, shows the
                    // full limit. Otherwise the stored day count is shown out of the limit, with
                    // the done mark when the count is 0.
                    if (!User.Instance.IsTutorialComplete(13))
                    {
                        _lbPointCount.text = StringBuilder.StringFormat("{0}/{1}", 5, 5);
                        _spCompelete.gameObject.SetActive(false);
                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else if(_clRouletteData.i16DayCount == 0 && _clRouletteData.i64LastTime == 0)
                    {
                        _lbPointCount.text = StringBuilder.StringFormat("{0}/{1}", maxCount_roulette, maxCount_roulette);
                        _spCompelete.gameObject.SetActive(false);
                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else if (User.Instance.IsRouletteDataReset() == true)
                    {
                        _lbPointCount.text = StringBuilder.StringFormat("{0}/{1}", maxCount_roulette, maxCount_roulette);
                        _spCompelete.gameObject.SetActive(false);
                        _lbContentTitle.color = new Color(1.0f, 0.5f, 0.0f);
                    }
                    else
                    {
                        _lbPointCount.text = StringBuilder.StringFormat("{0}/{1}", _clRouletteData.i16DayCount, maxCount_roulette);
                        if(0 == _clRouletteData.i16DayCount)
                        {
                            //완료
                            _spCompelete.gameObject.SetActive(true);
                            _lbContentTitle.color = new Color(0.8235294f, 0.8235294f, 0.8235294f);
                        }
                    }
                    
                    _lbPoint_ICON.spriteName = "Icon_Roulette";
                }
                break;
        }

    }

    /// <summary>
    /// Writes an action-power count and its timer; [fff4da] and [f9c100] are NGUI color tags. When
    /// User has no data for the type, both labels keep their previous text.
    /// </summary>
    private void SetLabelAndText(eACTIONPOWER_TYPE eType, ref UILabel pointCount, ref UILabel addTime)
    {
        ACTIONPOWER actionpowerInfo = User.Instance.GetActionPowerData(eType);
        if (actionpowerInfo == null)
        {
            return;
        }

        int nowValue = actionpowerInfo.i32ActionPower;
        int maxValue = User.Instance.GetActionPowerBaseValue(eType);

        // The count never shows above the base value: 12 of 10 shows "10/10", and the timer label
        // shows the excess as "+2". Exactly full shows text 377 instead.
        if (nowValue >= maxValue)
        {
            pointCount.text = StringBuilder.StringFormat("[fff4da]{0}/{1}", maxValue, maxValue);
        }
        else
        {
            pointCount.text = StringBuilder.StringFormat("[fff4da]{0}/{1}", nowValue, maxValue);
        }

        if (nowValue == maxValue)
        {
            addTime.text = StringBuilder.StringFormat("[f9c100]{0}", TableText.Instance.GetText("interface", "377")); //만땅
            return;
        }
        else if (nowValue > maxValue)
        {
            addTime.text = StringBuilder.StringFormat("[f9c100]+{0}", (nowValue - maxValue).ToString());
            return;
        }

        // Dividing by 10,000,000 turns 100 ns ticks into seconds, to compare with
        // GetCorrectTimeSec.
        long finishTime = actionpowerInfo.i64UpdateTime; 
        long finishTimesec = (finishTime / 10000000L);

        long currentTimeSec = COMMON_Type.GetCorrectTimeSec();

        // If the refill time has already passed, the timer label is left as it was. Otherwise the
        // remaining time is capped at the type's interval and shown as minutes and zero-padded
        // seconds: 75 s gives "1 : 15" and 7 s gives "0 : 07".
        if (finishTimesec >= currentTimeSec)
        {
            long remainTimceSec = (finishTimesec - currentTimeSec);
            if (remainTimceSec > m_i64UpdateTimeSecSystem[(int)eType])
            {
                remainTimceSec = m_i64UpdateTimeSecSystem[(int)eType];
            }
            // Skips rebuilding the string while the second has not changed, since this runs every
            // frame.
            if (this.m_i64RemainTimceSec != remainTimceSec)
            {
                m_i64RemainTimceSec = remainTimceSec;

                int nMin = (int)(this.m_i64RemainTimceSec / 60L);
                int nSec = (int)(this.m_i64RemainTimceSec % 60L);
                if (nSec < 10)
                {
                    addTime.text = StringBuilder.StringFormat("[f9c100]{0} : 0{1}", nMin, nSec);
                }
                else
                {
                    addTime.text = StringBuilder.StringFormat("[f9c100]{0} : {1}", nMin, nSec);
                }
            }
        }
    }

    /// <summary>
    /// Payload that SetGridData reads from obj[1] to choose the row's content type.
    /// </summary>
    public class PointType
    {
        public NrTablePoint_List.eTypePoint eType;
    }


}
