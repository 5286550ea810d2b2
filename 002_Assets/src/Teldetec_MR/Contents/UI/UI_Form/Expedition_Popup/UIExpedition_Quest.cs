/*
 * Shows one expedition quest row in a grid: hero portrait, title, difficulty, required time and a
 * status badge. SetGridData reads an ExpeditionQuestInfo from obj[1], copies its data into this
 * row's EXPEDITION_DATA buffer, stores the click handler and redraws through _SetExpeditionInfo.
 * The status badge is worked out against the user's current expedition info, and SetSelectQuest
 * redraws it as well. Pressing the button passes the row's data to the handler that came with the
 * grid data.
 */
using System.Text;

using UnityEngine;
using MelreLix;
using foundation;
using Teldetec.COMMON;

/*---------------------------------------------------------------------
	[UIExpedition_Quest]
	파일명        : UIExpedition_Quest.cs
	
	설명:        - 채집 퀘스트 그리드 아이템
---------------------------------------------------------------------*/
public class UIExpedition_Quest : MonoBehaviour
{
    public enum eExpeditionQuestState : int
    {
        eProgress = 0,
        eWait = 1,
        eComplete,
    }

    public class ExpeditionQuestInfo
    {
        public EXPEDITION_DATA ExpeditionData;

        /// <summary>
        /// A new info starts as eWait (1), both here and in the constructor.
        /// </summary>
        public short i16QuestState = (short)eExpeditionQuestState.eWait;
        public DelegateClick OnClick;

        public ExpeditionQuestInfo()
        {
            ExpeditionData = new EXPEDITION_DATA();
            i16QuestState = (short)eExpeditionQuestState.eWait;
        }
    }

    /// <summary>
    /// Receives the clicked row's expedition data.
    /// </summary>
    public delegate void DelegateClick(EXPEDITION_DATA i16ExpeditionIdx);
    private DelegateClick _onClick;
    /// <summary>
    /// Write-only; if it is left null, clicks do nothing.
    /// </summary>
    public DelegateClick OnClick
    {
        set { _onClick = value; }
    }

    [SerializeField]
    private UIButton m_btnSelect;
    [SerializeField]
    private UISprite m_spProceeding;
    [SerializeField]
    private UISprite m_spSelect;
    [SerializeField]
    private UITexture m_texHeroPortrait;
    [SerializeField]
    private UILabel m_lbQuestName;
    [SerializeField]
    private UILabel m_lbDifficulty;
    [SerializeField]
    private UILabel m_lbExpeditionTime;
    [SerializeField]
    private UILabel m_lbExpeditionProceeding;

    /// <summary>
    /// Buffer owned by the row and refilled by SetGridData; OnAcquire runs before each Set.
    /// </summary>
    private EXPEDITION_DATA m_clExpeditionData = new EXPEDITION_DATA();

    private void Awake() // Init
    {
        m_clExpeditionData.OnAcquire();
        if (m_btnSelect != null)
        {
            // Clearing first keeps the button bound to exactly one _onClickSelect handler.
            m_btnSelect.onClick.Clear();
            m_btnSelect.onClick.Add(new EventDelegate(this._onClickSelect));
        }
    }

    public void SetGridData(object[] obj)
    {
        var headerInfo = obj[1] as ExpeditionQuestInfo;
        // A missing or wrong payload returns early and leaves the previous quest, handler and
        // labels in place.
        if (headerInfo == null)
        {
            return;
        }

        m_clExpeditionData.OnAcquire();
        m_clExpeditionData.Set(headerInfo.ExpeditionData);
        OnClick = headerInfo.OnClick;

        _SetExpeditionInfo();
    }

    public short GetQuestIndex()
    {
        return m_clExpeditionData.i16ExpditionIndex;
    }

    public void SetSelectQuest(bool isSelect)
    {
        m_spSelect.gameObject.SetActive(isSelect);
        _SetProceedingState();
    }

    /// <summary>
    /// OnClickSelect
    /// </summary>	
    void _onClickSelect()
    {
        if (_onClick != null)
        {
            // The touch sound plays only when a handler is set, so a row with no handler is
            // silent.
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            _onClick(m_clExpeditionData);
        }
    }

