/*
 * Handles packets from the login server. Receive_AuthPacket maps a header's type to an
 * eLOGIN_PACKET_ID name, records it with NrPacketInspector, and uses reflection to call the public
 * static method of NrReceiveAuth that has that same name. Each handler deserializes its packet
 * from the buffer at the given index and returns the size that DeserializePacket reports, which
 * the dispatcher passes back to its caller. The encryption-key notice starts login by choosing
 * account creation, auth-key login or a fresh login request. Later results either connect to the
 * game server and save the auth key, or show a message and remove the stored key. BaseReceive adds
 * string and time helpers and a callback that presses the login button.
 */
using System;
using System.Reflection;
using UnityEngine;

using Core.Memory;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

using InHouse.Framework;
using IgaworksUnityAOS;

using foundation;

namespace PROTOCOL
{
	class NrReceiveAuth : BaseReceive
	{
		public NrReceiveAuth()
		{
			// empty
		}


		/////////////////////////////////////////
		//  AUTH : CLIENT/AUTH SERVER COMMON
		//
		public static int Receive_AuthPacket(byte[] btBuffer, int index, PROTOCOL.BASE.PacketHeader header)
		{ 
			// Stays 0 when the type is not a login packet ID or no handler matches, so the caller
			// gets a size of 0 for such packets.
			int length = 0;
			if(Enum.IsDefined(typeof(eLOGIN_PACKET_ID), header.type) == true)
			{ 
				// The enum member name is also the handler name, so renaming an eLOGIN_PACKET_ID
				// member or its handler breaks dispatch for that packet.
				string _method_name = Enum.GetName(typeof(eLOGIN_PACKET_ID), header.type);
				NrTSingleton<NrPacketInspector>.Instance.AddQueue(_method_name);
				// Every packet name is queued, but only names containing "ACK", such as
				// LS_USER_LOGIN_ACK, are also inspected; NFY packets are only queued.
				if(_method_name.Contains("ACK"))
				{
					NrTSingleton<NrPacketInspector>.Instance.InspectPacket(_method_name);
				}
				
				// GetMethod(string) finds public members only, so the private LoginFunc is never
				// reached this way. A handler must be public static, take (byte[], int) and return
				// int, because it is invoked with a null target and its result is unboxed as int.
				// Two public overloads with the same name would make GetMethod throw
				// AmbiguousMatchException.
				MethodInfo method_ = typeof(NrReceiveAuth).GetMethod(_method_name);
				if(method_ != null)
				{
					// The argument order must match the handler parameters: buffer first, then
					// start index.
					object[] args = new object[] { btBuffer, index };
					length = (int)method_.Invoke(null, args);
				}
				else
				{
					// A missing handler is only logged, and the packet is then reported with
					// length 0.
					Debug.LogWarning(String.Format("DONT FIND METHOD :(T){0}(F){1}(Type){2}(Size){3}",
						_method_name, _method_name, header.type, header.size));
				}
			}
			return length;
		} // Receive_AuthPacket

