/*
 * Watches the game-server connection through two callbacks registered on the update processor.
 * NetCheckUpdate reacts to a dropped socket by showing a reconnect prompt, and the prompt depends
 * on the current stage. PingCheckUpdate sends one timestamped GS_NET_CHECK_REQ after each
 * PingCheckStart. NetCheckUpdate also drives a single-battle timer started by StartBattleOutTime,
 * which either waits out a configured time or watches the socket, then hands over to
 * NrAttemptLogin. The dialogs lead to AttemptLogin, which starts an auto-login, or to
 * GoToStgLogin, which resets game state through ArrangeStage and moves to the login stage.
 */
using UnityEngine;
using PROTOCOL;
using foundation;

namespace PROTOCOL
{
	public class Net_GameCheck : foundation.NrTSingleton<Net_GameCheck>
	{
		public Teldetec.COMMON.COMMON_Type.ePingResponseType Type;


		/// <summary>
		/// Both checks are registered when the singleton is first built; the second AddUpdate
		/// argument is 0.0f for the network check and 10.0f for the ping.
		/// </summary>
		Net_GameCheck()
		{
			NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(NetCheckUpdate, 0.0f);
			NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(PingCheckUpdate, 10.0f);

			Type = Teldetec.COMMON.COMMON_Type.ePingResponseType.NONE;
		}

		~Net_GameCheck()
		{
			NrTSingleton<NrUpdaeProcessor>.Instance.DellUpdate(NetCheckUpdate);
			NrTSingleton<NrUpdaeProcessor>.Instance.DellUpdate(PingCheckUpdate);
		}

		/// <summary>
		/// Both flags stay off until the matching Start call, and each update turns its own flag
		/// off when it sees the socket down, so a new Start is needed after every disconnect.
		/// </summary>
		public bool IsNetCheckUpdate { get; set; }
		public bool IsPingChecUpdate { get; set; }

		protected long LastSendTicks { get; set; }

		public void NetCheckStart()
		{
			LastSendTicks = 0;
			IsNetCheckUpdate = true;
		}
		
		public void PingCheckStart()
		{
			LastSendTicks = Teldetec.COMMON.COMMON_Type.GetNowTimeTicks();
			IsPingChecUpdate = true;

			Type = Teldetec.COMMON.COMMON_Type.ePingResponseType.WAIT_RESPONSE;
		}

		void _ReleaseCircleProgreesDlg()
		{
			if (TsPlatform.IsEditor == false)
			{
				TsPlatform.Operator.DismissCircleProgreesDlg();
			}
			else
			{
                UIFormManager.Instance.EnableUITouch(true);
			}
		}

		public void PingCheckUpdate()
		{
			if (!IsPingChecUpdate) return;

			if(SendPacket.GetInstance().IsBlockSendPacket())
				return;

			if(BaseNet_Game.GetInstance().IsSocketConnected())
			{
				// A request goes out only while Type is WAIT_RESPONSE, and Type switches to
				// REQUEST at once, so each PingCheckStart yields at most one request; in this
				// class only PingCheckStart sets WAIT_RESPONSE again.
				if(Type == Teldetec.COMMON.COMMON_Type.ePingResponseType.WAIT_RESPONSE)
				{
					Type = Teldetec.COMMON.COMMON_Type.ePingResponseType.REQUEST;
					LastSendTicks = Teldetec.COMMON.COMMON_Type.GetNowTimeTicks();

					GAME.GS_NET_CHECK_REQ obj = Core.Memory.ObjectPools.Acquire<GAME.GS_NET_CHECK_REQ>();
					obj.Ticks = LastSendTicks;
					PROTOCOL.SendPacket.GetInstance().SendObject(GAME.ID.ePACKET_ID.GS_NET_CHECK_REQ, obj);
					// The pooled packet goes back to the pool as soon as SendObject returns, so
					// nothing may keep a reference to obj after this.
					Core.Memory.ObjectPools.Release(obj);
				}
			}
			else
			{
				IsPingChecUpdate = false;
			}
		}

