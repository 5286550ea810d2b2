/*
 * Holds a single BattleRoomUniq, which OnAcquire sets back to 0.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ : IPoolable
    {
        public Int64 BattleRoomUniq;

        public BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ()
        {
        }

        public void OnAcquire()
        {
            BattleRoomUniq = 0;
        }

        public void OnRelease()
        {
        }
    }
}