    private void _SetExpeditionInfo()
    {
        // An index of zero or below counts as empty, and nothing is redrawn.
        if (m_clExpeditionData.i16ExpditionIndex <= 0)
        {
            return;
        }

        // Builds the bundle path from the fixed folder, the hero image name and the platform
        // postfix; for example, image name H gives bundle/ui_image/portrait/H plus postfix plus
        // .assetbundle. If no texture comes back, the previous portrait stays.
        string strPortraitPath = MelreLix.StringBuilder.StringFormat("{0}{1}{2}.assetbundle", "bundle/ui_image/portrait/", TKMarshal.NEWString(this.m_clExpeditionData.strHeroImage), TsPlatform.GetPlatformPostfix());
        Texture2D texture = MelreLix.ScreenUtility.GetTextureAtFile(strPortraitPath, this.m_texHeroPortrait);
        if(texture != null)
        {
            this.m_texHeroPortrait.mainTexture = texture;
        }

        this.m_lbQuestName.text = NrTSingleton<TableText>.Instance.GetTextByExpedition(m_clExpeditionData.i32TextKey_Title.ToString());

        string strTemp = string.Empty;
        // Fills the "Level" parameter of interface text 1219 with the colour-tagged difficulty
        // label from GetDifficultyText.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strTemp,
                                         new object[] {
                                            NrTSingleton<TableText>.Instance.GetTextByInterface("1219"),
                                            "Level",
                                            GetDifficultyText(m_clExpeditionData.byGroup) });
        m_lbDifficulty.text = strTemp;

        // Integer division truncates: 900000000 becomes 1 and 500000000 becomes 0.
        long i64NecessaryMinute = m_clExpeditionData.i64NecessaryTime / 600000000L;

        // strTemp is passed by ref again and overwritten with the time text.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strTemp,
                                         new object[] {
                                            NrTSingleton<TableText>.Instance.GetTextByInterface("1222"),
                                            "time",
                                            i64NecessaryMinute.ToString() });
        m_lbExpeditionTime.text = strTemp;

        _SetProceedingState();
    }

    private void _SetProceedingState()
    {
        // Starts from a neutral sprite colour, with the badge hidden unless a branch below sets
        // bUse; resetting it here stops a reused row from keeping an earlier colour.
        bool bUse = false;
        m_spProceeding.color = MelreLix.ShaderUtility.NewHSV(0f, 50f, 75f);

        // The current expedition takes priority over the completed list; its text depends on
        // whether its stored time is at or before the corrected current ticks.
        if (m_clExpeditionData.i16ExpditionIndex == User.Instance.m_ExpeditionInfo.i16ExpeditionIndex)
        {
            if (User.Instance.m_ExpeditionInfo.i64ExpeditionTime <= COMMON_Type.GetCorrectTimeTicks())
            {
                m_lbExpeditionProceeding.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1224");
                m_lbExpeditionProceeding.color = MelreLix.ShaderUtility.FONT_COLOR_YELLOW;
            }
            else
            {
                m_lbExpeditionProceeding.text = NrTSingleton<TableText>.Instance.GetTextByInterface("428");
                m_lbExpeditionProceeding.color = MelreLix.ShaderUtility.FONT_COLOR_ORANGE;
            }
            m_spProceeding.color = MelreLix.ShaderUtility.NewHSV(14f, 84f, 151f);

            bUse = true;
        }
        else if (User.Instance.m_ExpeditionInfo.IsCompleteExpeditionByIndex(m_clExpeditionData.i16ExpditionIndex))
        {
            m_lbExpeditionProceeding.text = NrTSingleton<TableText>.Instance.GetTextByInterface("233");
            m_lbExpeditionProceeding.color = MelreLix.ShaderUtility.FONT_COLOR_GREEN;
            m_spProceeding.color = MelreLix.ShaderUtility.NewHSV(46f, 47f, 48f);

            bUse = true;
        }

        m_lbExpeditionProceeding.gameObject.SetActive(bUse);
        m_spProceeding.gameObject.SetActive(bUse);
    }

    public string GetDifficultyText(byte i)
    {
        // Values 2, 3 and 4 each pick their own text key and NGUI colour tag; every other value,
        // including 0, 1 and anything above 4, keeps this default.
        string strMarker = MelreLix.StringBuilder.StringFormat("[5EC256]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("1218"));
        switch(i)
        {
            case 2:
                strMarker = MelreLix.StringBuilder.StringFormat("[FFC09A]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("1170"));
                break;
            case 3:
                strMarker = MelreLix.StringBuilder.StringFormat("[FBC432]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("1171"));
                break;
            case 4:
                strMarker = MelreLix.StringBuilder.StringFormat("[FF7C00]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("1172"));
                break;
        }

        return strMarker;
    }
}