        // 키 세팅
        public static int LS_ENCRYPTKEY_NFY(byte[] btBUffer, int iIndex)
        {

			// The out argument overwrites iIndex, so the value returned at the end is the one
			// DeserializePacket reports, not the start index passed in.
			LS_ENCRYPTKEY_NFY ack = (LS_ENCRYPTKEY_NFY)ReceivePakcet.DeserializePacket(btBUffer, iIndex, out iIndex, typeof(LS_ENCRYPTKEY_NFY));

			// The keys are set before any of the sends below, so the account creation, auth-key
			// login and login requests all go out after this notice's key is in place.
			SendLoginPacket.GetInstance().SetEncryptKey(ack.byKey1_recv, ack.byKey2_recv, false);

			if ( !TsPlatform.IsEditor && TsPlatform.IsAndroid )
			{
				IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Auth Server Connect");
			}

			// The branches are exclusive and checked in order: an active account creation form
			// wins, then a pending auto login, then the stored ToyLogin choice.
			UIAccountCreation ac = UIFormManager.Instance.FindUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION");

			if( ac != null && ac.isActiveAndEnabled  )
			{
				ac.Send_CREATE_USER();
			}
			else if( User.Instance.IsAutoLogin )
			{
				// The intro form opens only when the current stage ID differs from 19; the
				// auth-key login request is sent either way.
				if( StageSystem.GetCurrentStageID() != 19 )
				{
					UIIntroLogin intro = UIFormManager.Instance.OpenUIForm<UIIntroLogin>( "Intro_Login", TsLoadRequest.LoadType.None, "UI Root (2D)" );
					if( intro != null && NrAttemptLogin.IsIntroTexture )
					{
						intro.ChangeTextureBG();
					}
				}
				// The flag is cleared before the request is sent, so a later key notice takes one
				// of the other branches instead of repeating the auth-key login.
				User.Instance.IsAutoLogin = false;
				User.Instance.Send_LS_USER_AUTHKEY_LOGIN_REQ();
			}
			else
			{
				// GetInt returns the default 0 when the key was never stored, so only an explicit
				// 1 leads to LoginFunc. For example, a first run with no saved value goes to the
				// login form's own send.
				int _int_value = PlayerPrefs.GetInt("ToyLogin", 0);
				if (_int_value == 1)
				{
					UILogin ld = UIFormManager.Instance.FindUIForm<UILogin>("LOGIN");
					// The intro form opens when the login form is missing or not active in the
					// hierarchy; LoginFunc runs in both cases.
					if (ld == null || !ld.gameObject.activeInHierarchy)
					{
						UIIntroLogin intro = UIFormManager.Instance.OpenUIForm<UIIntroLogin>("Intro_Login", TsLoadRequest.LoadType.None, "UI Root (2D)");
					}
					LoginFunc();
				}
				else
				{
					// GetUIForm may return null, and then this branch sends no login packet.
					UILogin login = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (login != null)
					{
						login.Send_LoginPakcet();
					}
				}
			}

			return iIndex;

        }

        /// <summary>
        /// Builds and sends a login request from device data and the last used sign-in type.
        /// Because it is private, the reflection dispatcher cannot call it; only LS_ENCRYPTKEY_NFY
        /// does.
        /// </summary>
        private static void LoginFunc( )
        {
			if (!TsPlatform.IsEditor && TsPlatform.IsAndroid)
			{
				IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("User Login Start");
			}
            LS_USER_LOGIN_REQ SendPacket = new LS_USER_LOGIN_REQ();
            string _deviceToken = TsPlatform.Operator.GetDeviceToken();
            // StringChar writes each string into the packet field that is passed by ref.
            TKMarshal.StringChar(_deviceToken, ref SendPacket.PUSHTOKEN);

			string _deviceID = TsPlatform.Operator.GetMobileDeviceId();
			TKMarshal.StringChar(_deviceID, ref SendPacket.DeviceID);

			if( TsPlatform.IsAndroid )
			{
				SendPacket.PlatformType = (byte)GAME.PlatformType.AND;
				// On Android the two APK key slots get types 0 and 1. Only slot 0 receives the app
				// signature and version 1.0, and only outside the editor; in the editor both slots
				// carry just their types.
				SendPacket.APK_KEY[0].Type = 0;
				SendPacket.APK_KEY[1].Type = 1;
				if (!TsPlatform.IsEditor)
				{
					string _aPKKey = TsPlatform.Operator.GetAppSignature();
					TKMarshal.StringChar(_aPKKey, ref SendPacket.APK_KEY[0].APK_KEY);
					SendPacket.APK_KEY[0].fVersion = 1.0f;
				}
			}
			else if( TsPlatform.IsIPhone )
			{
				SendPacket.PlatformType = (byte)GAME.PlatformType.IOS;
			}

			TKMarshal.StringChar(SystemInfo.deviceModel, ref SendPacket.DeviceModel);
			TKMarshal.StringChar(SystemInfo.operatingSystem, ref SendPacket.OSVersion);

			// The three checks are separate ifs on the last auth type, so at most one sets
			// AuthType and ID. When none matches, both keep the values of a new LS_USER_LOGIN_REQ.
			// The chosen type is also stored under the AuthType PlayerPrefs key.
			if( YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE )
			{
				SendPacket.AuthType = (byte)GAME.AuthType.GOOGLE;
				PlayerPrefs.SetInt("AuthType", (int)GAME.AuthType.GOOGLE);
				TKMarshal.StringChar(YUI.Instance.Google.GetUserID(), ref SendPacket.ID);
			}
			if( YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK )
			{
				SendPacket.AuthType = (byte)GAME.AuthType.FACEBOOK;
				PlayerPrefs.SetInt("AuthType", (int)GAME.AuthType.FACEBOOK);
				TKMarshal.StringChar(YUI.Instance.Facebook.GetUserID(), ref SendPacket.ID);
			}
			if( YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST )
			{
				SendPacket.AuthType = (byte)GAME.AuthType.MOBILEDEVICE;
				PlayerPrefs.SetInt("AuthType", (int)GAME.AuthType.MOBILEDEVICE);
				// A guest login uses the mobile device ID as its account ID, the same value
				// already written to DeviceID.
				TKMarshal.StringChar(TsPlatform.Operator.GetMobileDeviceId(), ref SendPacket.ID);
			}

			SendLoginPacket.GetInstance().SendObject( eLOGIN_PACKET_ID.LS_USER_LOGIN_REQ, SendPacket );

			// The GPGS sign-in starts only after the request is sent, and only on Android builds
			// where IsDev is false.
			if(TsPlatform.IsDev() == false)
			{
				if( TsPlatform.IsAndroid)
				{
					YUI.Instance.Google.Login_GPGS();
				}
			}

        }

