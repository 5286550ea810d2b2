/*
 * Upgrade dialog for the camp's next grade. Open looks up the table row for current grade + 1 and
 * fills in its experience values, the leader level and item count it needs, and green or red text
 * and check marks for each condition. BtnClick_Upgrade re-checks both conditions at click time,
 * sends the upgrade request, closes, and asks the main camp form to lock its upgrade button for a
 * short time. Closing always re-enables the main form's slot effect buttons.
 */
using Teldetec.COMMON;
using UnityEngine;

public class UILobby_Camp_Upgrade : UIForm
{
    private Transform		m_tfWindow;
    private Transform		m_tfExp;
    private Transform		m_tfCondition;

    private UIButton			m_btNonClick;
    private UIButton			m_btClose;
    private UILabel			    m_lbCampLevel;
    private UILabel			    m_lbExp_01;
    private UILabel			    m_lbExp_02;

    private Transform   		m_tfCheck01;
    private Transform   		m_tfCheck02;
    private UISprite			m_spCheck01;
    private UISprite			m_spUnCheck01;
    private UISprite			m_spCheck02;
    private UISprite			m_spUnCheck02;

    private UILabel			    m_lbNeedLeaderLevel;
    private UILabel			    m_lbNeedItem;
    private UISprite			m_spNeedItem;
    private UILabel			    m_lbNeedItemNum;

    private UIButton			m_btUpgrade;

    /// <summary>
    /// Row for m_byNextGrade cached by Open; null when no next grade exists, and then the labels
    /// are left unfilled and the upgrade click does nothing.
    /// </summary>
    private NrTableCamp_Data_Table   m_Camp_Data_Table;
    private byte                m_byNextGrade;
    private string              m_strText            = string.Empty;

    public override void BindUIControls()
    {
        BindControl(ref m_tfWindow,			        "Window");

        BindControl(m_tfWindow,  ref	m_tfExp,					        "Exp"   );
        BindControl(m_tfWindow,  ref	m_tfCondition,				        "Conditions"   );
        

        BindControl(ref	m_btNonClick,				        "NonClickArea"   );
        BindControl(m_tfWindow,  ref	m_btClose,					        "Btn_Close"   );
        
        BindControl(m_tfExp,		ref	m_lbCampLevel,				        "Camp_Current_Lv" );
        BindControl(m_tfExp,		ref	m_lbExp_01,			                "EXP_01"   );
        BindControl(m_tfExp,		ref	m_lbExp_02,			                "EXP_02"   );
        

        BindControl(m_tfCondition,	ref	m_tfCheck01,				        "check01"   );
        BindControl(m_tfCheck01,		ref	m_spCheck01,				        "checked"   );
        BindControl(m_tfCheck01,		ref	m_spUnCheck01,				        "unchecked"   );

        BindControl(m_tfCondition,	ref	m_tfCheck02,				        "check02"   );
        BindControl(m_tfCheck02,		ref	m_spCheck02,				        "checked"   );
        BindControl(m_tfCheck02,		ref	m_spUnCheck02,				        "unchecked"   );

        BindControl(m_tfCondition,	ref	m_lbNeedLeaderLevel,		        "Condition_01"   );
        BindControl(m_tfCondition,		ref	m_lbNeedItem,				        "Label_Need_Money"   );
        BindControl(m_tfCondition,		ref	m_spNeedItem,				        "Sprite_Need_Money"   );
        BindControl(m_tfCondition,		ref	m_lbNeedItemNum,			        "Condition_02"   );

        BindControl(m_tfWindow,  ref	m_btUpgrade,				        "Button_Upgrade"   );
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btNonClick,		new EventDelegate.Callback(BtnClick_Close));
        BindEvent( m_btClose,		new EventDelegate.Callback(BtnClick_Close));


        BindEvent(m_btUpgrade,		new EventDelegate.Callback(BtnClick_Upgrade));
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();

        // Targets one grade above the current one, so a camp at grade 4 shows and requests grade
        // 5.
        m_byNextGrade               = User.Instance.GetCampGrade();
        m_byNextGrade++;

