/*
 * Pooled notification that reloads guild contribution data: one guild base record and 30 member
 * contribution records. The constructor creates all 30 member objects, and OnAcquire resets the
 * base record and every member in place, so unused slots hold reset values rather than stale ones.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;
using STAGE.STAGEMANAGER;
using OPTION.OPTIONMANAGER;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_GUILD_CONTRIBUTE_RELOAD_NFY : Core.Memory.IPoolable
    {
        public Teldetec.COMMON.GUILD_BASE_CONTRIBUTE_INFO GuildBaseInfo = new Teldetec.COMMON.GUILD_BASE_CONTRIBUTE_INFO();
        public Teldetec.COMMON.GUILD_MEMBER_CONTRIBUTE_INFO[] MemberContributeInfo = new Teldetec.COMMON.GUILD_MEMBER_CONTRIBUTE_INFO[30];

        public GS_GUILD_CONTRIBUTE_RELOAD_NFY()
        {
            // The loop bounds here and in OnAcquire and the array length are all 30, and they must
            // change together.
            for (int i = 0; i < 30; i++)
            {
                MemberContributeInfo[i] = new Teldetec.COMMON.GUILD_MEMBER_CONTRIBUTE_INFO();
            }
        }

        public void OnAcquire()
        {
            GuildBaseInfo.OnAcquire();
            for (int i = 0; i < 30; i++)
            {
                MemberContributeInfo[i].OnAcquire();
            }
        }

        public void OnRelease()
        {
        }
    }
}
