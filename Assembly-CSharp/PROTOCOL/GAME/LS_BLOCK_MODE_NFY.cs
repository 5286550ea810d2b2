namespace PROTOCOL.GAME
{
    // The login server tells the client its account is restricted (BlockMode: a TableRestriction unique).
    public class LS_BLOCK_MODE_NFY : Core.Memory.IPoolable
    {
        public byte BlockMode = 0;

        public LS_BLOCK_MODE_NFY()
        {
        }

        public void OnAcquire()
        {
            BlockMode = 0;
        }

        public void OnRelease()
        {
        }
    }
}
