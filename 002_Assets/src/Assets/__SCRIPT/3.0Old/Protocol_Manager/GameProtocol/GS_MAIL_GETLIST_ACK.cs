/*
 * Mail-list reply, also derived from SUB_PACKET. It adds a result code, mail type, current list
 * count and start index. OnAcquire restores the result to -1 and zeroes the other three.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_GETLIST_ACK : SUB_PACKET, IPoolable
    {
        public int result = -1;
        public Int16 MailType;
        public int NowListCount;
        public int StartIndex;
        public void OnAcquire()
        {
            this.result = -1;
            MailType = 0;
            NowListCount = 0;
            StartIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
