/*
 * Builds a reward list of nine stage rows (scenarios 1 to 3, each at difficulty levels 1 to 3)
 * from the user's battle repeat counts and shows it in a scrolling grid. Init creates the nine
 * reusable entries, and each Open calls SetRewardInfo, which resets them, adds reward counts from
 * the repeat data, sorts them and hands copies to the grid. Claiming a reward from a row sends a
 * request through Click_BattleRepeatReward. While that request is pending, every row's button is
 * disabled, and UpdateForm turns them back on about one second later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ScrollGrid;
using foundation;

public class UILobbyStageSelectReward : UIForm
{
    private Transform m_trStageSelect;

    private UIButton m_btClose;
    private UIButton m_btCollider;

    private UIScrollView m_svRewardList;
    private CustomGrid m_cgRewardList;

    private GameObject m_goRewardList;

    /// <summary>
    /// Time at which disabled buttons are re-enabled; zero means no re-enable is pending.
    /// </summary>
    private float m_fCheckTime = 0.0f;

    /// <summary>
    /// List handed to the grid's Init; SetButtonEnable walks it to reach the row views and
    /// SetRewardInfo uses its count to clear old rows.
    /// </summary>
    private List<System.Object> m_ListReward = new List<System.Object>();

    /// <summary>
    /// Nine working entries that hold the summed counts; their order matches the nested loops in
    /// Init and InitStageSelectRewardCount.
    /// </summary>
    private List<UILobbyStageSelectRewardList.clLobbyStageSelectRewardList> m_ListLobbyStageSelectRewardList = new List<UILobbyStageSelectRewardList.clLobbyStageSelectRewardList>();

    #region Base frame func

    public override void BindUIControls()
    {
        BindControl(ref m_trStageSelect, "StageSelect_Window");
        BindControl(m_trStageSelect, ref m_btClose, "Btn_Exit");
        BindControl(m_trStageSelect, ref m_btCollider, "SpriteBG");
        BindControl(m_trStageSelect, ref m_svRewardList, "StageSelect_Scroll_View");
        BindControl(m_trStageSelect, ref m_cgRewardList, "StageSelect_Grid");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, new EventDelegate.Callback(BtnClick_Close));
        BindEvent(m_btCollider, new EventDelegate.Callback(BtnClick_Close));
    }

    void BtnClick_Close()
    {
        Close();
    }

    public override void Init()
    {
        base.Init();

        // Row prefab passed to the grid together with the data list.
        m_goRewardList = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/StageSelect_RewardList") as GameObject;

        // Creates exactly nine entries, because InitStageSelectRewardCount indexes them from 0 to
        // 8 and would go out of range if there were fewer.
        for (int i = 0; i < 3; ++i)
        {
            for (short j = 1; j <= 3; ++j)
            {
                UILobbyStageSelectRewardList.clLobbyStageSelectRewardList clLobbyStageSelectRewardList = new UILobbyStageSelectRewardList.clLobbyStageSelectRewardList();
                m_ListLobbyStageSelectRewardList.Add(clLobbyStageSelectRewardList);
            }
        }
    }

    public override void Open()
    {
        base.Open();

        SetRewardInfo();
    }
    #endregion

    public void SetRewardInfo()
    {
        // Zeroes every entry first so that repeated opens do not add counts on top of earlier
        // ones.
        InitStageSelectRewardCount();

        if(null != m_cgRewardList)
        {
            m_cgRewardList.RemoveRange(0, m_ListReward.Count);
        }

        List<System.Object> _listReward = new List<System.Object>();

        Teldetec.COMMON.BATTLE_REPEAT_REWARD_INFO BattleRepeatRewardInfo = null;
        Int16 i16Index = 0;

        NrTableBattle_Repeat_Reward_Info NrTableBattle_Repeat_Reward_Info = null;

        NrTableBattleInfo NrTableBattleInfo = null;

        int _i32RewardCount = 0;

        // Checks reward slots 1 to 100. Slots that are missing, have a non-positive group or
        // count, have no table row, or are below the needed repeat count are skipped.
        for(Int16 i = 0; i < 100; ++i)
        {
            i16Index = (Int16)(i + 1);

            BattleRepeatRewardInfo = User.Instance.GetBattleRepeatReward(i16Index);

            if(null == BattleRepeatRewardInfo)
            {
                continue;
            }

            if(BattleRepeatRewardInfo.i16RepeatGroupIndex <= 0 || BattleRepeatRewardInfo.i16RepeatCount <= 0)
            {
                continue;
            }

            NrTableBattle_Repeat_Reward_Info = NrTSingleton<TableBattle_Repeat_Reward_Info>.Instance.GetScenario_Rank_Reward_Info(BattleRepeatRewardInfo.i16RepeatGroupIndex);

            if(null == NrTableBattle_Repeat_Reward_Info)
            {
                continue;
            }

            if(BattleRepeatRewardInfo.i16RepeatCount < NrTableBattle_Repeat_Reward_Info.i16Need_Repeat_Num)
            {
                continue;
            }

            // Integer division gives the number of whole rewards earned, e.g. 7 repeats with 3
            // needed gives 2 rewards.
            _i32RewardCount = (Int32)(BattleRepeatRewardInfo.i16RepeatCount / NrTableBattle_Repeat_Reward_Info.i16Need_Repeat_Num);

            // The battle info supplies the scenario and difficulty used to choose which row gets
            // the count.
            NrTableBattleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByRepeatGroupIndex(BattleRepeatRewardInfo.i16RepeatGroupIndex);

            if(null == NrTableBattleInfo)
            {
                continue;
            }

            AddStageSelectRewardCount(NrTableBattleInfo, _i32RewardCount);
        }

        // Sorting reorders the working entries themselves; InitStageSelectRewardCount then
        // reassigns their scenario and difficulty on the next call.
        m_ListLobbyStageSelectRewardList.Sort(SortStageSelectRewardCount);

        for(int i = 0; i < m_ListLobbyStageSelectRewardList.Count; ++i)
        {
            // Copies each entry into a new object for the grid, so later resets of the working
            // list do not change rows already shown.
            UILobbyStageSelectRewardList.clLobbyStageSelectRewardList clLobbyStageSelectRewardList = new UILobbyStageSelectRewardList.clLobbyStageSelectRewardList();
            
            clLobbyStageSelectRewardList.i32ScenarioID = m_ListLobbyStageSelectRewardList[i].i32ScenarioID;
            clLobbyStageSelectRewardList.i16DifficultyLevel = m_ListLobbyStageSelectRewardList[i].i16DifficultyLevel;
            clLobbyStageSelectRewardList.i32RewardCount = m_ListLobbyStageSelectRewardList[i].i32RewardCount;
            clLobbyStageSelectRewardList.OnClickReward = Click_BattleRepeatReward;

            // Copies the array element by element so the grid's copy does not share the working
            // entry's array.
            for(Int16 k = 0; k < 10; ++k)
            {
                clLobbyStageSelectRewardList.i16RepeatGroupIndex[k] = m_ListLobbyStageSelectRewardList[i].i16RepeatGroupIndex[k];
            }

            _listReward.Add(clLobbyStageSelectRewardList);
        }

        if(null != m_cgRewardList)
        {
            m_cgRewardList.Init(m_ListReward, m_goRewardList);
            m_cgRewardList.InsertRange(0, _listReward);
            m_cgRewardList.CenterOnTarget(0, true);
        }
        
        // m_svRewardList is used here without a null check, unlike the grid.
        m_svRewardList.ResetPosition();
    }

    void InitStageSelectRewardCount()
    {
        for(int i = 0; i < m_ListLobbyStageSelectRewardList.Count; ++i)
        {
            m_ListLobbyStageSelectRewardList[i].Init();
        }

        int i32Index = 0;

        // Assigns scenario i+1 and difficulty j in order, e.g. index 4 gets scenario 2, difficulty
        // 2.
        for(int i = 0; i < 3; ++i)
        {
            for(short j = 1; j <= 3; ++j)
            {
                m_ListLobbyStageSelectRewardList[i32Index].i32ScenarioID = i + 1;
                m_ListLobbyStageSelectRewardList[i32Index].i16DifficultyLevel = j;
                m_ListLobbyStageSelectRewardList[i32Index].i32RewardCount = 0;

                i32Index++;
            }
        }
    }

    /// <summary>
    /// Adds the count to the entry whose scenario and difficulty match; if the battle's scenario or
    /// difficulty is outside 1 to 3, nothing is added.
    /// </summary>
    void AddStageSelectRewardCount(NrTableBattleInfo _BattleInfo, int i32RewardCount)
    {
        for(int i = 0, listCount = m_ListLobbyStageSelectRewardList.Count; i < listCount; ++i)
        {
            if (m_ListLobbyStageSelectRewardList[i].i32ScenarioID != _BattleInfo.ScenarioID)
            {
                continue;
            }

            if(m_ListLobbyStageSelectRewardList[i].i16DifficultyLevel != _BattleInfo.Difficulty_level)
            {
                continue;
            }

            m_ListLobbyStageSelectRewardList[i].i32RewardCount += i32RewardCount;

            // Stores the group index in the first empty slot of ten and returns. If all ten slots
            // are filled, the count is still added but the index is not stored.
            for(Int16 j = 0; j < 10; ++j)
            {
                if(m_ListLobbyStageSelectRewardList[i].i16RepeatGroupIndex[j] > 0)
                {
                    continue;
                }

                m_ListLobbyStageSelectRewardList[i].i16RepeatGroupIndex[j] = _BattleInfo.i16Repeat_Group_Index;

                return;
            }
        }
    }

    /// <summary>
    /// Orders rows by reward count, highest first, then by scenario and then difficulty, lowest
    /// first. For example, with equal counts, scenario 1 at difficulty 3 comes before scenario 2 at
    /// difficulty 1.
    /// </summary>
    int SortStageSelectRewardCount(UILobbyStageSelectRewardList.clLobbyStageSelectRewardList _A, UILobbyStageSelectRewardList.clLobbyStageSelectRewardList _B)
    {
        if (_B.i32RewardCount != _A.i32RewardCount)
        {
            return _B.i32RewardCount.CompareTo(_A.i32RewardCount);
        }
        else
        {
            if(_A.i32ScenarioID != _B.i32ScenarioID)
            {
                return _A.i32ScenarioID.CompareTo(_B.i32ScenarioID);
            }
            else
            {
                return _A.i16DifficultyLevel.CompareTo(_B.i16DifficultyLevel);
            }
        }
    }

    /// <summary>
    /// Buttons are disabled only when the send call returns true; otherwise they stay as they were.
    /// </summary>
    public void Click_BattleRepeatReward(Int16[] i16RepeatGroupIndex)
    {
        if (User.Instance.Send_GS_BATTLE_REPEAT_REWARD_REQ(i16RepeatGroupIndex) == true)
        {
            SetButtonEnable(false);
        }
    }

    /// <summary>
    /// Runs every frame but does nothing while no re-enable is pending.
    /// </summary>
    public override void UpdateForm()
    {
        if (m_fCheckTime <= 0.0f)
        {
            return;
        }

        // Once the deadline has passed, clears the timer before re-enabling so this runs once per
        // disable.
        if (m_fCheckTime < Time.time)
        {
            m_fCheckTime = 0.0f;

            SetButtonEnable(true);
        }
    }

    /// <summary>
    /// Rows without a bound view are skipped.
    /// </summary>
    public void SetButtonEnable(bool bEnable)
    {
        UILobbyStageSelectRewardList.clLobbyStageSelectRewardList clLobbyStageSelectRewardList = null;

        for (int i = 0; i < m_ListReward.Count; ++i)
        {
            clLobbyStageSelectRewardList = m_ListReward[i] as UILobbyStageSelectRewardList.clLobbyStageSelectRewardList;

            if (null == clLobbyStageSelectRewardList || null == clLobbyStageSelectRewardList._UILobbyStageSelectRewardList)
            {
                continue;
            }

            clLobbyStageSelectRewardList._UILobbyStageSelectRewardList.SetButtonEnable(bEnable);
        }

        // Only disabling starts the one-second timer; enabling leaves m_fCheckTime unchanged.
        if (false == bEnable)
        {
            m_fCheckTime = Time.time + 1.0f;
        }
    }
}
