/*
 * Reply to receiving friendship points, also derived from SUB_PACKET. It holds a result code, user
 * ID, all-friends flag and point value. OnAcquire restores -1, 0, false and 0.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_RECEIVE_POINT_ACK : SUB_PACKET, IPoolable
    {
        public int iResult = -1;

        public Int64 UserID;
        public bool IsAll;
        public Int16 FriendShipPoint;

        public void OnAcquire()
        {
            this.iResult = -1;
            this.UserID = 0;
            this.IsAll = false;
            this.FriendShipPoint = 0;
        }

        public void OnRelease()
        {
        }
    }
};
