/*
 * Mail-delete reply with a result code, mail ID and mail type. OnAcquire restores -1, 0 and 0, the
 * same values as a new instance.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_DELETE_ACK : IPoolable
    {
        public int result = -1;
        public Int64 MailID;
        public Int16 MailType;

        public void OnAcquire()
        {
            this.result = -1;
            this.MailID = 0;
            this.MailType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
