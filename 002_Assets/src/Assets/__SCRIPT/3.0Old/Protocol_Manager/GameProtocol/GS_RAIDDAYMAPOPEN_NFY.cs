/*
 * Daily raid map open notice, also derived from SUB_PACKET. It holds a raid map type and one
 * map-open info record. OnAcquire zeroes the type and resets the record in place.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAIDDAYMAPOPEN_NFY : SUB_PACKET, IPoolable
    {
        public byte RaidMapType;
        public SubPacket_RaidMapOpenInfo ConquerRaidOpenMapInfo = new SubPacket_RaidMapOpenInfo();

        public void OnAcquire()
        {
            this.RaidMapType = 0;
            this.ConquerRaidOpenMapInfo.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
