using System;
using System.IO;
using System.Runtime.InteropServices;
using PROTOCOL.BASE;


namespace PROTOCOL
{
	//---------------------------------
	//	! 서버로부터 받은 패킷을 위한 클래스
	//	! 수신 후 데이터를 C# 구조체에 배치함
	//---------------------------------
	public class ReceivePakcet
	{
		//--------------------------------
		//	! 생성자 & 소멸자
		//	! public, private, protected
		//--------------------------------

		public	 ReceivePakcet	()
		{
		}

		//--------------------------------
		//	! 함수
		//	! public, private, protected
		//--------------------------------

		/// 프로토콜 수신 ! "return ( next_index )" 
		public static int		DeserializePacket ( byte[] rawdatas, int _Index, object _Object )	// receiveMemory size !!
		{
			// Forwards to TKMarshal and returns the index just past the bytes read.
			return	TKMarshal.DeSerialize	( rawdatas, _Index, _Object );
		}

		public	static object	DeserializePacket ( byte[] rawdatas, int _Index, out int _Size, Type _Type )	// receiveMemory size !!
		{
			// Returns the object built as _Type and gives the consumed byte count in _Size.
			return	TKMarshal.DeSerializeType ( rawdatas, _Index, out _Size, _Type );
		}

        public static int DesirialPacket(BinaryReader br, Type anytype)
        {
            return 0;
        }
	}
}
