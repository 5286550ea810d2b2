/*
 * Renders one row of a guide-quest shortcut list. A grid hands the row a data object, and the row
 * shows that quest's title. It marks the row as waiting, in progress or complete by comparing the
 * row's quest number with the player's current guide quest number, and tints the button to match.
 * Clicks go to a callback taken from the data object. SetGridData must run before SetInfo or the
 * getters return real data, and the row writes itself back into the data object so the list owner
 * can reach it.
 */
using UnityEngine;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIGuideQuestShortcutInfo : MonoBehaviour
{
    /// <summary>
    /// Data one row receives; the row keeps a reference to it and stores itself in
    /// _UIGuideQuestShortcutInfo so the owner can find the row showing this entry.
    /// </summary>
    public class clUIGuideQuestShortcutInfo
    {
        public NrTableGuide_Quest _Guide_Quest;
        public eQUEST_TYPE QuestType;

        /// <summary>
        /// Copied into the row's _onClick by SetGridData; if it stays null, clicks on the row do
        /// nothing.
        /// </summary>
        public DelegateClick OnClickInfo = null;

        public UIGuideQuestShortcutInfo _UIGuideQuestShortcutInfo;
    }

    public delegate void DelegateClick(UIGuideQuestShortcutInfo _UIGuideQuestShortcutInfo);

    [SerializeField] UILabel m_lbQuestTitle;

    // Waiting ------------------------------------------------------------
    [SerializeField] UILabel m_lbWaiting;

    // Ing ----------------------------------------------------------------
    [SerializeField] UILabel m_lbIng;

    // Complete -----------------------------------------------------------
    [SerializeField] UILabel m_lbComplete;
    [SerializeField] UIButton m_btClick;

    /// <summary>
    /// Set either through the Click property or from the payload in SetGridData; whichever runs
    /// last replaces the other.
    /// </summary>
    DelegateClick _onClick;

    /// <summary>
    /// Null until SetGridData receives a matching payload; while null, the getters below return
    /// null and eQUEST_TYPE.NONE.
    /// </summary>
    clUIGuideQuestShortcutInfo _ShortcutInfo = null;

    public DelegateClick Click
    {
        set
        {
            _onClick = value;
        }
    }

    public NrTableGuide_Quest m_Guide_Quest
    {
        get
        {
            if (_ShortcutInfo != null)
                return _ShortcutInfo._Guide_Quest;
            return null;
        }
    }

	public eQUEST_TYPE QuestType
	{
		get
		{
            if (_ShortcutInfo != null)
                return _ShortcutInfo.QuestType;
            return eQUEST_TYPE.NONE;
		}
	}

    void Awake()
    {
        // Clearing first leaves Click_Info as the only handler, so each press forwards one call.
        m_btClick.onClick.Clear();
        m_btClick.onClick.Add(new EventDelegate(Click_Info));
    }

    // Setting Data
    public void SetGridData( object[] obj )
    {
        // The payload is read from index 1 of the grid's array; an element of another type gives
        // null and the row returns untouched.
        _ShortcutInfo = obj[1] as clUIGuideQuestShortcutInfo;
        if (_ShortcutInfo == null)
            return;
        _onClick = _ShortcutInfo.OnClickInfo;
        SetInfo();

        // Set after SetInfo, so the payload points at this row once it has been drawn.
        _ShortcutInfo._UIGuideQuestShortcutInfo = this;
    }

    public void SetInfo()
	{
        // Assumes _ShortcutInfo is set; if the manager has no info for the quest type, the labels
        // keep whatever they showed before.
        GUIDE_QUEST_INFO questInfo = User.Instance.GuideQuestManager.GetQuestInfo(_ShortcutInfo.QuestType);
        if (null == questInfo)
            return;

        m_lbQuestTitle.text = NrTSingleton<TableText>.Instance.GetText(_ShortcutInfo._Guide_Quest.QuestNameTextType, _ShortcutInfo._Guide_Quest.QuestTitleTextKey);

        // Waiting ------------------------------------------------------------
        m_lbWaiting.gameObject.SetActive(false);

        // Ing ----------------------------------------------------------------
        m_lbIng.gameObject.SetActive(false);

        // Complete -----------------------------------------------------------
        m_lbComplete.gameObject.SetActive(false);

        // All three state labels were hidden above, and exactly one is shown here. Example: player
        // at guide quest 5 gives Complete for row 3, Ing for row 5 and Waiting for row 7; the
        // button takes the manager's colour for that state.
        if (_ShortcutInfo._Guide_Quest.QuestNumber < questInfo.QuestNumber)
        {
            m_lbComplete.gameObject.SetActive(true);
            SetButtonColor(m_btClick, User.Instance.GuideQuestManager.GetColorByState(eGUIDE_QUEST_STATE.COMPLETE));
        }
        else if (_ShortcutInfo._Guide_Quest.QuestNumber == questInfo.QuestNumber)
        {
            m_lbIng.gameObject.SetActive(true);
            SetButtonColor(m_btClick, User.Instance.GuideQuestManager.GetColorByState(eGUIDE_QUEST_STATE.ING));
        }
        else
        {
            m_lbWaiting.gameObject.SetActive(true);
            SetButtonColor(m_btClick, User.Instance.GuideQuestManager.GetColorByState(eGUIDE_QUEST_STATE.WAIT));
        }
    }

    /// <summary>
    /// Passes this row rather than the payload, so the handler reads m_Guide_Quest and QuestType
    /// through it.
    /// </summary>
    public void Click_Info()
    {
        if (_onClick != null)
            _onClick(this);
    }

    /// <summary>
    /// One colour goes to all four button states, so the tint does not change on hover, press or
    /// disable.
    /// </summary>
    public void SetButtonColor(UIButton bt, Color _Color)
    {
        bt.defaultColor = _Color;
        bt.hover = _Color;
        bt.pressed = _Color;
        bt.disabledColor = _Color;
    }

    public void SetSpriteColor(UISprite _sp, Color _Color)
    {
        _sp.color = _Color;
    }

}
