/*
 * Reply to sending friendship points, also derived from SUB_PACKET. It carries a result code,
 * friend ID, send time, point value and all-friends flag. OnAcquire restores the result to -1 and
 * clears the other fields to zero or false.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_SEND_POINT_ACK : SUB_PACKET, IPoolable
    {
        public int iResult = -1;
        public Int64 FriendID;
        public Int64 SendTime;
        public Int16 FriendShipPoint;
        public Boolean IsAll;

        public void OnAcquire()
        {
            this.iResult = -1;
            this.FriendID = 0;
            this.SendTime = 0;
            this.FriendShipPoint = 0;
            this.IsAll = false;
        }

        public void OnRelease()
        {
        }
    }
}
