/*
 * Runs timed reconnection attempts to the auth, game and battle servers from a GameObject created
 * on first access to Instance and kept across scene loads. StartAutoLogin, ConnectGameServer and
 * ConnectBattleServer each turn on one mode flag, set a countdown of 30, 30 or 15, and repeat a
 * connect call with InvokeRepeating. Update then polls the matching socket while the countdown
 * plays. On auth or game timeout, game state is reset through Net_GameCheck.ArrangeStage and a box
 * leads to login; a battle timeout restores the PVP lobby instead. Callbacks queued by the start
 * calls run in PostProcLoginCallback.
 */
using UnityEngine;
using PROTOCOL;
using System.Collections.Generic;
using foundation;

public class NrAttemptLogin : MonoBehaviour
{
	public const string NAME = "@NrAttemptLogin";

	static NrAttemptLogin _instance = null;
	public static NrAttemptLogin Instance
	{
		get
		{
            // Unity's overloaded equality makes a destroyed instance compare equal to null, so a
            // new GameObject is built after any of the destroy paths below.
            if (_instance != null) return _instance;
			GameObject obj = new GameObject(NrAttemptLogin.NAME, typeof(NrAttemptLogin));

			_instance = obj.GetComponent<NrAttemptLogin>();
			Object.DontDestroyOnLoad(obj);

			return _instance;
		}
	}

	/// <summary>
	/// Set by StartAutoLogin and ConnectGameServer and cleared by the success, failure, callback
	/// and login-stage paths; ConnectBattleServer leaves it unchanged.
	/// </summary>
	public static bool IsAttemptLogin;
	public static bool IsIntroTexture;

	EventDelegate.Callback _attemptLoginCallback;
	/// <summary>
	/// One countdown shared by all modes; Update does nothing while it is stopped, so stopping it
	/// ends polling even if a mode flag is still set.
	/// </summary>
	MelreLix.TimesUtility.CDelayTime _autoTime = new MelreLix.TimesUtility.CDelayTime();

	bool _isGameUpdate;
	bool _isAuthUpdate;
	bool _isBattleUpdate;

	UIReconnection _reConnection = null;

	List<EventDelegate> _attemptLoginCallbackList = new List<EventDelegate>();

	public void SuccessLogin()
	{
		TsPlatform.Operator.DismissCircleProgreesDlg();

		_autoTime.Stop();
		
		_isAuthUpdate = false;
		_isGameUpdate = false;
		_isBattleUpdate = false;

		IsAttemptLogin = false;
		_reConnection.Close();
		
		// With callbacks still queued the object is kept, so PostProcLoginCallback can run them;
		// that method destroys it after clearing the list.
		if (_attemptLoginCallbackList.Count == 0)
		{
			DestroyObject(this.gameObject);
		}
	}

	public void PostProcLoginCallback()
	{
		IsAttemptLogin = false;

		_isAuthUpdate = false;
		_isGameUpdate = false;
		_isBattleUpdate = false;

		_autoTime.Stop();
		_reConnection.Close();

		// With an empty list nothing is destroyed here, and the object stays until another path
		// removes it.
		if (_attemptLoginCallbackList.Count > 0)
		{
			for (int i = 0; i < _attemptLoginCallbackList.Count; ++i)
			{
				if (_attemptLoginCallbackList[i] != null)
				{
					_attemptLoginCallbackList[i].Execute();
				}
			}
			
			_attemptLoginCallbackList.Clear();

			DestroyObject(this.gameObject);
		}
	}

	public void FailLogin()
	{
		TsPlatform.Operator.DismissCircleProgreesDlg();

		UIIntroLogin form = UIFormManager.Instance.FindUIForm<UIIntroLogin>("Intro_Login");

		if (form != null && form.gameObject.activeInHierarchy == true)
		{
			UIFormManager.Instance.CloseUIForm<UIIntroLogin>("Intro_Login");
		}

		IsAttemptLogin = false;

		_autoTime.Stop();
		_reConnection.Close();

		_isAuthUpdate = false;
		_isGameUpdate = false;
		_isBattleUpdate = false;

		// Game state is reset before _GoLoginStage pops or switches the stage.
		NrTSingleton<Net_GameCheck>.Instance.ArrangeStage();

		_GoLoginStage(null);

		DestroyObject(this.gameObject);
	}

