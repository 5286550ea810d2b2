namespace Teldetec.COMMON
{
    // One 64-bit sub data value of the server read as its parts, as a C union: two 32-bit halves or
    // eight bytes, lowest first.
    public class SUBDATA_UNION : Core.Memory.IPoolable
    {
        public long nSubData;

        public int n32SubData_0 { get { return (int)(nSubData & 0xFFFFFFFF); } }
        public int n32SubData_1 { get { return (int)(nSubData >> 32); } }

        public byte n8SubData_0 { get { return Byte(0); } }
        public byte n8SubData_1 { get { return Byte(1); } }
        public byte n8SubData_2 { get { return Byte(2); } }
        public byte n8SubData_3 { get { return Byte(3); } }
        public byte n8SubData_4 { get { return Byte(4); } }
        public byte n8SubData_5 { get { return Byte(5); } }
        public byte n8SubData_6 { get { return Byte(6); } }
        public byte n8SubData_7 { get { return Byte(7); } }

        byte Byte(int i)
        {
            return (byte)((ulong)nSubData >> (8 * i));
        }

        public void OnAcquire()
        {
            nSubData = 0;
        }

        public void OnRelease()
        {
        }
    }
}
