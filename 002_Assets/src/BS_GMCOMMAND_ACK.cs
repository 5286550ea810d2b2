/*
 * Holds a bSuccess flag and a 40-char strGMCommand buffer. OnAcquire resets the buffer in place
 * through COMMON_Type.InItChar and clears the flag.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_GMCOMMAND_ACK : IPoolable
    {
        public bool bSuccess;
        /// <summary>
        /// Allocated once at 40 chars; the same array is reset on each OnAcquire.
        /// </summary>
        public char[] strGMCommand = new char[40];

        public BS_GMCOMMAND_ACK()
        {
        }

        public void OnAcquire()
        {
            COMMON_Type.InItChar(ref strGMCommand);
            bSuccess = false;
        }

        public void OnRelease()
        {
        }
    }
}
