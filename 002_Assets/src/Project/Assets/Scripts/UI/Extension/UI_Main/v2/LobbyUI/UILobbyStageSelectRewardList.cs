/*
 * A single row of the stage reward grid: it shows a stage label and its reward count, and lets the
 * player claim the reward. The grid passes it a data object through SetGridData. The row copies
 * the values, links the data back to itself so the parent form can enable or disable its button,
 * and takes the parent's click callback. When clicked, it sends its own copy of the repeat group
 * indices to that callback. The effect callback places an effect under its parent and sets its
 * layer and render queue.
 */
using UnityEngine;
using System;
using System.Text;
using foundation;

public class UILobbyStageSelectRewardList : MonoBehaviour
{
    public delegate void DelegateClick(Int16[] i16RepeatGroupIndex);

    /// <summary>
    /// Write-only property that sets the same callback SetGridData assigns; whichever is set last
    /// wins.
    /// </summary>
    public DelegateClick Click
    {
        set
        {
            _onClick = value;
        }
    }

    DelegateClick _onClick;

    [SerializeField]
    private UILabel m_lbText;
    [SerializeField]
    private UIButton m_btReward;
    [SerializeField]
    private UILabel m_lbReward;
    
    private int m_i32ScenarioID;
    private short m_i16DifficultyLevel;
    private int m_i32RewardCount;

    private string m_strText = string.Empty;

    /// <summary>
    /// Holds this row's copy of the indices passed on click, so changes to the data object after
    /// binding do not affect it.
    /// </summary>
    private Int16[] m_i16RepeatGroupIndex = new Int16[10];

    /// <summary>
    /// Clears the button's click list before adding the handler so only Click_Select runs.
    /// </summary>
    void Awake()
    {
        if (null != m_btReward)
        {
            m_btReward.onClick.Clear();
            m_btReward.onClick.Add(new EventDelegate(new EventDelegate.Callback(Click_Select)));
        }
    }

    public void SetGridData(System.Object[] obj)
    {
        // Only element 1 of the array is read; if it is not a row data object, the row keeps its
        // previous content and callback.
        clLobbyStageSelectRewardList clLobbyStageSelectRewardList = obj[1] as clLobbyStageSelectRewardList;

        if(null == clLobbyStageSelectRewardList)
        {
            return;
        }

        SetRewardInfo(clLobbyStageSelectRewardList);

        // Back-reference that the parent form uses in SetButtonEnable to reach this view.
        clLobbyStageSelectRewardList._UILobbyStageSelectRewardList = this;

        _onClick = clLobbyStageSelectRewardList.OnClickReward;
    }

    void Click_Select()
    {
        if (null != _onClick)
        {
            _onClick(m_i16RepeatGroupIndex);
        }
    }

    /// <summary>
    /// Data for one grid row, holding the scenario, difficulty, summed reward count, up to ten
    /// repeat group indices, the click callback and the view that currently shows it.
    /// </summary>
    public class clLobbyStageSelectRewardList
    {
        public int i32ScenarioID;
        public short i16DifficultyLevel;
        public DelegateClick OnClickReward;

        public int i32RewardCount;

        public UILobbyStageSelectRewardList _UILobbyStageSelectRewardList;

        public Int16[] i16RepeatGroupIndex = new Int16[10];

        /// <summary>
        /// Resets every field except OnClickReward and also clears the view link.
        /// </summary>
        public void Init()
        {
            this.i32ScenarioID = 0;
            this.i16DifficultyLevel = 0;
            this.i32RewardCount = 0;

            for(Int16 i = 0; i < 10; ++i)
            {
                this.i16RepeatGroupIndex[i] = 0;
            }

            this._UILobbyStageSelectRewardList = null;
        }
    }

    public void SetRewardInfo(clLobbyStageSelectRewardList _clLobbyStageSelectRewardList)
    {
        m_i32ScenarioID = _clLobbyStageSelectRewardList.i32ScenarioID;
        m_i16DifficultyLevel = _clLobbyStageSelectRewardList.i16DifficultyLevel;
        m_i32RewardCount = _clLobbyStageSelectRewardList.i32RewardCount;

        Int16 i16RepeatGroupIndexCount = 0;
        for(Int16 i = 0; i < 10; ++i)
        {
            m_i16RepeatGroupIndex[i] = _clLobbyStageSelectRewardList.i16RepeatGroupIndex[i];
            if(m_i16RepeatGroupIndex[i] > 0)
            {
                ++i16RepeatGroupIndexCount;
            }
        }

        // With no rewards, the button is disabled and a fixed text is shown; otherwise the count
        // replaces @num@ in the text.
        if(m_i32RewardCount <= 0)
        {
            m_lbReward.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2615");
            m_btReward.isEnabled = false;
            RemoveEffectAllGetBattleRepeatReward();
        }
        else
        {
            m_lbReward.text = MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2597")
                                                                            , "@num@"
                                                                            , m_i32RewardCount.ToString()
                                                                            );
            
            m_btReward.isEnabled = true;
        }

        // The stage label is set only if a battle exists for this scenario and difficulty;
        // otherwise it is left empty.
        NrTableBattleInfo BattleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByScenarioIDifficultyLevel(m_i32ScenarioID, m_i16DifficultyLevel);

        if (null != BattleInfo)
        {
            m_lbText.text = MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2614")
                                                                                , "@num@"
                                                                                , m_i32ScenarioID.ToString()
                                                                                , "@difficulty@"
                                                                                , User.Instance.GetStringByDifficultyLevel_Scenario(m_i16DifficultyLevel)
                                                                                );
        }
        else
        {
            m_lbText.text = string.Empty;
        }
    }

    /// <summary>
    /// Changes the button only when its state differs, and never enables it for a row with zero or
    /// fewer rewards, so the parent's timed re-enable keeps such rows disabled.
    /// </summary>
    public void SetButtonEnable(bool bEnable)
    {
        if (m_btReward.isEnabled != bEnable)
        {
            if (bEnable == true && (m_i32RewardCount <= 0))
            {
                return;
            }

            m_btReward.isEnabled = bEnable;
        }
    }

    public void RemoveEffectAllGetBattleRepeatReward()
    {
    }

    /// <summary>
    /// Sets the effect's parent before applying local scale and position, so those values are
    /// relative to the parent object.
    /// </summary>
    void _callbackEffectCreateAllGetBattleRepeatReward(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;

        sfxEffect.transform.localScale = new Vector3(0.71f, 0.98f, 1f);

        sfxEffect.transform.localPosition = new Vector3(-1.0f, 4.0f, 0.0f);

        // 자식 객체 전체 Layer 세팅
        MelreLix.ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);

        // 여러 객체 randerQueue 한번에 셋팅
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3033);
    }
}