		public void NetCheckUpdate()
		{
			// Runs before the enabled check, so the battle timer keeps working even while the
			// network check is off.
			_CheckBattleTime();

			if (IsNetCheckUpdate == false) return;

			if (BaseNet_Game.GetInstance().IsSocketConnected() == false)
			{
				IsNetCheckUpdate = false;

				// SetOtherUser arms this flag to suppress the dialogs for exactly one disconnect,
				// and the flag is consumed here.
				if (_isOtherUser)
				{
					_isOtherUser = false;
					return;
				}

				int eStage = InHouse.Framework.StageSystem.GetCurrentStageID();
				// Stages 8, 5 and 18 always get the reconnect prompt; 9, 10 and 11 get it only
				// once UIBattle reports the battle finished, so a disconnect in a running battle
				// shows nothing from this chain.
				if (eStage == 8 || eStage == 5 || eStage == 18)
				{
					UIFormManager.Instance.OpenSystemMsgBox(TableTextBeforePatch.Instance.GetText("35"), TableTextBeforePatch.Instance.GetText("85"), AttemptLogin, false);
					_ReleaseCircleProgreesDlg();
				}
				else if (eStage == 9 && UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish )
				{
					UIFormManager.Instance.OpenSystemMsgBox(TableTextBeforePatch.Instance.GetText("35"), TableTextBeforePatch.Instance.GetText("85"), AttemptLogin, false);
					_ReleaseCircleProgreesDlg();
				}
				else if (eStage == 10 && UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish)
				{
					UIFormManager.Instance.OpenSystemMsgBox(TableTextBeforePatch.Instance.GetText("35"), TableTextBeforePatch.Instance.GetText("85"), AttemptLogin, false);
					_ReleaseCircleProgreesDlg();
				}
				else if (eStage == 11 && UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish)
				{
					UIFormManager.Instance.OpenSystemMsgBox(TableTextBeforePatch.Instance.GetText("35"), TableTextBeforePatch.Instance.GetText("85"), AttemptLogin, false);
					_ReleaseCircleProgreesDlg();
				}


				// Stage 17 always asks to return to login, and stages 14 and 16 ask only once
				// UIBattlePVP is finished.
				bool bReturnToLogin = false;
				if (eStage == 17)
				{
					bReturnToLogin = true;
				}
				// PVP
				if (eStage == 14)
				{
					if (UIBattlePVP.Instance != null && UIBattlePVP.Instance.IsFinish) bReturnToLogin = true;
				}
				else if (eStage == 16)
				{
					if (UIBattlePVP.Instance != null && UIBattlePVP.Instance.IsFinish) bReturnToLogin = true;
				}

				if (bReturnToLogin)
				{
					UIMessageBox form = UIFormManager.Instance.FindUIForm<UIMessageBox>("MESSAGEBOX");
					if (form == null || form.gameObject.activeInHierarchy == false)
					{
						UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("1240"), TableTextBeforePatch.Instance.GetText("73"), AttemptLogin);
						_ReleaseCircleProgreesDlg();
					}
				}
			}
		}

		void _AutoLogin()
		{
            // Game time is frozen while the user chooses between retrying and going back to login;
            // ArrangeStage sets timeScale back to 1.
            Time.timeScale = 0.0f;
            UIFormManager.Instance.OpenMsgBox(TableTextBeforePatch.Instance.GetText("42"), TableTextBeforePatch.Instance.GetText("73"), AttemptLogin, GoToStgLogin);
		}

		public void AttemptLogin(GameObject obj)
		{
			NrAttemptLogin.Instance.StartAutoLogin(null);
		}

		public void ArrangeStage()
		{
			// The audio listener is moved to the scene root before actors, bullets and effects are
			// cleared, so it is not tied to an object those clears may remove.
			if (TsAudioManager.Instance.CurrentAudioListener != null && TsAudioManager.Instance.CurrentAudioListener.transform.parent != null)
			{
				TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
			}

			ActorManager.Instance.RemoveAll();
			BulletManager.Instance.RemoveAll();
			EffectManager.Instance.RemoveAll();

            User.Instance.m_EventTrigger.Episode = 1;
            NrTSingleton<NrChattingManager>.Instance.RemoveChattingBoxMessage();

            User.Instance.UserID = 0;

            User.Instance.UserInit();

			Time.timeScale = 1.0f;
			ViewUIManager.Instance.ViewCamera.depth = 2.0f;
			ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
			ViewUIManager.Instance.SetEnable_Camera(false);

			TutorialManager.Instance.InitTutorialManager();
			EventManager.Instance.InitEventManager();
			UIFormManager.Instance.DestroyUIFormAll();
			UIFormManager.Instance.CloseMsgBox(true);
            UIFormManager.Instance.CloseMsgBox(false);
			NrTSingleton<NrChattingManager>.Instance.Init();
			NrTSingleton<UIHeroManagement_Manager>.Instance.Init();
			System.GC.Collect();
		}