        m_Camp_Data_Table           = foundation.NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable(m_byNextGrade);
        if (null != m_Camp_Data_Table)
        {
            m_strText               = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("900");
            m_strText               = m_strText.Replace("@LEVEL@", m_byNextGrade.ToString());
            m_lbCampLevel.text      = m_strText;

            m_lbExp_01.text         = MelreLix.StringUtility.ConvertStringToMoney(m_Camp_Data_Table.i64Time_Interval_Exp);
            m_lbExp_02.text         = MelreLix.StringUtility.ConvertStringToMoney(m_Camp_Data_Table.i64Max_Exp);

            // The held count of the upgrade item is read once here and reused for the second
            // condition below.
            long                TempGoodsVaule  = User.Instance.GetItemNumByUnique(m_Camp_Data_Table.i32UpgradeItemUnique);
            // Each condition shows one of its two sprites and picks a color prefix for its label:
            // green when met, red when not.
            if (User.Instance.GetLeaderLevel() >= m_Camp_Data_Table.i16UpgradeLeaderLevel)
            {
                m_spCheck01.gameObject.SetActive(true);
                m_spUnCheck01.gameObject.SetActive(false);

                m_strText           = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.GREEN);
            }
            else
            {
                m_spCheck01.gameObject.SetActive(false);
                m_spUnCheck01.gameObject.SetActive(true);
                                    
                m_strText           = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.RED);
            }

            // Shows color, current value and requirement: for a leader level of 15 against 20 it
            // is the red prefix and "15/20".
            m_lbNeedLeaderLevel.text = MelreLix.StringBuilder.StringFormat("{0}{1}/{2}", m_strText, User.Instance.GetLeaderLevel(), m_Camp_Data_Table.i16UpgradeLeaderLevel);

            // Only item uniques 999999 and 988888 get a name text; any other unique leaves the
            // label empty.
            switch (m_Camp_Data_Table.i32UpgradeItemUnique)
            {
                case 999999:
                    m_strText       = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("908");
                    break;

                case 988888:
                    m_strText       = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2593");
                    break;

                default:
                    m_strText       = string.Empty;
                    break;
            }
            m_lbNeedItem.text = m_strText;

            ITEM_INFO TempItem      = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Camp_Data_Table.i32UpgradeItemUnique);
            if( null != TempItem )
            {
                m_spNeedItem.spriteName   = TempItem.strIconFile;
            }
            else
            {
                // With no item info, the name label is cleared and the sprite keeps its previous
                // name.
                m_lbNeedItem.text   = string.Empty;
            }



            if (TempGoodsVaule >= m_Camp_Data_Table.i64UpgradeItemNum)
            {
                m_spCheck02.gameObject.SetActive(true);
                m_spUnCheck02.gameObject.SetActive(false);

                m_strText           = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.GREEN);
            }
            else
            {
                m_spCheck02.gameObject.SetActive(false);
                m_spUnCheck02.gameObject.SetActive(true);

                m_strText           = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.RED);
            }
            // Both counts are formatted as money, so the held and needed amounts match the
            // experience labels.
            m_lbNeedItemNum.text    = MelreLix.StringBuilder.StringFormat("{0}{1}/{2}", m_strText, MelreLix.StringUtility.ConvertStringToMoney(TempGoodsVaule), MelreLix.StringUtility.ConvertStringToMoney(m_Camp_Data_Table.i64UpgradeItemNum));
        }
    }

    public void BtnClick_Close()
    {
        Close();

        UILobby_Camp_Main       TempUI          = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        if ( null != TempUI )
        {
            TempUI.SetEffectButton(true);
        }
    }

    public void BtnClick_Upgrade()
    {
        // Guards clicks when Open found no next-grade row.
        if (null == m_Camp_Data_Table)
        {
            return;
        }

        // Conditions are checked again because the user's level or items may have changed since
        // Open.
        if (User.Instance.GetLeaderLevel() < m_Camp_Data_Table.i16UpgradeLeaderLevel)
        {
            UIFormManager.Instance.OpenMsgBox(string.Empty, foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1460"));
            return;
        }

        if (User.Instance.GetItemNumByUnique(m_Camp_Data_Table.i32UpgradeItemUnique) < m_Camp_Data_Table.i64UpgradeItemNum)
        {
            // A shortfall in item 999999 opens the gold store tab and one in 988888 the hearts
            // tab; any other unique just returns with no message.
            switch (m_Camp_Data_Table.i32UpgradeItemUnique)
            {
                case 999999:
                    User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
                    break;

                case 988888:
                    User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEARTS);
                    break;
            }
            return;
        }

        User.Instance.Send_GS_CAMP_UPGRADE_REQ(m_byNextGrade);
        // Closing first re-enables the main form's slot effect buttons; SetUpgradeCheckTime then
        // disables its upgrade button until UpdateForm re-checks two seconds later.
        BtnClick_Close();

        UILobby_Camp_Main       TempUI          = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        if(null != TempUI )
        {
            TempUI.SetUpgradeCheckTime();
        }
    }

    public override void CallbackClose()
    {
        BtnClick_Close();
    }
}
