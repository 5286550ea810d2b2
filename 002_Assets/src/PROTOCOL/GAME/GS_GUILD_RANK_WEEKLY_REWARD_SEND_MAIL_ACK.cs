/*
 * Pooled reply to a weekly guild rank reward mail request, with the result, rank type, guild ID,
 * previous grade and ranks, and guild class. Every field, including Result, resets to 0 rather
 * than -1.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK : SUB_PACKET, Core.Memory.IPoolable
    {
        public int Result;
        public int RankType;
        public long GuildID;
        public int PreviousGrade;
        public int PreviousRank;
        public int LastPreviousRank;
        public byte Guildclass;

        public GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK()
        {
        }

        public void OnAcquire()
        {
            this.Result = 0;
            this.RankType = 0;
            this.GuildID = 0;
            this.PreviousGrade = 0;
            this.PreviousRank = 0;
            this.LastPreviousRank = 0;
            this.Guildclass = 0;
        }

        public void OnRelease()
        {
        }
    }
}
