/*
 * Holds a mail's text in a fixed 256-char buffer keyed by MailID; Initialize clears both.
 */
using System;

namespace Teldetec.COMMON
{
    /// <summary>The text of a mail.</summary>
    public class clMAIL_MESSAGE_DATA
    {
        public long MailID = 0;
        public char[] Message = new char[256];

        public void Initialize()
        {
            MailID = 0;
            Array.Clear(Message, 0, Message.Length);
        }
    }
}
