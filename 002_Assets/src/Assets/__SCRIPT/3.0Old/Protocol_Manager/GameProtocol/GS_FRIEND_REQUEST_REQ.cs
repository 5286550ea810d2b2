/*
 * Friend-request request with a user ID and a fixed 21-char target name buffer. OnAcquire zeroes
 * the ID and fills the buffer with '\0'.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_REQUEST_REQ : IPoolable
    {
        public Int64 UserID;
        public Char[] TargetName = new Char[21];

        public void OnAcquire()
        {
            this.UserID = 0;
            // The bound 21 matches the TargetName size, so resizing the array means changing this
            // loop too.
            for (int i = 0; i < 21; i++)
            {
                this.TargetName[i] = '\0';
            }
        }

        public void OnRelease()
        {
        }
    }
};
