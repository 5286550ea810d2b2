/*
 * The constructor registers two update callbacks, and they share two flags and a ping state.
 * PingCheckStart arms both callbacks and sets the state to WAIT_RESPONSE. Each ping pass can then
 * send one BS_NET_CHECK_REQ and move the state to REQUEST. The net pass turns both flags off once
 * the socket is gone, and NetCheckSTOP disarms both.
 */
using foundation;
using Teldetec.COMMON;

namespace PROTOCOL
{
    // Watches the battle server connection as Net_GameCheck watches the game server: after the server's
    // first check the client keeps asking for the time (BS_NET_CHECK_REQ) to measure its ping, and while a
    // battle runs it notices a connection that was lost.
    public class Net_BattleCheck : NrTSingleton<Net_BattleCheck>
    {
        /// <summary>
        /// Ping state: starts as NONE; WAIT_RESPONSE or E_PING_HIGH lets a ping pass send a
        /// request, and sending sets REQUEST.
        /// </summary>
        public COMMON_Type.ePingResponseType Type;

        public bool IsNetCheckUpdate { get; set; }
        public bool IsPingChecUpdate { get; set; }

        protected long LastSendTicks { get; set; }

        Net_BattleCheck()
        {
            // Both callbacks stay registered for the singleton's lifetime; the flags below, not
            // registration, decide whether a pass does anything.
            NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(NetCheckUpdate, 0.0f);
            NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(PingCheckUpdate, 10.0f);
            Type = COMMON_Type.ePingResponseType.NONE;
        }

        /// <summary>
        /// Arms only the connection check; pings stay off until PingCheckStart.
        /// </summary>
        public void NetCheckStart()
        {
            IsNetCheckUpdate = true;
        }

        public void PingCheckStart()
        {
            LastSendTicks = COMMON_Type.GetNowTimeTicks();
            IsPingChecUpdate = true;
            IsNetCheckUpdate = true;
            Type = COMMON_Type.ePingResponseType.WAIT_RESPONSE;
        }

        // the battle is over: stop watching the connection
        public void NetCheckSTOP()
        {
            IsNetCheckUpdate = false;
            IsPingChecUpdate = false;
            Type = COMMON_Type.ePingResponseType.NONE;
        }

        public void PingCheckUpdate()
        {
            if (!IsPingChecUpdate)
                return;
            // While sending is blocked the flag stays set, so the next pass tries again.
            if (SendBattlePacket.GetInstance().IsBlockSendPacket())
                return;
            // A dropped socket turns pinging off but leaves Type as it was; NetCheckUpdate logs
            // the lost connection.
            if (!BaseNet_Battle.GetInstance().IsSocketConnected())
            {
                IsPingChecUpdate = false;
                return;
            }
            if (Type == COMMON_Type.ePingResponseType.WAIT_RESPONSE || Type == COMMON_Type.ePingResponseType.E_PING_HIGH)
            {
                // Setting REQUEST before sending stops later passes from sending again until Type
                // returns to WAIT_RESPONSE or E_PING_HIGH.
                Type = COMMON_Type.ePingResponseType.REQUEST;
                LastSendTicks = COMMON_Type.GetNowTimeTicks();
                BATTLE.BS_NET_CHECK_REQ req = Core.Memory.ObjectPools.Acquire<BATTLE.BS_NET_CHECK_REQ>();
                req.Ticks = LastSendTicks;
                SendBattlePacket.GetInstance().SendObject(BATTLE.ID.eBATTLE_PACKET_ID.BS_NET_CHECK_REQ, req);
                // The request goes back to the pool right after SendObject, so nothing may keep it
                // past that call.
                Core.Memory.ObjectPools.Release(req);
            }
        }

        public void NetCheckUpdate()
        {
            if (!IsNetCheckUpdate)
                return;
            // Clearing both flags makes the warning log once; watching resumes only after
            // NetCheckStart or PingCheckStart.
            if (!BaseNet_Battle.GetInstance().IsSocketConnected())
            {
                IsNetCheckUpdate = false;
                IsPingChecUpdate = false;
                UnityEngine.Debug.LogWarning("battle server connection lost");
            }
        }
    }
}
