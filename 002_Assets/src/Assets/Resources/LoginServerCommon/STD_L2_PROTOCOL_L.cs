/*
 * Holds the login-server message bodies as pooled objects: key bytes, connection-check ticks, two
 * login requests and their replies, account creation, a server address notification and
 * server-list entries. Text is kept in fixed-length char arrays allocated once per instance.
 * OnAcquire writes '\0' into every slot, so a reused instance keeps no characters from earlier
 * contents, and a shorter value written later ends at the first null. APK_KEY pairs are created in
 * constructors and reset by their own OnAcquire; OnRelease is empty in every class.
 */
using UnityEngine;
using System;

namespace PROTOCOL.GAME
{
    public class LS_ENCRYPTKEY_NFY : Core.Memory.IPoolable
    {
        public byte byKey1_recv = 0;    // Recv key1
        public byte byKey2_recv = 0;    // Recv key2
        public byte byKey1_send = 0;    // Send key1
        public byte byKey2_send = 0;    // Send key2

        public void OnAcquire()
        {
            byKey1_recv = 0;
            byKey2_recv = 0;
            byKey1_send = 0;
            byKey2_send = 0;
        }

        public void OnRelease()
        {

        }
    }


    public class LS_NET_CHECK_REQ : Core.Memory.IPoolable
    {
        public long ServerTicks = 0;

