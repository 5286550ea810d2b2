/*
 * Friend-search request with a user ID and a fixed 20-char name buffer. OnAcquire zeroes the ID
 * and fills the buffer with '\0'.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_FIND_REQ : IPoolable
    {
        public Int64 UserID;
        public Char[] FindName = new Char[20];

        public void OnAcquire()
        {
            this.UserID = 0;
            // The bound 20 matches the FindName size, so resizing the array means changing this
            // loop too.
            for (int i = 0; i < 20; i++)
            {
                this.FindName[i] = '\0';
            }
        }

        public void OnRelease()
        {
        }
    }
};