	public void StartAutoLogin(EventDelegate.Callback callback = null)
	{
		TsPlatform.Operator.ShowCircleProgreesDlg(false);

		User.Instance.IsAutoLogin = true;
		IsIntroTexture = true;

		IsAttemptLogin = true;

		_isAuthUpdate = true;
		_isGameUpdate = false;
		_isBattleUpdate = false;

		if (callback != null)
		{
			_attemptLoginCallbackList.Add(new EventDelegate(callback));
		}

		_reConnection = UIFormManager.Instance.OpenUIForm<UIReconnection>("RECONNECTION", TsLoadRequest.LoadType.None, "UI Root (2D)");

		// The first attempt runs 0.01 seconds after this call and then repeats every 10 seconds
		// until cancelled or the object is destroyed.
		_autoTime.Set(30.0f);
		_autoTime.Play();

		// InvokeRepeating and CancelInvoke look the method up by this string, so renaming
		// _SendAutoLogin breaks both without a compile error.
		InvokeRepeating("_SendAutoLogin", 0.01f, 10.0f);
	}

	public void ConnectGameServer(EventDelegate.Callback callback)
	{
		if (TsPlatform.IsEditor == false)
		{
			TsPlatform.Operator.ShowCircleProgreesDlg(false);

		}

		IsAttemptLogin = true;

		_isAuthUpdate = false;
		_isGameUpdate = true;
		_isBattleUpdate = false;

		if (callback != null)
		{
			_attemptLoginCallbackList.Add(new EventDelegate(callback));
		}

		_reConnection = UIFormManager.Instance.OpenUIForm<UIReconnection>("RECONNECTION", TsLoadRequest.LoadType.None, "UI Root (2D)");

		_autoTime.Set(30.0f);
		_autoTime.Play();

		InvokeRepeating("_ConnectGameServer", 0.01f, 10.0f);
	}

	public void ConnectBattleServer()
	{
		if (TsPlatform.IsEditor == false)
		{
			TsPlatform.Operator.ShowCircleProgreesDlg(false);

		}

		_isAuthUpdate = false;
		_isGameUpdate = false;
		_isBattleUpdate = true;

		// Battle mode uses a shorter countdown and a 5-second retry, and neither opens the
		// reconnection form nor touches IsAttemptLogin.
		_autoTime.Set(15.0f);
		_autoTime.Play();
		
		InvokeRepeating("_ConnectBattleServer", 0.01f, 5.0f);
	}

	void Update()
	{
		if (_autoTime.isPlay() == false)
        {
            return;
        }

		// The flags are tested independently, but each start method turns exactly one of them on.
		if (_isAuthUpdate)
		{
			_AuthUpdate();
		}
		
		if (_isGameUpdate)
		{
			_GameUpdate();
		}

		if (_isBattleUpdate)
		{
			_BattleUpdate();
		}
	}

	void _AuthUpdate()
	{
		_reConnection.AutoLogin(_autoTime.RestTime());

		// A connected auth socket still reporting IsDisConect does not count as success.
		if (IsAttemptLogin && PROTOCOL.BaseNet_Auth.GetInstance().IsSocketConnected() && !PROTOCOL.BaseNet_Auth.GetInstance().IsDisConect())
		{
			_isAuthUpdate = false;
			_autoTime.Stop();
			_reConnection.Close();

			// Stage 19 skips hiding the hero talk box and the game reset.
			if (InHouse.Framework.StageSystem.GetCurrentStageID() != 19)
			{
				UIHeroMessageBox form = UIFormManager.Instance.FindUIForm<UIHeroMessageBox>("HeroTalkBox");
				if (form != null)
				{
					form.HideMessage(TutorialManager.eMessageType.Max, true);
				}
				NrTSingleton<Net_GameCheck>.Instance.ArrangeStage();
			}
		}
		else if (_autoTime.CheckTime_RealTime())
		{
			_autoTime.Stop();
			_reConnection.Close();

			_isAuthUpdate = false;
			CancelInvoke("_SendAutoLogin");

			NrTSingleton<Net_GameCheck>.Instance.ArrangeStage();

			TsPlatform.Operator.DismissCircleProgreesDlg();

			// After an auth timeout the box offers only confirmation, which runs _GoLoginStage.
			UIFormManager.Instance.OpenMsgBox(TableTextBeforePatch.Instance.GetText("35"), TableTextBeforePatch.Instance.GetText("85"), _GoLoginStage);
		}
	}

