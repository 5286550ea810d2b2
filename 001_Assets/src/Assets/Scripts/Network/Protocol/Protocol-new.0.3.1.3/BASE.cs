namespace PROTOCOL.BASE
{
	// Packet Header 구조체
	public class PacketHeader
	{
		// 전체 사이즈
		public	ushort	size;

		// 체크 섬
		public	byte	checksum;

		// 타입	
		public	int		type;

		// 챕터(모듈)관련 세부 타입
		public	short	param;

		public	PacketHeader	()
		{
		}

		/// <summary>
		/// Only the type is given. size starts at 0 and checksum and param keep their default 0.
		/// </summary>
		public	PacketHeader	( int _TypeID )
		{
			type = _TypeID;
			size = 0;
		}
	};

	public class Header
	{
		public	ushort	size;
		public	byte	checksum;
		public	int		type;
		public	short	param;

		public Header()
		{
		}
	}
}
