namespace PROTOCOL.BATTLE
{
    // One monster kind of the next wave (sub packets of the wave enemy kind answer); the client loads it ahead.
    public class SubPacket_WaveEnemyKind : global::Core.Memory.IPoolable
    {
        public int Kind;

        public void OnAcquire()
        {
            Kind = 0;
        }

        public void OnRelease()
        {
        }
    }
}
