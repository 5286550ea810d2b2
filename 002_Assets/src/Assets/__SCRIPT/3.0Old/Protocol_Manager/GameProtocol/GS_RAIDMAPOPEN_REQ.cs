/*
 * Raid map open request carrying only a map type. OnAcquire sets that type to
 * RAID_MAP_TYPE_NORMAL.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAIDMAPOPEN_REQ : IPoolable
    {
        public byte RaidMapType;

        public void OnAcquire()
        {
            RaidMapType = (byte)eRAID_MAP_TYPE.RAID_MAP_TYPE_NORMAL;
        }

        public void OnRelease()
        {
        }
    }
}
