/*
 * Holds a mail's header fields, with the sender name kept in a fixed 21-char buffer. Initialize
 * zeroes every field, and Set copies another header into this instance field by field.
 */
using System;

namespace Teldetec.COMMON
{
    /// <summary>The head of a mail as the server sends it.</summary>
    public class clMAIL_BASE_DATA
    {
        public long MailID = 0;
        public short MailType = 0;
        public short i16MailSubType = 0;
        public int SenderIndex = 0;
        /// <summary>
        /// Initialize clears this buffer, and Set copies into it through TKMarshal.CharChar with
        /// the field passed by ref.
        /// </summary>
        public char[] SenderName = new char[21];
        public int MessageIndex = 0;
        public long i64Param = 0;
        public long SendTime = 0;
        public long LimitTime = 0;
        public byte IsRead = 0;

        public void Initialize()
        {
            MailID = 0;
            MailType = 0;
            i16MailSubType = 0;
            SenderIndex = 0;
            // Array.Clear sets every char to '\0' and keeps the buffer's length.
            Array.Clear(SenderName, 0, SenderName.Length);
            MessageIndex = 0;
            i64Param = 0;
            SendTime = 0;
            LimitTime = 0;
            IsRead = 0;
        }

        public void Set(clMAIL_BASE_DATA src)
        {
            // Expects a non-null src; a null one throws NullReferenceException at this first field
            // read.
            MailID = src.MailID;
            MailType = src.MailType;
            i16MailSubType = src.i16MailSubType;
            SenderIndex = src.SenderIndex;
            TKMarshal.CharChar(src.SenderName, ref SenderName);
            MessageIndex = src.MessageIndex;
            i64Param = src.i64Param;
            SendTime = src.SendTime;
            LimitTime = src.LimitTime;
            IsRead = src.IsRead;
        }
    }
}
