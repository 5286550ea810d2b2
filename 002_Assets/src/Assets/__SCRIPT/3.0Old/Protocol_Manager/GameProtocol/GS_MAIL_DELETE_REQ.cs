/*
 * Mail-delete request naming a mail ID and mail type. OnAcquire zeroes both.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_DELETE_REQ : IPoolable
    {
        public Int64 MailID;
        public Int16 MailType;

        public void OnAcquire()
        {
            this.MailID = 0;
            this.MailType = 0;
        }

        public void OnRelease()
        {
        }
    }
};
