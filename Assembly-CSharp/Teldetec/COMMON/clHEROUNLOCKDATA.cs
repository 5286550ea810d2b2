namespace Teldetec.COMMON
{
    // One hero-unlock entry that the game server still holds open for the player (GS_HEROUNLOCK_INFO_ACK):
    // the unlock of hero_unlock_info it names is not yet hired.
    public class clHEROUNLOCKDATA : Core.Memory.IPoolable
    {
        public short i16UnlockUnique;

        public clHEROUNLOCKDATA()
        {
        }

        public void OnAcquire()
        {
            i16UnlockUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
