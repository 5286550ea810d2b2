/*
 * Mail-list request with a mail type, page index and IsNext flag. OnAcquire zeroes both numbers
 * and clears the flag.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_GETLIST_REQ : IPoolable
    {
        public Int16 MailType;
        public Int16 NowPageIndex;
        public Boolean IsNext;
        public void OnAcquire()
        {
            this.MailType = 0;
            this.NowPageIndex = 0;
            this.IsNext = false;
        }

        public void OnRelease()
        {
        }
    }
};
