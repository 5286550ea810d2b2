/*
 * Shows one world raid boss cell in a grid, keyed by map id. SetGridData reads a
 * clRaidWorldBossData from slot 1 of an object array and copies it into the cell's own data. It
 * adopts that data's callback as the click handler, then fills the name and image from the raid
 * boss table. The coming-soon object is shown while the boss is not open. Clicks reach the
 * handler, with a touch sound, only when the boss is open.
 */
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using UnityEngine;

public class UIRaidWorldSelect : MonoBehaviour
{
    #region Delegate
    public delegate void DelegateClick(clRaidWorldBossData worldBossData);
    #endregion
    #region Delegate Cache
    /// <summary>
    /// Written through OnClick and overwritten by SetGridData with the data's callback, so a null
    /// callback disables clicks.
    /// </summary>
    DelegateClick _onClick;
    #endregion
    #region public properties
    /// <summary>
    /// UI Click 이벤트
    /// </summary>
    public DelegateClick OnClick { set { _onClick = value; } }

    /// <summary>
    /// SetData copies each field, including the callback, into the cell's own instance.
    /// </summary>
    public class clRaidWorldBossData
    {
        public int i32ScenarioID = 0;
        public int i32MapID = 0;
        public bool isOpen = false; // 오픈되는 보스입니다.

        public DelegateClick OnClick = null;


        public void Init()
        {
            i32ScenarioID = 0;
            i32MapID = 0;
            isOpen = false;
            OnClick = null;
        }

        public void SetData(clRaidWorldBossData data)
        {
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
    private UIButton m_btSelectBoss = null;
    [SerializeField]
    private UISprite m_spSelect = null;
    [SerializeField]
    private GameObject m_goCommingSoon = null;

    #endregion
    #region Private Variables
    private clRaidWorldBossData m_clBossData = new clRaidWorldBossData();
    #endregion
    private void Awake()
    {
        // Starts closed with no callback, so clicks do nothing before SetGridData.
        m_clBossData.Init();

        if (m_btSelectBoss != null)
        {
            // Clearing first leaves exactly one click handler.
            m_btSelectBoss.onClick.Clear();
            m_btSelectBoss.onClick.Add(new EventDelegate(_onClickSelect));
        }
    }

    private void _onClickSelect()
    {
        // A boss that is not open ignores clicks entirely, with no sound and no callback.
        if (m_clBossData.isOpen == false)
            return;

        if (_onClick != null)
        {
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

            _onClick(m_clBossData);
        }
    }

    public void SetGridData(object[] obj)
    {
        // Only index 1 is read; a null or differently typed entry leaves the cell unchanged.
        clRaidWorldBossData worldBossdata = obj[1] as clRaidWorldBossData;

        if (worldBossdata == null)
            return;

        m_clBossData.SetData(worldBossdata);
        OnClick = m_clBossData.OnClick;
        _SetData();
    }

    private void _SetData()
    {
        // Looked up by map id with both short keys fixed at 1; if nothing is found, the name and
        // image stay as they were.
        NrTableRaid_Boss_Info NrTBossInfo = foundation.NrTSingleton<TableRaid_Boss_Info>.Instance.Get(m_clBossData.i32MapID, (short)1, (short)1);

        if (NrTBossInfo != null)
        {
            m_lbBossName.text = foundation.NrTSingleton<TableText>.Instance.GetText("raidboss", NrTBossInfo.strText_RaidBossName);

            // The path is the table's bundle path, then the platform suffix, then ".assetbundle";
            // the texture is assigned only when one is returned.
            string szFullFilePath = StringBuilder.StringFormat("{0}{1}.assetbundle", NrTBossInfo.strBossImageBundlePath, TsPlatform.GetPlatformPostfix());
            Texture2D texture = ScreenUtility.GetTextureAtFile(szFullFilePath, m_texBoss, null);

            if (texture != null)
            {
                m_texBoss.mainTexture = texture;
            }
        }

        // The coming-soon object is active exactly when the boss is not open.
        m_goCommingSoon.SetActive(!m_clBossData.isOpen);
    }

    /// <summary>
    /// Lets the owner identify a cell by its map id, for example to choose which cell to mark with
    /// SetSelect.
    /// </summary>
    public int GetMapID()
    {
        return m_clBossData.i32MapID;
    }

    public void SetSelect(bool isSelect)
    {
        m_spSelect.gameObject.SetActive(isSelect);
    }
}
