/*
 * New-mail notification with an event-gift flag and one mail info record. OnAcquire clears the
 * flag and calls Initialize on the existing record.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_NEWMAIL_NFY : IPoolable
    {
        public Boolean IsEventGift = false;
        public clMailInfo MailInfo = new clMailInfo();

        public void OnAcquire()
        {
            this.IsEventGift = false;
            this.MailInfo.Initialize();
        }

        public void OnRelease()
        {
        }
    }
}