	void _GameUpdate()
	{
		_reConnection.AutoLogin(_autoTime.RestTime());

		if (BaseNet_Game.GetInstance().IsSocketConnected())
		{
			_autoTime.Stop();

			// This branch leaves _reConnection open; SuccessLogin, PostProcLoginCallback and
			// FailLogin are the methods here that close it.
			_isGameUpdate = false;
			TsPlatform.Operator.DismissCircleProgreesDlg();
			CancelInvoke("_ConnectGameServer");
		}
		else if (_autoTime.CheckTime_RealTime())
		{
			_isGameUpdate = false;
			_autoTime.Stop();
			_reConnection.Close();

			CancelInvoke("_ConnectGameServer");
			
			TsPlatform.Operator.DismissCircleProgreesDlg();

			NrTSingleton<Net_GameCheck>.Instance.ArrangeStage();
			UIFormManager.Instance.OpenMsgBox(TableTextBeforePatch.Instance.GetText("35"), TableTextBeforePatch.Instance.GetText("85"), _GoLoginStage);
		}
	}
		
	void _BattleUpdate()
	{
		if (BaseNet_Battle.GetInstance().IsSocketConnected())
		{
			_autoTime.Stop();

			// The flag stays set, but Update returns early once _autoTime is stopped, so
			// _BattleUpdate is not called again.
			_isBattleUpdate = true;			
			TsPlatform.Operator.DismissCircleProgreesDlg();

			CancelInvoke("_ConnectBattleServer");
		}
		else if (_autoTime.CheckTime_RealTime())
		{
			_autoTime.Stop();
			_isBattleUpdate = false;
			CancelInvoke("_ConnectBattleServer");

			TsPlatform.Operator.DismissCircleProgreesDlg();

			UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("286"), 2.5f, 0.0f);
			UIPVP_LobbyBattleMatch pUIPVP_LobbyBattleMatch = UIFormManager.Instance.FindUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");

			// When the PVP match form is open it is closed and the PVP lobby forms and lobby
			// shadow are restored; otherwise only the escape handling runs with false.
			if (pUIPVP_LobbyBattleMatch != null && pUIPVP_LobbyBattleMatch.gameObject.activeInHierarchy == true)
			{
				pUIPVP_LobbyBattleMatch._onClose(true);
				UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
				UIFormManager.Instance.OpenUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN", TsLoadRequest.LoadType.None, "UI Root (2D)");
                QualityManager.Instance.ShowEnvironmentShadow(QualityManager.eShadow.BATTLE, false);
                QualityManager.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, true);
			}
			else
			{
				UIFormManager.Instance.GetKeyDownEscape(false);
			}

		}
	}
	
	void _GoLoginStage(GameObject obj)
	{
		// This room-type list is wider than the one in Net_GameCheck.GoToStgLogin, adding PVP, PVP
		// practice, pre-play, FromLevel and option-test rooms.
		if (User.Instance.BattleReLaod.IsReLoad == false)
		{
            if (User.Instance.IsBattletypeScenario() == true || User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true
                || User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PRE_PLAY || User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_TUTORIAL
				|| User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.FromLevel || User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.Type_GameOptionTest || InHouse.Framework.StageSystem.GetCurrentStageID() == 18)
				
			{
				InHouse.Framework.StageSystem.PopStage();
			}
		}

		YUI.Instance.Logout();
		AuthKey.RemoveAuthKey();

		InHouse.Framework.StageSystem.MoveStage<GameStage.StgLogin>();
		IsAttemptLogin = false;

		UIFormManager.Instance.CloseUIForm<UIIntroLogin>("Intro_Login");

		Object.Destroy(this.gameObject);
	}

	void _SendAutoLogin()
	{
		// Acts only while the auth socket is down; game and battle sockets are quit before the
		// auth socket restarts, so no older connection stays open during the new login.
		if (BaseNet_Auth.GetInstance().IsSocketConnected() == false)
		{
			User.Instance.IsAutoLogin = true;
			IsIntroTexture = true;

			BaseNet_Game.GetInstance().Quit();
			BaseNet_Battle.GetInstance().Quit();

			BaseNet_Auth.GetInstance().Quit();
			BaseNet_Auth.GetInstance().ConnectAuth();
		}
	}
	
	void _ConnectGameServer()
	{
		// Skipping a connected socket keeps the repeated invoke from reconnecting a live one;
		// address and port come from User.
		if (BaseNet_Game.GetInstance().IsSocketConnected() == false)
		{
			BaseNet_Game.GetInstance().ConnectGameServer(User.Instance.GameServerIP, User.Instance.GameServerPort);
		}
	}

	void _ConnectBattleServer()
	{
		if (BaseNet_Battle.GetInstance().IsSocketConnected() == false)
		{
			BaseNet_Battle.GetInstance().ConnectBattleServer(User.Instance.BattleServerIP, User.Instance.BattleServerPort);
		}
	}
}
