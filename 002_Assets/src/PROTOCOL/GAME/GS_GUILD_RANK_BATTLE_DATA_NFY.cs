/*
 * Pooled guild rank battle data notification with a single rank type, which OnAcquire sets back to
 * 0.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_RANK_BATTLE_DATA_NFY : Core.Memory.IPoolable
    {
        public int RankType;

        public GS_GUILD_RANK_BATTLE_DATA_NFY()
        {
        }

        public void OnAcquire()
        {
            this.RankType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
