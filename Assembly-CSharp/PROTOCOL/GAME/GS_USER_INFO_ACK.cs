/*
 * Poolable answer with a master level and four byte flags, byIsReLogin, byIsPushOff,
 * byNightPushOff and byconsent; OnAcquire zeroes all five.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_INFO_ACK : global::Core.Memory.IPoolable
    {
        public int MasterLevel;
        public byte byIsReLogin;
        public byte byIsPushOff;
        public byte byNightPushOff;
        public byte byconsent;

        public void OnAcquire()
        {
            MasterLevel = 0;
            byIsReLogin = 0;
            byIsPushOff = 0;
            byNightPushOff = 0;
            byconsent = 0;
        }

        public void OnRelease()
        {
        }
    }
}
