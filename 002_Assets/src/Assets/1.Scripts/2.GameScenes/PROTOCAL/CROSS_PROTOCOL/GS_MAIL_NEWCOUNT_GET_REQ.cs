/*
 * New-mail count request carrying one isAll byte, zeroed on acquire.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_MAIL_NEWCOUNT_GET_REQ : IPoolable
    {
        public byte isAll;

        public GS_MAIL_NEWCOUNT_GET_REQ() {}
    
        public void OnAcquire()
        {
            isAll = 0;
        }

        public void OnRelease() { }
    }
}