        public void OnAcquire()
        {
            ServerTicks = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class LS_NET_CHECK_ACK : Core.Memory.IPoolable
    {
        public Int64 _Ping = 0;
        public void OnAcquire()
        {
            _Ping = 0;
        }

        public void OnRelease()
        {

        }
    }

    public class LS_NET_CHECK_NFY : Core.Memory.IPoolable
    {
        public long serverTicks = 0;

        public void OnAcquire()
        {
            serverTicks = 0;
        }

        public void OnRelease()
        {

        }
    }
    
    /// <summary>
    /// Eight char buffers totalling 128 + 256 + 40 + 512 + 512 + 64 + 64 + 128 = 1704 characters,
    /// plus two APK_KEY entries. Each clearing loop in OnAcquire uses the buffer's allocation
    /// length as a literal bound, so resizing a buffer means changing its loop as well.
    /// </summary>
    public class LS_USER_LOGIN_REQ : Core.Memory.IPoolable
    {
        public Byte PlatformType = 0;
		public Byte AuthType = 0;
		public Int32	 svcID = 0;
		public Int64	 npSN = 0;
        public char[] NP_Token = new char[128];
		public char[] ID = new char[256];
        public char[] PWD = new char[40];
        public char[] PUSHTOKEN = new char[512];
        public char[] DeviceID = new char[512];
        public char[] OSVersion = new char[64];
        public char[] DeviceModel = new char[64];
        public char[] CountryCode = new char[128];
        public Teldetec.COMMON.APK_KEY_DATA[] APK_KEY = new Teldetec.COMMON.APK_KEY_DATA[2];

        /// <summary>
        /// Creates both APK_KEY entries once; without this the array elements are null and
        /// OnAcquire would throw NullReferenceException.
        /// </summary>
        public LS_USER_LOGIN_REQ()
        {
            for (Int32 i = 0; i < 2; ++i)
            {
                APK_KEY[i] = new Teldetec.COMMON.APK_KEY_DATA();
            }
        }

		public void OnAcquire()
		{
			PlatformType = 0;
			AuthType = 0;
			svcID= 0;
			npSN = 0;
            // For example, after this reset, writing a 10-character token leaves slots 10 through
            // 127 as '\0', which marks where the value ends.
            for (int index = 0; index < 128; index++)
            {
                NP_Token[index] = '\0';
            }
            for (int index = 0; index < 256; index++)
            {
                ID[index] = '\0';
            }
            for (int index = 0; index < 40; index++)
            {
                PWD[index] = '\0';
            }
            for (int index = 0; index < 512; index++)
            {
                PUSHTOKEN[index] = '\0';
            }
            for (int index = 0; index < 512; index++)
            {
                DeviceID[index] = '\0';
            }
            for (int index = 0; index < 64; index++)
            {
                OSVersion[index] = '\0';
            }
            for (int index = 0; index < 64; index++)
            {
                DeviceModel[index] = '\0';
            }
            for (int index = 0; index < 128; index++)
            {
                CountryCode[index] = '\0';
            }
            for (Int32 i = 0; i < 2; ++i)
            {
                APK_KEY[i].OnAcquire();
            }
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// AUTHKEY is 37 characters long, the same length as AUTHKEY in LS_USER_LOGIN_ACK and
    /// LS_LOGIN_SERVER_DATA_NFY, so a key from either can be copied here slot for slot without
    /// truncation.
    /// </summary>
    public class LS_USER_AUTHKEY_LOGIN_REQ : Core.Memory.IPoolable
    {
        public Byte PlatformType = 0;
        public char[] AUTHKEY = new char[37];
        public char[] PUSHTOKEN = new char[512];
        public char[] OSVersion = new char[64];
        public char[] DeviceModel = new char[64];
        public char[] CountryCode = new char[128];
        public char[] DeviceID = new char[512];
        public Teldetec.COMMON.APK_KEY_DATA[] APK_KEY = new Teldetec.COMMON.APK_KEY_DATA[2];

        public LS_USER_AUTHKEY_LOGIN_REQ()
        {
            for (Int32 i = 0; i < 2; ++i)
            {
                APK_KEY[i] = new Teldetec.COMMON.APK_KEY_DATA();
            }
        }

        /// <summary>
        /// Clears PlatformType, all six char buffers and both APK_KEY entries; the loop bounds
        /// repeat each buffer's allocation length.
        /// </summary>
        public void OnAcquire()
        {
            PlatformType = 0;
            for (int index = 0; index < 37; index++)
            {
                AUTHKEY[index] = '\0';
            }
            for (int index = 0; index < 512; index++)
            {
                PUSHTOKEN[index] = '\0';
            }
            for (int index = 0; index < 64; index++)
            {
                OSVersion[index] = '\0';
            }
            for (int index = 0; index < 64; index++)
            {
                DeviceModel[index] = '\0';
            }
            for (int index = 0; index < 128; index++)
            {
                CountryCode[index] = '\0';
            }
            for (int index = 0; index < 512; index++)
            {
                DeviceID[index] = '\0';
            }
            for (Int32 i = 0; i < 2; ++i)
            {
                APK_KEY[i].OnAcquire();
            }
        }

        public void OnRelease()
        {

        }
    }

    public class LS_USER_AUTHKEY_LOGIN_ACK : Core.Memory.IPoolable
    {
        public Int32 result = 0; // 0:성공, 그 외:실패 (실패코드 추가 가능)

        public void OnAcquire() 
        { 
            // Moves result from the initializer's 0 to -1, so an unfilled pooled reply does not
            // read as success.
            result = -1; 
        }

        public void OnRelease() 
        { 
            
        }
    }

	public class LS_USER_LOGIN_ACK : Core.Memory.IPoolable
	{
		public Int32	 Result = 0; // LOGIN_RESULT
		public Int64	 UserID = 0;

        public char[] AUTHKEY = new char[37];

        public void OnAcquire()
        {
            // Result goes to -1 and UserID to 0, and every AUTHKEY slot is nulled so a key from an
            // earlier login cannot remain.
            Result = -1;
            UserID = 0;
            for (int index = 0; index < 37; index++)
            {
                AUTHKEY[index] = '\0';
            }
        }

        public void OnRelease()
        {

        }
    }

    /// <summary>
    /// Uses the same sizes as LS_USER_LOGIN_REQ for ID, PWD, DeviceID, OSVersion and DeviceModel,
    /// but has no token, push-token, country or service fields.
    /// </summary>
    public class LS_CREATE_USER_REQ : Core.Memory.IPoolable
	{
        public Byte PlatformType = 0;
        public Byte AuthType = 0;

		public char[] ID = new char[256];	// 	USER_ID_LEN 64 -> 256
        public char[] PWD = new char[40];	// USER_PASSWORD_LEN = 20 -> 40
        public char[] DeviceID = new char[512];
        public char[] OSVersion = new char[64];
        public char[] DeviceModel = new char[64];
        public Teldetec.COMMON.APK_KEY_DATA[] APK_KEY = new Teldetec.COMMON.APK_KEY_DATA[2];

        public LS_CREATE_USER_REQ()
        {
            for (Int32 i = 0; i < 2; ++i)
            {
                APK_KEY[i] = new Teldetec.COMMON.APK_KEY_DATA();
            }
        }

		public void OnAcquire()
		{
			PlatformType = 0;
			AuthType = 0;
			for (int index = 0; index < 256; index++)
			{
				ID[index] = '\0';
			}
			for (int index = 0; index < 40; index++)
			{
				PWD[index] = '\0';
			}
            for (int index = 0; index < 512; index++)
            {
                DeviceID[index] = '\0';
            }
            for (int index = 0; index < 64; index++)
            {
                OSVersion[index] = '\0';
            }
            for (int index = 0; index < 64; index++)
            {
                DeviceModel[index] = '\0';
            }
            for (Int32 i = 0; i < 2; ++i)
            {
                APK_KEY[i].OnAcquire();
            }
        }

        public void OnRelease()
        {
            
        }
    }


	public class LS_CREATE_USER_ACK : Core.Memory.IPoolable
	{
		public Int32	 i32result = 0;
		public Int64	 i64SN = 0;

        public void OnAcquire() 
        { 
            // Both the result and the serial go back to defaults, with the result at -1.
            i32result = -1; 
            i64SN = 0; 
        }

        public void OnRelease() 
        { 
            
        }
    }


	/// <summary>
	/// The address is split into a char buffer and a separate int port. OnAcquire clears both
	/// buffers, so a shorter address or key does not keep trailing characters from a longer earlier
	/// one.
	/// </summary>
	public class LS_LOGIN_SERVER_DATA_NFY : Core.Memory.IPoolable
	{
		public Int32	Result = 0;
		public Int32	port = 0;
        public Int64 UserID = 0;
		/// <summary>
		/// Has no initializer, so it starts at the byte default of 0, and OnAcquire sets 0 again on
		/// reuse.
		/// </summary>
		public Byte byNewUser;
        public char[] IP = new char[32]; // IP v6를 고려한 길이
        public char[] AUTHKEY = new char[37];

        public void OnAcquire()
        {
            Result = -1;
            port = 0;
            UserID = 0;
			byNewUser = 0;
			for (int index = 0; index < 32; index++)
			{
				IP[index] = '\0';
			}
			for (int index = 0; index < 37; index++)
            {
                AUTHKEY[index] = '\0';
            }
        }

        public void OnRelease()
        {
        }
    }


    /// <summary>
    /// One server entry: an int ID and a 20-character name buffer, nulled slot by slot on acquire.
    /// </summary>
    public class SERVER_LIST_SUB : Core.Memory.IPoolable
    {
        public Int32    ID = 0;
        public char[] ServerName = new char[20];

        public void OnAcquire() 
        { 
            ID = 0; 
            for (int index = 0; index < 20; index++)
            {
                ServerName[index] = '\0';
            }
        }
        public void OnRelease() 
        { 
        }
    }

    public class LS_SERVER_LIST_NFY : SUB_PACKET, Core.Memory.IPoolable
    {
        public Int32 param = 0;

        /// <summary>
        /// Holds a single int, which OnAcquire resets to 0.
        /// </summary>
        public void OnAcquire() { param = 0; }
        public void OnRelease() { }

    }
}
