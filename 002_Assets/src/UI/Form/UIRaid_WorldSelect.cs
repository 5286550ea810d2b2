/*
 * Shows the world raid difficulty choice, with normal and hard buttons and their background
 * images. Open hides the achievement content form, pushes a title whose back button runs _onClose,
 * and loads both images from asset bundles. Each button calls OpenEnterBattleRaid, which checks
 * availability in _isOpenRaid against data held by UILobbyChallenge, opens and fills the raid
 * entry form, then hides this form. _onClose undoes Open by stepping the title back and bringing
 * back the achievement form with its left menu.
 */
using UnityEngine;
using Teldetec;
using foundation;

public class UIRaid_WorldSelect : UIForm
{
    UIButton            m_btnHard = new UIButton();
    UIButton            m_btnNormal = new UIButton();
    UITexture           m_texHard = new UITexture();
    UITexture           m_texNormal = new UITexture();
    int[]               m_MapID = new int[2];

    #region implemented abstract members of UIForm

    public override void BindUIControls()
    {
        BindControl<UIButton>(ref m_btnHard, "Hard_Select");
        BindControl<UIButton>(ref m_btnNormal, "Normal_Select");
        BindControl<UITexture>(ref m_texHard, "UITexture_Hard");
        BindControl<UITexture>(ref m_texNormal, "UITexture_Normal");
    }

    public override void BindUIEvents()
    {
        // Each button passes its own difficulty to OpenEnterBattleRaid.
        BindEvent(m_btnHard, new EventDelegate.Callback(BtnClick_Hard));
        BindEvent(m_btnNormal, new EventDelegate.Callback(BtnClick_Normal));
    }

    /// <summary>
    /// 초기화를 할때
    /// </summary>
    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Override this function to open the form.
    /// </summary>
    public override void Open()
    {
        base.Open();
        
        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

        // Adds a title with interface text 114 only when the manager reports no title data under
        // this object's name.
        if (UIFormManager.Instance.IsTitleGameObjectData(gameObject.name) == false)
        {
            UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("114"),
                                                new UIPanelTitle.ClickDelegateBack(this._onClose),
                                                gameObject.name,
                                                string.Empty,
                                                UIPanelTitle.eNotifyTransformePosition.eLeft);
        }

        string tempUIname = "bundle/ui_image/bg/world_raid_normal";
        // The path is bundle/ui_image/bg/world_raid_normal, then the platform postfix, then
        // .assetbundle; the hard image below follows the same pattern.
        string filename = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", tempUIname, TsPlatform.GetPlatformPostfix());
        Texture2D texNormal = MelreLix.ScreenUtility.GetTextureAtFile(filename, m_texNormal);
        // Assigns only when both the widget and the loaded texture exist; otherwise the widget
        // keeps its current texture.
        if (null != m_texNormal && null != texNormal)
        {
            m_texNormal.mainTexture = texNormal;
        }

        tempUIname = "bundle/ui_image/bg/world_raid_hard";
        filename = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", tempUIname, TsPlatform.GetPlatformPostfix());
        Texture2D texHard = MelreLix.ScreenUtility.GetTextureAtFile(filename, m_texHard);
        if (null != m_texHard && null != texHard)
        {
            m_texHard.mainTexture = texHard;
        }
    } // Open()

    /// <summary>
    /// Override this function to refresh/show/hide the form.
    /// </summary>
    public override void Show()
    {
        base.Show();

        // Hides the achievement form each time this form is shown again, not only on Open.
        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
    } // Show()


    public override void CallbackClose()
    {
        // Close requests from the manager take the same path as the title back button.
        _onClose();
    } // CallbackClose()
    #endregion

    /// <summary>
    /// 오픈시 다시 왼쪽 메뉴 출력
    /// </summary>
    private void _onClose()
    {
        // Runs in this order: close this form, step the title back, reopen the achievement form,
        // then fetch it to turn its left menu on. If the fetch returns null, the menu is left as
        // it is.
        Close();

        // 타이틀 돌려주기
        UIFormManager.Instance.MoveBackTitle();

        UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        // 왼쪽 메뉴 보이게 수정
        UILobbyContent_Achievement opAchievementUI = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (null != opAchievementUI)
            opAchievementUI.SetLeftMenu(true);
    } // _onClose()

    // 하드 버튼 눌렀을 시
    private void BtnClick_Hard()
    {
        OpenEnterBattleRaid(Teldetec.COMMON.eWorldRaidType.eHard);
    } // BtnClick_Hard()
    private void BtnClick_Normal()
    {
        OpenEnterBattleRaid(Teldetec.COMMON.eWorldRaidType.eNormal);
    } // BtnClick_Normal()

    // 레이드를 할 수 있는지 확인한다.
    bool _isOpenRaid(Teldetec.COMMON.eWorldRaidType selectID)
    {
        // Hard counts as open when COMMON_Type.IsHardMode accepts the stored hard map id. Any
        // other type counts as normal and is open when the normal world raid dictionary has at
        // least one entry.
        if(selectID == Teldetec.COMMON.eWorldRaidType.eHard)
        {
            if (Teldetec.COMMON.COMMON_Type.IsHardMode(UILobbyChallenge.WorldRaidMapID_Hard) == true)
            {
                return true;
            }
        }
        else
        {
            if(UILobbyChallenge.dicWorldRaid_Normal.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    // WorldRaid 입장하기.
    void OpenEnterBattleRaid(Teldetec.COMMON.eWorldRaidType selectID)
    {
        UIEnterBattle_Raid EnterRaid = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        // Does nothing when the entry form is missing or already active and enabled, so a click
        // while it is shown is ignored.
        if (EnterRaid != null && false == EnterRaid.isActiveAndEnabled)
        {
            if (_isOpenRaid(selectID) == true)
            {
                // The entry form is opened and initialised before any map data is set on it.
                EnterRaid.Open();
                EnterRaid.Initialize();

                if (selectID == Teldetec.COMMON.eWorldRaidType.eHard)
                {
                    // Hard passes the single hard map id between the fixed arguments 0 and 1;
                    // normal instead fills the form from the world raid list.
                    EnterRaid.SetMapInfo(0, UILobbyChallenge.WorldRaidMapID_Hard, 1);
                }
                else
                {
                    EnterRaid.AddWorldRaidList();
                }

                // 이 UI는 숨기기
                UIFormManager.Instance.HideUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
            }
            else
            {
                // When the chosen difficulty is not open, shows notify text 380 with a duration
                // argument of 2.5, and this form stays visible.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("380"), 2.5f, 0);
            }
        }
    } // OpenEnterBattleRaid()
} // public class UIRaid_WorldSelect : UIForm
