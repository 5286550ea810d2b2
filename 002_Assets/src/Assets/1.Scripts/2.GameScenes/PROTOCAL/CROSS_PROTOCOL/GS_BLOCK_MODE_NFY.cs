/*
 * Chat block notice with chat type, block mode and unblock time; OnAcquire zeroes all three
 * fields.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_BLOCK_MODE_NFY : IPoolable {
        public short ChatType;
        public byte BlockMode;
        /// <summary>
        /// Stored as a long; its unit and epoch are not shown here.
        /// </summary>
        public long UnBlockDate;

        public GS_BLOCK_MODE_NFY() { }
    
        public void OnAcquire()
        {
            ChatType = 0;
            BlockMode = 0;
            UnBlockDate = 0;
        }

        public void OnRelease() { }
    }
}
