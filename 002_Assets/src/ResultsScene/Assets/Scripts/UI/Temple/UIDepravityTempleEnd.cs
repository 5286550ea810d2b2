/*
 * Shows the end-of-battle result popup for a temple battle. SetEndInfo picks one of two sets of
 * interface texts based on isAuto, then fills up to eight reward slots from the reward table row
 * for the battle index. The Close and Continue buttons just close the form. The End button first
 * sends a reward request when the temple manager reports the reward state, then closes.
 */
using UnityEngine;
using System;
using foundation;

public class UIDepravityTempleEnd : UIForm
{
    UIButton					m_btnClose;
    UIButton					m_btnBattleContinue;
    UIButton					m_btnBattleEnd;
    UIGrid m_grRewardItem;
    UIScrollViewEx m_svRewardItem;

    /// <summary>
    /// Eight reward slots are created once in BindUIControls under the reward grid. Entries of the
    /// reward table row map onto this array by position.
    /// </summary>
    private UIInventory_Item[] m_uiRewardItem = new UIInventory_Item[8];

    UILabel m_lbTitle;
    UILabel m_lbTitle_Sub;
    UILabel m_lbInfo;
    public override void BindUIControls()
    {
        BindControl(ref m_btnClose, "Btn_Close");
        BindControl(ref m_btnBattleContinue, "Btn_Continue");
        BindControl(ref m_btnBattleEnd, "Btn_End");

        BindControl(ref m_lbTitle, "Label_Depravity_Temple_Title");
        BindControl(ref m_lbTitle_Sub, "Label_Quest_Name");
        BindControl(ref m_lbInfo, "Label_Info");

        BindControl(ref m_svRewardItem, "Panel_Success_Item");
        BindControl(ref m_grRewardItem, "RewardItemList");
        for (int i = 0; i < m_uiRewardItem.Length; i++)
        {
            m_uiRewardItem[i] = UIInventory_Item.AddInventoryItem(m_grRewardItem.transform);
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btnClose, BtnClick_Close);
        BindEvent(m_btnBattleContinue, BtnClick_Close);
        BindEvent(m_btnBattleEnd, BtnClick_End);
    }

    public override void CallbackClose()
    {
        Close();
    }

    public void SetEndInfo(short battleIndex, bool isAuto)
    {
        // Auto and manual endings differ only in these three texts. The reward list below is
        // filled the same way for both.
        if (isAuto)
        {
            m_lbTitle.text = TableText.Instance.GetTextByInterface("1268");
            m_lbTitle_Sub.text = TableText.Instance.GetTextByInterface("2645");
            m_lbInfo.text = TableText.Instance.GetTextByInterface("2646");
        }
        else
        {
            m_lbTitle.text = TableText.Instance.GetTextByInterface("2487");
            m_lbTitle_Sub.text = TableText.Instance.GetTextByInterface("2488");
            m_lbInfo.text = TableText.Instance.GetTextByInterface("2480");
        }
        SetRewardItemData(battleIndex);
    }

    public void SetRewardItemData(short battleIndex)
    {
        NrTableDepravity_Temple_Reward tableData = TableDepravity_Temple_Reward.Instance.GetByBattleIndex(battleIndex);
        // When the battle index has no reward row, every slot keeps whatever state a previous call
        // left it in.
        if (null == tableData)
            return;

        // One pooled ITEM serves every slot. Init clears it on each pass before the row entry's
        // unique and count are written, and it is released once after the loop.
        Teldetec.COMMON.ITEM item = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();

        for (int i = 0; i < tableData.itemInfoArr.Length; i++)
        {
            if (m_uiRewardItem[i] == null)
                continue;
            
            item.Init();
            item.i32ItemUnique = tableData.itemInfoArr[i].i32ItemUnique;
            item.i64ItemNum = tableData.itemInfoArr[i].i32ItemNum;

            // A unique of 0 or less marks an empty reward entry, so its slot is hidden. Slots past
            // the row's length are not touched.
            if (item.i32ItemUnique <= 0)
            {
                m_uiRewardItem[i].gameObject.SetActive(false);
            }
            else
            {
                m_uiRewardItem[i].gameObject.SetActive(true);

                m_uiRewardItem[i].SetData(item, false, false, Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
                m_uiRewardItem[i].HideNewImage();
                m_uiRewardItem[i].Click = UIFormManager.Instance.ShowItemInfoDetail;
            }
        }

        Core.Memory.ObjectPools.Release(item);

        // The grid is repositioned only after every slot has its final active state, so the layout
        // follows the slots just shown or hidden. The scroll view is reset afterwards.
        m_grRewardItem.repositionNow = true;
        m_grRewardItem.Reposition();

        m_svRewardItem.ResetPosition();
    }

    public void BtnClick_End()
    {
        // The reward request is sent only in the reward-receiving state, but the form closes
        // either way.
        if (User.Instance.m_NewDepravityTempleManager.IsRecvRewardState())
        {
            var reqPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_REQ>();
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_REQ, reqPacket);
            Core.Memory.ObjectPools.Release(reqPacket);
        }
        Close();
    }

    public void BtnClick_Close()
    {
        Close();
    }
}
