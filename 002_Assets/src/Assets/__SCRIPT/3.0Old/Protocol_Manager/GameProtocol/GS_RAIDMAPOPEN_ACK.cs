/*
 * Raid map open reply, also derived from SUB_PACKET, with a map type and one map-open info record.
 * OnAcquire sets the type to RAID_MAP_TYPE_NORMAL and resets the record in place.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAIDMAPOPEN_ACK : SUB_PACKET, IPoolable
    {
        /// <summary>
        /// A new instance holds 0 here until OnAcquire assigns RAID_MAP_TYPE_NORMAL.
        /// </summary>
        public byte RaidMapType;
        public SubPacket_RaidMapOpenInfo ConquerRaidMapOpenInfo = new SubPacket_RaidMapOpenInfo();

        public void OnAcquire()
        {
            RaidMapType = (byte)eRAID_MAP_TYPE.RAID_MAP_TYPE_NORMAL;
            ConquerRaidMapOpenInfo.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
