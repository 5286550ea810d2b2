namespace PROTOCOL
{
    namespace GAME
    {
        namespace ID
        {
            /// <summary>
            /// Login server packet IDs, numbered by position like the battle list. The 1 &lt;&lt;
            /// 21 base (2097152) keeps them far below the battle range at 1 &lt;&lt; 28.
            /// </summary>
            public enum eLOGIN_PACKET_ID
            {
			LOGIN_PACKET_BEGIN = (1<<21),
			LS_NET_CHECK_REQ, // 현재 시간 체크                  //< UserRef> -> <LoginServer>  req = PACKET_List_VALUE_NAME(LS, NET_CHECK_REQ, req)                           ack = PACKET_List_VALUE_NAME(LS, NET_CHECK_ACK, ack)
			LS_NET_CHECK_ACK, // 현재 시간 체크                  //< UserRef> -> <LoginServer>  req = PACKET_List_VALUE_NAME(LS, NET_CHECK_REQ, req)                           ack = PACKET_List_VALUE_NAME(LS, NET_CHECK_ACK, ack)
			LS_NET_CHECK_NFY, // 최대10초마다 수행 , 지연체크 알림

			LS_LOGIN_BEGION = LOGIN_PACKET_BEGIN + 100,
			/// <summary>
			/// The BEGION anchor is +100, so this member is 2097253. The block ends at
			/// LOGIN_PACKET_END, +111.
			/// </summary>
			LS_USER_LOGIN_REQ,
			LS_USER_LOGIN_ACK,
			LS_USER_AUTHKEY_LOGIN_REQ,
			LS_USER_AUTHKEY_LOGIN_ACK,
			LS_CREATE_USER_REQ,
			LS_CREATE_USER_ACK,
			LS_LOGIN_SERVER_DATA_NFY,
			LS_SERVER_LIST_NFY,
			LS_ENCRYPTKEY_NFY,

			LS_BLOCK_MODE_NFY,

			LOGIN_PACKET_END
            }
        }
    }
}