        public void GoToStgLogin(GameObject obj)
        {
			ArrangeStage();
			// With no battle reload pending, a scenario or tutorial room or stage 18 is popped off
			// the stage stack before the move to StgLogin.
			if (User.Instance.BattleReLaod.IsReLoad == false)
			{
				if (User.Instance.IsBattletypeScenario() == true || User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_TUTORIAL || InHouse.Framework.StageSystem.GetCurrentStageID() == 18)
				{
                    InHouse.Framework.StageSystem.PopStage();
				}
			}
			YUI.Instance.Logout();
			AuthKey.RemoveAuthKey();
			InHouse.Framework.StageSystem.MoveStage<GameStage.StgLogin>();
        }

        private bool _isOtherUser;
		public void SetOtherUser()
		{
			_isOtherUser = true;
		}

		MelreLix.TimesUtility.CDelayTime _cTime = new MelreLix.TimesUtility.CDelayTime();

		long _i64StartSingleBattleTime;
		long _i64SingleBattleCheckTime;
		bool _isConnectCheck;

		public void StartBattleOutTime(bool isConnectCheck)
		{
			// Scales the constant by 10,000,000, the number of 100-ns ticks in a second; a value
			// of 30 gives an allowed wait of 300,000,000 ticks.
			_i64SingleBattleCheckTime = TableCommon_Constant.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.SINGLE_BATTLE_WAIT_TIME) * 10000000L;
			_i64StartSingleBattleTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();

			_cTime.SetDotInterval(0.1f);
			_cTime.Play();

			_isConnectCheck = isConnectCheck;
		}

		public void StopBattleOutTime()
		{
			_cTime.Stop();
		}

		public void ApplicationPause(bool pauseStatus)
		{
            if (pauseStatus)
            {
                // Pausing restarts the wait from the pause moment, so time spent before the pause
                // no longer counts toward the timeout.
                _i64StartSingleBattleTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
                UIFormManager.Instance.OpenUIForm<UIBattle_Pause>("Pause_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
            }
		}

		void _CheckBattleTime()
		{
			if(_cTime.CheckDotInterval())
			{
				if( _isConnectCheck == false)
				{
					CheckSingleBattleConnect(false);
				}
				else
				{
					if(BaseNet_Game.GetInstance().IsSocketConnected() == false)
					{
						_cTime.Stop();

						NrAttemptLogin.Instance.StartAutoLogin(null);
						User.Instance.eLobbyEnterMsg = Teldetec.COMMON.eLobbyEnterMessage.BATTLE_NOCONNECTION;

					}
				}
			}
		}

		public void CheckSingleBattleConnect(bool autoLogin)
		{
			long i64Now = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
			// Remaining equals allowed minus elapsed. With 300,000,000 allowed and 310,000,000
			// elapsed, the result is -10,000,000 and the timeout fires, while exactly 0 still
			// counts as in time.
			long i64Rest = i64Now - (long)_i64StartSingleBattleTime;
			i64Rest = _i64SingleBattleCheckTime - i64Rest;
			
			if( i64Rest < 0)
			{
				_cTime.Stop();

				User.Instance.eLobbyEnterMsg = Teldetec.COMMON.eLobbyEnterMessage.SINGLE_NOCONNECTION_TIMEOUT;

				// autoLogin true forces the auto-login even with a live socket; otherwise normal
				// time resumes and the lobby room is requested with false.
				if( BaseNet_Game.GetInstance().IsSocketConnected() == false || autoLogin == true )
				{
					NrAttemptLogin.Instance.StartAutoLogin(null);
				}
				else
				{
					Time.timeScale = 1.0f;
					User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
				}
			}
		}
	}
}
