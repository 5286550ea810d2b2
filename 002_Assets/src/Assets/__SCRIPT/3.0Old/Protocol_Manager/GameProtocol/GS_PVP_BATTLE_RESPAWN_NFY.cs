/*
 * PvP respawn notice with the active and waiting character IDs and their HP values. OnAcquire
 * zeroes all four.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_PVP_BATTLE_RESPAWN_NFY : IPoolable
    {
        public long i64CharUnique;
        public long i64WaitCharUnique;
        public float fCharHP;
        public float fWaitCharHP;

        public void OnAcquire()
        {
            i64CharUnique = 0;
            i64WaitCharUnique = 0;
            fCharHP = 0.0f;
            fWaitCharHP = 0.0f;
        }

        public void OnRelease()
        {

        }
    };
}
