using ValtaNix.AuthServer.PROTOCOL;  
 
namespace ValtaNix.AuthServer
{
    /// <summary>
    /// Callbacks for received auth server packets. Every method is an empty virtual, so a packet
    /// whose method is not overridden is still read and then dropped.
    /// </summary>
    public class AuthServerHandler
    {
		public AuthServerHandler()
		{
		}
        //OTP 설정 변경 결과 통지
        public virtual void OnOTP_AuthKey(SU_OTP_Auth_Set_ACK packet)
        {
                ;
        }
        //푸시토큰 설정 변경 결과 설정
        public virtual void OnPushTokenSet(SU_PushToken_Set_ACK packet)
        {
            ;
        }
        //OTP, 지역, 학교 설정 변경 결과 통지
        public virtual void OnOTP_RegionSchool(SU_OTP_Region_School_Set_ACK packet)
        {
            ;
        }
        //OTP, 지역, 학교, 푸시토큰 정보 변경 결과 통지
        public virtual void OnMember_LoginInfo_Change(SU_Member_Login_info_Change_ACK packet)
        {
            ;
        }
        /// <summary>
        /// Called for SU_Board_PGList_ACK, so the method name does not follow the packet name.
        /// </summary>
        public virtual void OnWebViewCheckGet(SU_Board_PGList_ACK packet)
        {
                ;
        }
        public virtual void OnGetExtraData(SU_EXTRA_DATA_ACK packet)
        {
            ;
        }

        // 에러 통지.
        public virtual void Occur_PacketError(PACKETERRORTYPE type)
        {
            ;
        }
        public virtual void Occur_SettingError(string msg)
        {
            ;
        }

        /// <summary>
        /// 로그인 정보
        /// </summary>
        /// <param name="packet"></param>
        public virtual void OnLogin(SU_LOGIN_ACK packet)
        {
            ; 
        }

        /// <summary>
        /// 서버 인증(최신 버전 체크 등..)
        /// </summary>
        /// <param name="packet"></param>
       public virtual void OnServerInfo(SU_SERVERINFO_ACK packet)
       {
           ;
       }
        #region ART(안드로이드 런쳐)

       /// <summary>
       /// 로그인 처리
       /// 유저 정보를 받음.
       /// </summary>
       /// <param name="packet"></param>
        public virtual void OnUser_Login_ART(CU_ART_Manual_Login_ACK packet)
        {
            ;
        }

       /// <summary>
       /// 인증키 로그인을 한 결과로 받..
       /// </summary>
       /// <param name="packet"></param>
        public virtual void OnAuthkey_Login_ART(CU_ART_Auto_Login_ACK packet)
        {
              ;
        }  

        /// <summary>
        /// 자도오로 보내주는 서버 정보를 받는다.
        /// </summary>
        /// <param name="packet"></param>
        public virtual void OnServerData_Get_ART(UC_ART_ServerData_NFY packet)
        {
            ;
        }

        /// <summary>
        /// 서버 리스트를받는다.
        /// </summary>
        /// <param name="packet"></param>
        public virtual void OnServerList_Get_ART(UC_ART_ServerList_NFY packet)
        {
            ;
        }

        public virtual void OnCreate_User_ART(CU_ART_Member_Create_ACK packet)
        {
            ;
        }
        /// <summary>
        /// 서버 정보 요청
        /// </summary>
        /// <param name="packet"></param>
        public virtual void OnServerData_REQ_ART(US_ART_ServerData_REQ packet)
        {
            ;
        }

        /// <summary>
        /// 서버 리스트 요청
        /// </summary>
        /// <param name="packet"></param>
        public virtual void OnServerList_REQ_ART(US_ART_ServerList_REQ packet)
        {
            ; 
        }
        public virtual void OnLog_ART(UL_ART_Log_ServerData_NFY packet)
        {
            ; 
        }
        #endregion// ART(안드로이드 런쳐)

    }

}
