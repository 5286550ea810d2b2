/*
 * Holds a user's UserID, i32State and a fixed-size Name buffer. OnAcquire zeroes the numbers and
 * resets Name in place through COMMON_Type.InItChar.
 */
using System;
using PROTOCOL;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLEROOMUSER_STATE_NFY : IPoolable
    {
        public Int64 UserID;
        public int i32State;
        /// <summary>
        /// Allocated once at 21 chars when the object is built; OnAcquire resets this same array
        /// rather than allocating a new one.
        /// </summary>
        public char[] Name = new char[21];

        public BS_BATTLEROOMUSER_STATE_NFY()
        {
        }

        public void OnAcquire()
        {
            UserID = 0;
            i32State = 0;
            COMMON_Type.InItChar(ref Name);
        }

        public void OnRelease()
        {
        }

    }
}
