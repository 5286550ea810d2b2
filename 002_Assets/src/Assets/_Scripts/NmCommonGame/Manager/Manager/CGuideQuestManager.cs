/*
 * Keeps two guide-quest progress records, one for the guild quest and one for the standard guide
 * quest, and picks between them by quest type through GetQuestInfo. Server data enters through
 * UpdateGuideQuest, which merges it into the chosen record and refreshes the shortcut list when
 * that form is visible. Completion runs in order: Process_CompleteGuideQuest sets a shared finish
 * flag, Process_RewardGuideQuest shows one completion message box and clears the flag, and the
 * box's button opens the shortcut list. Send_CompleteGuideQuest sends the reward request and
 * closes the packet gate.
 */
using Teldetec.COMMON;
using PROTOCOL.GAME.ID;
using System;
using UnityEngine;
using Core.Memory;
using foundation;
using PROTOCOL;
using PROTOCOL.GAME;

public class CGuideQuestManager
{
    /// <summary>
    /// Standard guide-quest record; every quest type other than QUEST_GUIDE_GUILD resolves here.
    /// </summary>
    private GUIDE_QUEST_INFO _GuideQuestData;
    private GUIDE_QUEST_INFO _GuildQuestData;
    /// <summary>
    /// Set by Process_CompleteGuideQuest and cleared once Process_RewardGuideQuest has opened its
    /// box, so each completion report yields at most one popup.
    /// </summary>
    private bool _IsShow_Finish;
    /// <summary>
    /// Indexed by eGUIDE_QUEST_STATE cast to int; the constructor fills the WAIT, ING and COMPLETE
    /// slots.
    /// </summary>
    private Color[] m_StateColor = new Color[3];

    public CGuideQuestManager()
    {
        // Both records are created only here, so objects returned by GuideQuest and GuildQuest
        // stay current after later updates and Init calls.
        _GuideQuestData = new GUIDE_QUEST_INFO();
        _GuildQuestData = new GUIDE_QUEST_INFO();

        m_StateColor[(int)eGUIDE_QUEST_STATE.WAIT] = new Color(46.0f / 255.0f, 47.0f / 255.0f, 48.0f / 255.0f);
        m_StateColor[(int)eGUIDE_QUEST_STATE.ING] = new Color(1.8898305f, 164.0f / 255.0f, 6.0f / 255.0f);
        m_StateColor[(int)eGUIDE_QUEST_STATE.COMPLETE] = new Color(7.0f / 255.0f, 71.0f / 255.0f, 116.0f / 255.0f);
    }

    public GUIDE_QUEST_INFO GuideQuest
    {
        get { return _GuideQuestData; }
    }

    public GUIDE_QUEST_INFO GuildQuest
    {
        get { return _GuildQuestData; }
    }

    public void InitGuideQuest()
    {
        // Resets both records in place rather than replacing them.
        _GuideQuestData.Init();
        _GuildQuestData.Init();
    }

    public void UpdateGuideQuest(GUIDE_QUEST_INFO info, eQUEST_TYPE type)
    {
        GUIDE_QUEST_INFO quest = GetQuestInfo(type);
        if(quest == null) return;

        quest.Update(info);
        // Refreshes only for a positive quest number, and only when the shortcut form is found and
        // visible.
        if (quest.QuestNumber > 0)
        {
            UIGuideQuestShortcut ui = UIFormManager.Instance.FindUIForm<UIGuideQuestShortcut>("QuestGuideShortcut_List2");
            if (ui != null && ui.Visible == true)
                ui.RefreshList();
        }
    }

