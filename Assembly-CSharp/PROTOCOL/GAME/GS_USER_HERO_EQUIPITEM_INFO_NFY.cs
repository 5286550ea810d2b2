/*
 * Poolable SUB_PACKET notice holding one equipment record, created with the packet and not reset
 * by OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_HERO_EQUIPITEM_INFO_NFY : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public clCHAR_EQUIPITEM_DATA UserEquipItem = new clCHAR_EQUIPITEM_DATA();

        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
