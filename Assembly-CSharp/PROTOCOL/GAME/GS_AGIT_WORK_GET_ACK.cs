/*
 * Pooled answer holding 45 Agit_Work_Data entries created once in the constructor; OnAcquire
 * leaves them as they are, so a reused object still holds the values of its last use.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_AGIT_WORK_GET_ACK : global::Core.Memory.IPoolable
    {
        public Agit_Work_Data[] _Agit_Work_Data = new Agit_Work_Data[45];

        public GS_AGIT_WORK_GET_ACK()
        {
            for (int i = 0; i < _Agit_Work_Data.Length; i++) _Agit_Work_Data[i] = new Agit_Work_Data();
        }

        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
