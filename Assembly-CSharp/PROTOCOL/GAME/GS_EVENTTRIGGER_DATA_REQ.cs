/*
 * Pooled request wrapping one clEVENTTRIGGER_DATA created with the object; both pool hooks leave
 * it untouched.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_EVENTTRIGGER_DATA_REQ : global::Core.Memory.IPoolable
    {
        public clEVENTTRIGGER_DATA data = new clEVENTTRIGGER_DATA();

        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
