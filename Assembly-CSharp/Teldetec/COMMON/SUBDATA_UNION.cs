namespace Teldetec.COMMON
{
	/// <summary>
	/// One 64-bit sub-data value (a user's, a hero's or a guild history entry's) read as its parts:
	/// two 32-bit halves or eight bytes, lowest first.
	/// </summary>
	public class SUBDATA_UNION
	{
		public long nSubData;

		public int n32SubData_0 { get { return (int)(nSubData & 0xFFFFFFFFL); } }
		public int n32SubData_1 { get { return (int)(nSubData >> 32); } }

		public sbyte n8SubData_0 { get { return Byte(0); } }
		public sbyte n8SubData_1 { get { return Byte(1); } }
		public sbyte n8SubData_2 { get { return Byte(2); } }
		public sbyte n8SubData_3 { get { return Byte(3); } }
		public sbyte n8SubData_4 { get { return Byte(4); } }

		sbyte Byte(int index)
		{
			return unchecked((sbyte)(nSubData >> (index * 8)));
		}
	}
}