        public static int LS_NET_CHECK_NFY(byte[] btBUffer, int iIndex)
        {
            LS_NET_CHECK_NFY ack = (LS_NET_CHECK_NFY)ReceivePakcet.DeserializePacket(btBUffer, iIndex, out iIndex, typeof(LS_NET_CHECK_NFY));

            // Answers the server check by echoing its serverTicks in a pooled request packet.
            LS_NET_CHECK_REQ SendPacket = ObjectPools.Acquire<LS_NET_CHECK_REQ>();
            SendPacket.ServerTicks = ack.serverTicks;

            SendLoginPacket.GetInstance().SendObject(2097153, SendPacket);
            // The packet returns to the pool right after SendObject returns, so nothing may keep
            // or read it later; the pool can hand the same object out again.
            ObjectPools.Release(SendPacket);

            return iIndex;
        }


        public static int LS_NET_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            // Only the packet size is needed here; the deserialized contents are not used.
            LS_NET_CHECK_ACK ack = (LS_NET_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(LS_NET_CHECK_ACK));
            return iIndex;
        }


        public static int LS_USER_LOGIN_ACK(byte[] btBuffer, int iIndex)
        {
			int length = 0;
			// Reads into a separate length variable and returns it, which is the same value the
			// handlers using out iIndex return.
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out length, typeof(LS_USER_LOGIN_ACK));
			LS_USER_LOGIN_ACK ack = (LS_USER_LOGIN_ACK)obj;
			Debug.LogError("LS_USER_LOGIN_ACK=" + ack.Result);
			// On success the method returns at once and changes no state.
			if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_SUCCESS)
			{
				return length;
			}

			// Every failure result sets CheckAutoLogin and logs out before its result-specific
			// message. Results not matched below also log out, but they keep the stored auth key.
			TsPlatform.CheckAutoLogin = true;
			YUI.Instance.Logout();

			if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_restrict_Ban_user)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("26"), null);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_restrict_delete_user)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("27"), null);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_AUTHKEY_EXPIRED)
			{
				UILogin form = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
				// The expired-key box takes the login form's ReLogin as its callback.
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("28"), new Action<GameObject>(form.ReLogin), null, false);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == 7)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("30"), null);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == 8)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("31"), null);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_impossible_auth_type)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("99"), null);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_GUEST_LIMIT)
			{
				// For the guest limit, GameMain's Btn_CloseGame is passed as the box callback.
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("97"), new Action<GameObject>(GameMain.Instance.Btn_CloseGame), false);
				AuthKey.RemoveAuthKey();
			}
			return length;
        }

        public static int LS_USER_AUTHKEY_LOGIN_ACK(byte[] btBuffer, int iIndex)
        {
            int length = 0;
            LS_USER_AUTHKEY_LOGIN_ACK ack = (LS_USER_AUTHKEY_LOGIN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out length, typeof(LS_USER_AUTHKEY_LOGIN_ACK));

			Debug.LogError("LS_USER_AUTHKEY_LOGIN_ACK=" + ack.result);
			// A successful auth-key login only starts the GPGS sign-in; unlike in LoginFunc, this
			// is not limited to Android or non-dev builds.
			if (ack.result == (int)GAME.ACK_RESULT.USER_LOGIN_SUCCESS)
			{
				YUI.Instance.Google.Login_GPGS();
				return length;
			}

			// The guest-limit box is shown in addition to the common failure steps below, not
			// instead of them.
			if (ack.result == (int)GAME.ACK_RESULT.USER_LOGIN_GUEST_LIMIT)
			{
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("97"), new Action<GameObject>(GameMain.Instance.Btn_CloseGame), false);
				AuthKey.RemoveAuthKey();
			}

			// Every non-success result reaches these steps: the login attempt is failed,
			// CheckAutoLogin is set, the stored key is removed and the user is logged out.
			if (NrAttemptLogin.IsAttemptLogin)
			{
				NrAttemptLogin.Instance.FailLogin();
			}

			TsPlatform.CheckAutoLogin = true;
			AuthKey.RemoveAuthKey();
			YUI.Instance.Logout();
			return length;
		}

		public static int LS_CREATE_USER_ACK(byte[] btBuffer, int iIndex)
        {
            object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(LS_CREATE_USER_ACK));
            LS_CREATE_USER_ACK ack = (LS_CREATE_USER_ACK)obj;

            // On success a message box is shown, and its callback _callbackAC presses the login
            // button.
            if( ack.i32result == (int)PROTOCOL.GAME.ACK_RESULT.USER_LOGIN_CREATE_USER_SUCCESS )
            {
                UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("45"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("46"), _callbackAC);

                // SaveID and SavePW are read from the account creation form, so this must come
                // before the CloseUIForm call below.
                UIAccountCreation uiAC = UIFormManager.Instance.GetUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (uiAC != null)
                {
                    UILogin uiLogin = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (uiLogin != null)
                        uiLogin.DoAfterAccountCreation(uiAC.SaveID, uiAC.SavePW);
					else
						Debug.LogError("login == null");
                }

				UIFormManager.Instance.CloseUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION");
			}
			else if (ack.i32result == (int)ACK_RESULT.USER_LOGIN_DUPLICATE_SAME_NAME ||
				ack.i32result == (int)ACK_RESULT.USER_LOGIN_CREATE_USER_ID_HAVE_SPACEBAR )
			{
				// 생성 실패
				UIAccountCreation accountCreation = UIFormManager.Instance.GetUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION", "UI Root (2D)", TsLoadRequest.LoadType.None);
				// The Unity bool conversion is false both for null and for a destroyed form. Any
				// other result is ignored without a message.
				if( accountCreation )
				{
					accountCreation.ShowErrorLabel();
				}
			}


            return iIndex;
        }


        public static int LS_LOGIN_SERVER_DATA_NFY(byte[] btBuffer, int iIndex)
        {
            LS_LOGIN_SERVER_DATA_NFY ack = (LS_LOGIN_SERVER_DATA_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(LS_LOGIN_SERVER_DATA_NFY));
            // UserID is set from the packet whatever the Result is.
            User.Instance.UserID = (long)ack.UserID;

			if ( ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_SUCCESS )
			{
				if ( !TsPlatform.IsEditor && TsPlatform.IsAndroid )
				{
					IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("User Login Complete");
				}

                if (ack.byNewUser == 1)
                {
					// Only a value of 1 sets IsNewUser; it is never reset here, so any other value
					// leaves the earlier setting unchanged.
					User.Instance.IsNewUser = true;
                }

				#region 접속

				// ok 로그인 으로 가는 길
				User.Instance.GameServerIP = TKMarshal.NEWString(ack.IP);
				User.Instance.GameServerPort = ack.port;
				// The game server connection starts before the auth key is checked, so it is
				// attempted even when the key turns out to be empty.
				BaseNet_Game.GetInstance().ConnectGameServer(User.Instance.GameServerIP, User.Instance.GameServerPort);

				// 성공
				string s = TKMarshal.NEWString(ack.AUTHKEY);
				// The key counts as present only when NEWString yields a non-empty string; an
				// empty key is handled as a failed login.
				if (s != string.Empty)
				{
					if (NrAttemptLogin.IsAttemptLogin)
					{
						NrAttemptLogin.Instance.SuccessLogin();
					}
					
					if (!TsPlatform.IsEditor && !TsPlatform.IsDev())
					{
						TsPlatform.Operator.DismissCircleProgreesDlg();
					}

					// The key is saved only on this path; every failure branch below removes the
					// stored key instead.
					AuthKey.SaveAuthKey(s);
				}
				else
				{
					// 실패 - 못찾음
					Debug.LogError("strAuthKey is null");
					if (NrAttemptLogin.IsAttemptLogin)
					{
						NrAttemptLogin.Instance.FailLogin();
					}
					
					YUI.Instance.Logout();
					AuthKey.RemoveAuthKey();

				}
				#endregion 

			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_restrict_Ban_user)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("26"), null);
				if (NrAttemptLogin.IsAttemptLogin)
				{
					NrAttemptLogin.Instance.FailLogin();
				}
				
				YUI.Instance.Logout();
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_restrict_delete_user)
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("27"), null);
				if (NrAttemptLogin.IsAttemptLogin)
				{
					NrAttemptLogin.Instance.FailLogin();
				}
				
				YUI.Instance.Logout();
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_AUTHKEY_EXPIRED)
			{
				UILogin login = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("28"), new Action<GameObject>(login.ReLogin), null, false);
				if (NrAttemptLogin.IsAttemptLogin)
				{
					NrAttemptLogin.Instance.FailLogin();
				}
				
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_SERVER_MAINTENANCE)
			{
				// Unlike the ban and delete branches, maintenance does not log out; it only fails
				// the attempt and removes the key.
				UILogin login	= UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("29"), null, false);
				if (NrAttemptLogin.IsAttemptLogin)
				{
					NrAttemptLogin.Instance.FailLogin();
				}
				
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_Login_impossible_auth_type)// 사용불가능한 인증
			{
				// The unusable-auth-type and guest-limit branches skip FailLogin and Logout; they
				// only show a message and remove the key.
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("99"), null);
				AuthKey.RemoveAuthKey();
			}
			else if (ack.Result == (int)GAME.ACK_RESULT.USER_LOGIN_GUEST_LIMIT)
			{
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("97"), new Action<GameObject>(GameMain.Instance.Btn_CloseGame), false);
				AuthKey.RemoveAuthKey();
			}
			else
			{
				// 실패
				Debug.LogError("unknown login fail : " + ack.Result);
				// Any result not matched above fails the attempt, logs out and removes the key.
				if (NrAttemptLogin.IsAttemptLogin)
				{
					NrAttemptLogin.Instance.FailLogin();
				}
				
				YUI.Instance.Logout();
				AuthKey.RemoveAuthKey();
			}

			return iIndex;
        }


        public static int LS_SERVER_LIST_NFY(byte[] btBuffer, int iIndex)
        {
            int length = 0;
            // length first holds the main packet's size, and each sub-packet is read right after
            // the bytes counted so far.
            LS_SERVER_LIST_NFY serverList = (LS_SERVER_LIST_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out length, typeof(LS_SERVER_LIST_NFY));

            int size = length;

            // Example: a 12-byte main packet with two 40-byte sub-packets reads at iIndex+12 and
            // iIndex+52 and returns 92. With subPacketCnt 0 it returns just the main size. The
            // sub-packets are read only to advance the size; their contents are discarded.
            for (int i = 0; i < serverList.subPacketCnt; i++)
            {
                object packet = ReceivePakcet.DeserializePacket(btBuffer, iIndex+size, out length, typeof(SERVER_LIST_SUB));
                size += length;
            }

            // Receiving the list also ends any attempt-login run through FailLogin.
            if (NrAttemptLogin.IsAttemptLogin)
            {
                NrAttemptLogin.Instance.FailLogin();
            }

            return size;
        }

		public static int LS_BLOCK_MODE_NFY( byte[] btBuffer, int iIndex )
		{
			int pkSize = 0;

			LS_BLOCK_MODE_NFY ack = (LS_BLOCK_MODE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out pkSize, typeof(LS_BLOCK_MODE_NFY));

			// BlockMode is the key into the restriction table. The message appears only when a row
			// exists, and that row's TextKey selects the text.
			NrTableRestriction restriction = NrTSingleton<TableRestriction>.Instance.Get(ack.BlockMode);
			if (restriction != null)
			{
				UILogin uiLogin = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
				UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("25"), NrTSingleton<TableTextBeforePatch>.Instance.GetText(restriction.TextKey), null, null, false);
			}

			// The attempt is failed and the key removed whether or not a restriction row was
			// found.
			if (NrAttemptLogin.IsAttemptLogin)
			{
				NrAttemptLogin.Instance.FailLogin();
			}

			AuthKey.RemoveAuthKey();
			return pkSize;
		}

	}



	public class BaseReceive : ReceivePakcet
	{
		public BaseReceive()
		{
		} //BaseReceive 생성자

		#region USEFUL METHOD

		/// <summary>
		/// 오른편 Trim
		/// </summary>
		public static string ExtendedTrim(string source)
		{
			// Example: "abc \0xyz" gives index 4, and Substring keeps "abc \0". TrimEnd with new
			// char[1], a single '\0', drops the terminator, and Trim leaves "abc". A null source
			// throws on IndexOf.
			string target = source;

			// Remove everything beyond the NULL terminator
			// Not only because it's unused, but because it might contain rubbish
			int nIndex = target.IndexOf('\0');
			// Without a terminator, the whole string is only trimmed of trailing '\0' and
			// whitespace.
			if (nIndex > -1)
			{
				target = source.Substring(0, nIndex + 1);
			}

			return target.TrimEnd(new char[1]).Trim();
		}

		public static long GetDueDate(long _time)
		{
			System.DateTime serverTime;
			serverTime = new System.DateTime();
			// The base is 1970-01-01 09:00 rather than midnight, with unspecified Kind, and it is
			// compared with the local DateTime.Now.
			System.DateTime LeadTime = new System.DateTime(1970, 1, 1, 9, 0, 0);

			serverTime = System.DateTime.Now;

			LeadTime = LeadTime.AddSeconds(_time);

			Debug.Log("LateTimeDateTime :" + LeadTime);

			// A tick is 100 ns, so dividing by 10,000,000 gives whole seconds, truncated toward
			// zero. Past times give negative values; for example, a due time 90.5 s after Now
			// gives 905000000 ticks, so 90.
			long gap = (LeadTime.Ticks - serverTime.Ticks) / 10000000;

			return gap;
		}
		/// <summary>
		/// Uses the same 09:00 base as GetDueDate, so both read a seconds value the same way;
		/// unlike the other helpers, it is an instance method.
		/// </summary>
		public System.DateTime GetDate(long _time)
		{
			System.DateTime LeadTime = new System.DateTime(1970, 1, 1, 9, 0, 0);
			LeadTime = LeadTime.AddSeconds(_time);
			return LeadTime;
		}

		#endregion

		#region CALL BACK FUNC

		/// <summary>
		/// Matches Action&lt;GameObject&gt;, so it can be passed as a message box callback. The
		/// GameObject argument is ignored, and nothing happens if the login form is not found.
		/// </summary>
		protected static void _callbackAC(UnityEngine.GameObject obj)
		{
			UILogin login = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (login != null)
			{
				login.BtnClick_Login();
			}
		}
		#endregion
	}// class BaseReceive
} //namespace PROTOCOL
