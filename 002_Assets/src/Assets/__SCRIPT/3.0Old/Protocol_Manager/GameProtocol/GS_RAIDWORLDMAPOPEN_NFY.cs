/*
 * Raid world map open notice with a raid kind, map ID and open state. OnAcquire zeroes all three.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_RAIDWORLDMAPOPEN_NFY : IPoolable
    {
        public int RaidKind;
        public int MapID;
        public int RaidOpenState;

        public void OnAcquire()
        {
            RaidKind = 0;
            MapID = 0;
            RaidOpenState = 0;
        }

        public void OnRelease()
        {
        }
    }
};
