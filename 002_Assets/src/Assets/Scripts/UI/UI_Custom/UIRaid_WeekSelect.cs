/*
 * Shows one weekly raid boss cell in a grid. The grid passes a clRaidWeekBossData in slot 1 of an
 * object array to SetGridData. That method copies it into the cell's own data, adopts its callback
 * as the click handler, and fills the boss name, image, element icon and open or closed background
 * from the raid boss and battle tables. A click reaches the handler, with a touch sound, only
 * while the copied data is open. GetDayType and SetSelect let the owner find a cell by day and
 * mark it as selected.
 */
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using UnityEngine;

public class UIRaidWeekSelect : MonoBehaviour
{
    #region Delegate
    public delegate void DelegateClick(clRaidWeekBossData weekBossData);
    #endregion
    #region Delegate Cache
    /// <summary>
    /// Written through OnClick. SetGridData overwrites it with the callback carried in the data, so
    /// a null callback there disables clicks.
    /// </summary>
    DelegateClick _onClick;
    #endregion
    #region public properties
    /// <summary>
    /// UI Click 이벤트
    /// </summary>
    public DelegateClick OnClick { set { _onClick = value; } }

    /// <summary>
    /// Row data for one boss cell. SetData copies each field, callback included, so the cell keeps
    /// its own instance and later edits to the source object are not seen.
    /// </summary>
    public class clRaidWeekBossData
    {
        /// <summary>
        /// eMax marks that no day is set; Init restores it.
        /// </summary>
        public UIRaid_DaySelect.eRaidDay raidDayType = UIRaid_DaySelect.eRaidDay.eMax; // Day
        public int i32ScenarioID = 0;
        public int i32MapID = 0;
        public bool isOpen = false; // 오픈되는 보스입니다.

        public DelegateClick OnClick = null;


        public void Init()
        {
            raidDayType = UIRaid_DaySelect.eRaidDay.eMax;
            i32ScenarioID = 0;
            i32MapID = 0;
            isOpen = false;
            OnClick = null;
        }

        public void SetData(clRaidWeekBossData data)
        {
            raidDayType = data.raidDayType;
            i32ScenarioID = data.i32ScenarioID;
            i32MapID = data.i32MapID;
            isOpen = data.isOpen;
            OnClick = data.OnClick;
        }
    }
    #endregion
    #region Private serializeField

    [SerializeField]
    private UITexture m_texBoss = null;
    [SerializeField]
    private UILabel m_lbBossName = null;
    [SerializeField]
    private UILabel m_lbElement = null;
    [SerializeField]
    private UISprite m_spElement = null;
    [SerializeField]
    private UISprite m_spOpenBG = null;
    [SerializeField]
    private UISprite m_spCloseBG = null;
    [SerializeField]
    private UISprite m_spSelect = null;
    [SerializeField]
    private UIButton m_btSelectBoss = null;

    #endregion
    #region Private Variables
    private clRaidWeekBossData m_clBossData = new clRaidWeekBossData();
    #endregion

    private void Awake()
    {
        // Starts the cell closed with no callback, so clicks do nothing until SetGridData runs.
        m_clBossData.Init();

        if (m_btSelectBoss != null)
        {
            // Clearing first leaves exactly one click handler on the button.
            m_btSelectBoss.onClick.Clear();
            m_btSelectBoss.onClick.Add(new EventDelegate(_onClickSelect));
        }
    }

    private void _onClickSelect()
    {
        // A closed boss ignores clicks: no sound plays and the handler is not called.
        if (m_clBossData.isOpen == false)
            return;

        if (_onClick != null)
        {
            // The sound is only requested when a handler exists, right before that handler runs.
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

            // The handler receives this cell's own data instance, not the object originally passed
            // to SetGridData.
            _onClick(m_clBossData);
        }
    }

    public void SetGridData( object[] obj )
    {
        // Only index 1 is read. A null or differently typed entry returns early and leaves the
        // cell showing its previous data.
        clRaidWeekBossData weekBossdata = obj[1] as clRaidWeekBossData;

        if (weekBossdata == null)
            return;

        m_clBossData.SetData(weekBossdata);
        OnClick = m_clBossData.OnClick;
        _SetData();
    }

    private void _SetData()
    {
        // The boss row is looked up by map id with the two short keys fixed at 1; with no row
        // found, the name and image keep their old values.
        NrTableRaid_Boss_Info NrTBossInfo = foundation.NrTSingleton<TableRaid_Boss_Info>.Instance.Get(m_clBossData.i32MapID, (short)1, (short)1);

        if (NrTBossInfo != null)
        {
            m_lbBossName.text = foundation.NrTSingleton<TableText>.Instance.GetText("raidboss", NrTBossInfo.strText_RaidBossName);

            // The path is the table's bundle path plus the platform suffix plus ".assetbundle".
            // The texture is assigned only when loading returns one, so on failure the old image
            // stays.
            string szFullFilePath = StringBuilder.StringFormat("{0}{1}.assetbundle", NrTBossInfo.strBossImageBundlePath, TsPlatform.GetPlatformPostfix());
            Texture2D texture = ScreenUtility.GetTextureAtFile(szFullFilePath, m_texBoss, null);

            if (texture != null)
            {
                m_texBoss.mainTexture = texture;
            }
        }

        // The element comes from the battle row for this scenario and map, with the last two keys
        // fixed at 1. If no row is found, the icon and text keep their old values.
        NrTableBattleInfo battleinfo = foundation.NrTSingleton<TableBattleInfo>.Instance.Get(m_clBossData.i32ScenarioID, m_clBossData.i32MapID, 1, 1);

        if (battleinfo != null)
        {
            m_spElement.spriteName = ItemManager.GetElementIconName(battleinfo.eStageElementType);
            m_lbElement.text = ItemManager.GetElementText(battleinfo.eStageElementType);
        }

        // Exactly one of the open and closed backgrounds is active, matching isOpen.
        m_spOpenBG.gameObject.SetActive(m_clBossData.isOpen);
        m_spCloseBG.gameObject.SetActive(!m_clBossData.isOpen);
    }

    public UIRaid_DaySelect.eRaidDay GetDayType()
    {
        return m_clBossData.raidDayType;
    }

    public void SetSelect( bool isSelect )
    {
        m_spSelect.gameObject.SetActive( isSelect );
    }
}
