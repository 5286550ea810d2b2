/*
 * Defines the fixed 5-byte header that starts every packet the receiver reads.
 */
using System;



namespace ValtaNix.AuthServer.PROTOCOL
{ 
	//공통 헤더
	public struct HEADER
	{
		public UInt16 Size;
        public Byte CheckSum;
		public UInt16 Command;

        public HEADER(UInt16 size, UInt16 command)
        {
            Size = size;
            CheckSum = 0;
            Command = command; 
        }

	}

     

 
}
