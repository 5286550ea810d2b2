using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

// The part of the player that holds his lists kept by the managers: friends, mail, achievements, guide quests,
// packages, the depravity temple, the battle item skills, the secret store and the day raids.
public partial class User
{
    public CFriendManager FriendManager = new CFriendManager();
    public CMailManager MailManager = new CMailManager();
    public CAchievementManager AchievementManager = new CAchievementManager();
    public CGuideQuestManager GuideQuestManager = new CGuideQuestManager();
    public CPackageData PackageData = new CPackageData();
    public NewDepravityTempleManager m_NewDepravityTempleManager = new NewDepravityTempleManager();
    public CUserSkillManager m_UserSkillManager = new CUserSkillManager();
    public CSecretStoreManager m_SecretStorManager = new CSecretStoreManager();
    public CUserDayRaidManager m_UserDayRaidManager = new CUserDayRaidManager();

    /// <summary>A chat line the game adds itself (guild notices, system and item messages) goes to the chat lists.</summary>
    public void AddChattingData(Define.eChat_Type eChatType, string strUserName, string strChat, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType = UIChattingBox.eSYSTEM_CHAT_TYPE.NONE)
    {
        NrTSingleton<NrChattingManager>.Instance.CHAT(eChatType, strUserName, strChat, eSystemChatType);
    }
}
