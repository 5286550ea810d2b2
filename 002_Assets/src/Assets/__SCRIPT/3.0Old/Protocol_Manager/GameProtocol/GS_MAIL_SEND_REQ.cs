/*
 * Mail-send request with a mail type, mail info type, a fixed 21-char recipient name and a
 * 256-char message. OnAcquire zeroes the type, sets the info type to MIT_NONE and fills both
 * buffers with '\0'.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_SEND_REQ : IPoolable
    {
        public Int16 MailType;
        /// <summary>
        /// This field has no initializer, so a new instance holds 0 here until OnAcquire sets
        /// MIT_NONE.
        /// </summary>
        public Int16 i16MailInfoType;
        public Char[] ReceiveUserName = new Char[21];
        public Char[] Message = new Char[256];

        public void OnAcquire()
        {
            this.MailType = 0;
            this.i16MailInfoType = (Int16)Teldetec.COMMON.eMailInfoType.MIT_NONE;

            // The bounds 21 and 256 match the two array sizes and must change with them.
            for (int i = 0; i < 21; i++)
            {
                this.ReceiveUserName[i] = '\0';
            }

            for (int i = 0; i < 256; i++)
            {
                this.Message[i] = '\0';
            }
        }

        public void OnRelease()
        {
        }
    }
};