    public bool Process_RewardGuideQuest(eQUEST_TYPE type)
    {
        GUIDE_QUEST_INFO quest = GetQuestInfo(type);
        if(quest == null) return false;

        // Needs both a complete record and a pending finish flag; otherwise returns false and
        // shows nothing.
        if (quest.IsComplete && _IsShow_Finish)
        {
            NrTableGuide_Quest data = null;
            UIGuideQuestShortcut.eGuideQuestType temp = UIGuideQuestShortcut.eGuideQuestType.Normal;

            if(type == eQUEST_TYPE.QUEST_GUIDE_GUILD)
            {
                data = NrTSingleton<TableGuide_Guild_Quest>.Instance.Get(GuildQuest.QuestNumber);
                temp = UIGuideQuestShortcut.eGuideQuestType.Guild;
            }
            else        data = NrTSingleton<TableGuide_Quest>.Instance.Get(GuideQuest.QuestNumber);

            // A missing table row returns false before the flag is cleared, so a later call can
            // try again.
            if (data == null)
            {
                return false;
            }

            UIGuideQuestShortcut GQ = UIFormManager.Instance.GetUIForm<UIGuideQuestShortcut>("QuestGuideShortcut_List2", "UI Root (2D)", TsLoadRequest.LoadType.None);
            // Tells the shortcut form which tab, Guild or Normal, to show when the box's button
            // opens it.
            if(GQ != null)   GQ.ShowGuideQuestType = temp;

            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1026");          // 의뢰 완료
            string msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1025");            // @text_key_group@ - @text_key_desc@ 완료하셨습니다.

            // The text's two placeholders are replaced with the quest's group name and
            // description, both looked up by the row's text type.
            msg = msg.Replace("@text_key_group@", NrTSingleton<TableText>.Instance.GetText(data.QuestNameTextType, data.QuestGroupTextKey));
            msg = msg.Replace("@text_key_desc@", NrTSingleton<TableText>.Instance.GetText(data.QuestNameTextType, data.QuestDescTextKey));
            UIFormManager.Instance.OpenMsgBox(title, msg, _BtnClick_Finish, null, NrTSingleton<TableText>.Instance.GetTextByInterface("85"), string.Empty);

            _IsShow_Finish = false;
            return true;
        }

        return false;
    }

    public void Process_CompleteGuideQuest(eQUEST_TYPE type)
    {
        // Copies the current IsComplete, so calling this for an incomplete record also cancels a
        // pending popup.
        if(type == eQUEST_TYPE.QUEST_GUIDE_GUILD)    _IsShow_Finish = _GuildQuestData.IsComplete;
        else                                        _IsShow_Finish = _GuideQuestData.IsComplete;
    }

    public bool IsCompleteGuideQuest()
    {
        return _IsShow_Finish;
    }

    public bool Send_CompleteGuideQuest(eQUEST_TYPE type)
    {
        GUIDE_QUEST_INFO quest = GetQuestInfo(type);
        if(quest == null) return false;

        // Returns false for an incomplete quest or a closed packet gate; nothing is sent in either
        // case.
        if (!quest.IsComplete) return false;
        if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_GUIDE_QUEST_REWARD_REQ, true)) return false;

        PROTOCOL.GAME.GS_GUIDE_QUEST_REWARD_REQ kPacket = ObjectPools.Acquire<PROTOCOL.GAME.GS_GUIDE_QUEST_REWARD_REQ>();
        kPacket.QuestNumber = quest.QuestNumber;
        kPacket.QuestType = (short)type;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GUIDE_QUEST_REWARD_REQ, kPacket);
        // The pooled packet is released right after sending and must not be touched after this
        // line.
        ObjectPools.Release(kPacket);

        // Closes the gate so repeated calls return false until it is enabled again.
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_GUIDE_QUEST_REWARD_REQ, false);
        return true;
    }

    public void Process_MoveInWorkPlace()
    {
        Debug.LogError("CGuideQuestManager::Process_MoveInWorkPlace");
    }

    public Color GetColorByState(eGUIDE_QUEST_STATE eGuideQuestState)
    {
        // Casts without a bounds check; a state outside 0 to 2 throws IndexOutOfRangeException.
        return m_StateColor[(int)eGuideQuestState];
    }

    void _BtnClick_Finish(GameObject obj)
    {
        // Closes an open achievement list before the shortcut list is opened over it.
        UIAchievementList achievement = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
        if (achievement != null && achievement.gameObject.activeSelf)
            achievement.CallbackClose();

        UIFormManager.Instance.OpenUIForm<UIGuideQuestShortcut>("QuestGuideShortcut_List2", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    public GUIDE_QUEST_INFO GetQuestInfo(eQUEST_TYPE type)
    {
        GUIDE_QUEST_INFO temp = null;

        // Any value other than QUEST_GUIDE_GUILD, unknown ones included, gets the guide record, so
        // the result is never null.
        if (type == eQUEST_TYPE.QUEST_GUIDE_GUILD) temp = _GuildQuestData;
        else temp = _GuideQuestData;

        return temp;
    }

    public GUIDE_QUEST_INFO GetQuestInfo_MenuType(UIGuideQuestShortcut.eGuideQuestType menutype)
    {
        eQUEST_TYPE type = new eQUEST_TYPE();
        // Guild tab maps to QUEST_GUIDE_GUILD; every other tab maps to QUEST_GUIDE.
        if (menutype == UIGuideQuestShortcut.eGuideQuestType.Guild) type = eQUEST_TYPE.QUEST_GUIDE_GUILD;
        else type = eQUEST_TYPE.QUEST_GUIDE;

        return GetQuestInfo(type);
    }
}
