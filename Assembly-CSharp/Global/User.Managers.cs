using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

// The part of the player that holds his lists kept by the managers: friends, mail, achievements, guide quests,
// packages, the depravity temple, the battle item skills, the secret store and the day raids.
public partial class User
{
    public CSecretStoreManager m_SecretStorManager = new CSecretStoreManager();
    public CUserDayRaidManager m_UserDayRaidManager = new CUserDayRaidManager();
}
