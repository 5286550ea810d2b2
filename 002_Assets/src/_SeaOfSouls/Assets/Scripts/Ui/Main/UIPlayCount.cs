using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;

public class UIPlayCount : UIForm
{
	public bool _isSkipClicked = false;
	public bool _isClickEvasion = false;
	bool _bBoss;
	GameObject _goFxGate;
	public GameObject goFxGate { get { return _goFxGate; } }
	UISprite _uiSprite_GateCount;
	long _i64GateCountNum = 0;
	long _i64WaitNextGateTime = 0;
	long _i64WaitGateStandardTime = 0;

	UIButton _uiSkipButton;
	UIButton _uiSkipEvasion;

	System.TimeSpan _StartSpan = new System.TimeSpan();
	MelreLix.TimesUtility.CDelayTime _fadeTime = new MelreLix.TimesUtility.CDelayTime();
	MelreLix.TimesUtility.CDelayTime _focusAddFxTime = new MelreLix.TimesUtility.CDelayTime();
	MelreLix.TimesUtility.CDelayTime _waitGateTime = new MelreLix.TimesUtility.CDelayTime();
	public override void BindUIControls()
	{	
		BindControl(ref _uiSprite_GateCount, "Sprite_Count");
        BindControl(ref _uiSkipButton,       "Btn_Skip");
        BindControl(ref _uiSkipEvasion,      "Btn_Evasion");
		BindControl(ref _uiAlarmLabel,		 "Label_Notify");
		BindControl(ref _uiAlarmSprite,		 "BG");

		if(_uiAlarmLabel != null)
		{
			_trParent = _uiAlarmLabel.transform.parent;
			CloseAlarm();
		}
	}

	
    
	public override void BindUIEvents()
	{
        BindEvent(_uiSkipButton, BtnClick_SKip);
        BindEvent(_uiSkipEvasion, BtnClick_Evasion);
	}
	Transform _trParent;
	UILabel _uiAlarmLabel;
	UISprite _uiAlarmSprite;
	public void OpenAlarm()
	{
	
		_uiAlarmSprite.color = new Color(0.2f,0.102f,0.011f,0.4235f);
		_uiAlarmLabel.color = new Color(1.0f,1.0f,1.0f,1.0f);
		 
		
		_uiAlarmSprite.gameObject.SetActive(true);
		_uiAlarmSprite.gameObject.SetActive(true);
		_trParent.gameObject.SetActive(true);
	}
	

	public void SetAlarmColor()
	{
		_uiAlarmSprite.color = new Color(0.2f,0.102f,0.011f,0.4235f);
		_uiAlarmLabel.color = new Color(1.0f,1.0f,1.0f,1.0f);
	}

	public void CloseAlarm()
	{
		_uiAlarmSprite.color = new Color(0.2f,0.102f,0.011f,0.4235f);
		_uiAlarmLabel.color = new Color(1.0f,1.0f,1.0f,1.0f);


		_uiAlarmSprite.gameObject.SetActive(true);
		_uiAlarmSprite.gameObject.SetActive(true);
		_trParent.gameObject.SetActive(false);
	}

	public override void Init()
	{
	}

	public override void Open()
	{
		base.Open();		
		StopNextGateCount();
    }

	public override void Close()
	{
		base.Close();
	}
	void Start()
	{
		_bBoss = false;
	}
  
	public override void UpdateForm()
	{
		if (_waitGateTime.CheckDotInterval())
        {
            long lElapsedTime = Define.GetTimeSpanByStartTime(_StartSpan, _i64WaitNextGateTime).Ticks;
			long lRemainTime = _i64WaitGateStandardTime - lElapsedTime;
			if (lRemainTime >= 0 )
			{
				
				lRemainTime /= 10000000;
				long lGateCount = lRemainTime % 60;
				
				if (_i64GateCountNum != lGateCount)
				{
					_i64GateCountNum = lGateCount;
					_uiSprite_GateCount.gameObject.SetActive(true);
					_uiSprite_GateCount.spriteName = MelreLix.StringBuilder.StringFormat("Bat_T_Num{0}Y", lGateCount);
				}
				
			}
			else
			{
				StopNextGateCount();
			}
		}


	
		{
			if (_fadeTime.CheckTime() == true)
			{
				_fadeTime.Stop();
				MelreLix.ScreenUtility.FadeOut(1.0f, _WarpReq);
				_focusAddFxTime.Set(0.36f);
				_focusAddFxTime.Play();
			}
		}

		if (_focusAddFxTime.CheckTime() == true)
		{
			_focusAddFxTime.Stop();
			Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

			if (null != focusActor)
			{
				SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(focusActor.gameObject, focusActor.Position, "FX_HERO_TAG");
				EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
			}
		}
	}

	
	void _WarpReq()
	{

		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP || User.Instance.eRoomType == eBattleRoomType.PVP_REPLAY)
		{
			Battle.Instance.BattleWaveWarpChar();
		}
		else
		{
			PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_REQ _req = Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_REQ>();
			_req.BattleRoomUnique = User.Instance.BattleRoomUnique;
			_req.ChangeMap = false;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_WAVE_WARP_REQ, _req);
			Core.Memory.ObjectPools.Release(_req);
		}

		if(_goFxGate!=null)
		{
			Destroy(_goFxGate);
			_goFxGate = null;
		}

		CameraBattle.Instance.SetDirectChangeCamera();
#if !UNITY_EDITOR
		if (User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_PVE)
		{
			MelreLix.ScreenUtility.FadeIn(1.3f);
		}
#endif 
	}

	public void Destory()
	{

		_bBoss = false;
	}
	public void OpenNextWaveGate(Vector3 warpPos)
	{
		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(this.gameObject, warpPos, "FX_STAGE_WARP");
		SFXEffect sfx = EffectManager.Instance.CreateEffect(baseData, _GateEffectCallback);
		if (null != sfx)
		{
			_goFxGate = sfx.gameObject;
		}
	}
	void _GateEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = EffectManager.Instance._goEffectGroup.transform;
		sfxEffect.name = "FX_STAGE_WARP";
		sfxEffect.transform.position = sfxEffect.baseData.Position;
	}

	public void StartNextGateCount(long time)
	{
		_i64WaitNextGateTime = 0;
		_i64WaitGateStandardTime = (long)(TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.BC_WAVE_COUNT).Value * System.TimeSpan.TicksPerSecond);

        _StartSpan = Define.GetTimeSpanWithSetUpTick(_i64WaitGateStandardTime, time, ref _i64WaitNextGateTime);

        _waitGateTime.SetDotInterval(0.1f);
		_waitGateTime.Play();
	}

	void StopNextGateCount()
	{
		_uiSprite_GateCount.spriteName = "Bat_T_Num0Y";
		_uiSprite_GateCount.gameObject.SetActive(false);
		_waitGateTime.Stop();
	}
	public void StartFade()
	{
		UIFormManager.Instance.EnableUITouch(false);
		_fadeTime.Set(0.5f);
		_fadeTime.Play();
	}


	public void FinishWave(bool bossWave, eWaveMoveType waveMoveType)
	{
		User.Instance.ZoneIndex = 1;	// 몬스터 처치 되는 도중에 Zone를 변경하면 [몬스터 이름표시]가 이상하게 나옴

		if (waveMoveType == eWaveMoveType.MOVE)
		{
			StopNextGateCount();
			_fadeTime.Set(0.5f);
			_fadeTime.Play();
		}
		_bBoss = bossWave;
		if (_bBoss)
		{
			UIBattle_Main uiMain = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");
			if (null != uiMain)
			{
				uiMain.ReleaseJoyStick();
			}
		}
	}

	public void StartBattle()
	{
		UIFormManager.Instance.EnableUITouch(true);
		if (User.Instance.IsBattletypeScenario() || User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_TUTORIAL))
		{
			Battle.Instance.StartBattle();
            UIBattle_Main uiMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
			if (null != uiMain)
			{
				User.Instance.BattleStartTimeTicks = COMMON_Type.GetCorrectTimeTicks();
				uiMain.SetStartTime();
			}

			List<Actor> actorAllys = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);

			if (null != actorAllys)
			{
				for (int i = 0; i < actorAllys.Count; ++i)
				{
					Actor actor = actorAllys[i];

					if(actor.PlayData.BattleSlot == 3 || actor.PlayData.BattleSlot == 4)
					{
						actor.MonoApu.ActionType = actor.MonoApu.SaveActionType;						
					}
				}
			}
		}
		else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID)
		{
			Battle.Instance.StartBattle();

			List<Actor> actorAllys = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);

			if (null != actorAllys)
			{
				for (int i = 0; i < actorAllys.Count; ++i)
				{
					Actor actor = actorAllys[i];
					if (actor.MonoApu != null)    // a raid whose units the battle server plays has no auto-play unit
						actor.MonoApu.ActionType = actor.MonoApu.SaveActionType;
				}
			}
		}

		UICharacters ic = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS");
		ic.StartBattle();
	}

	void _BattleWaveEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		// UI 2D
		Transform startTran = MelreLix.ScreenUtility.GetChild(sfxEffect.Root3DGameObject.transform, "fx_ui_battlestart");
		if(null != startTran)
		{
			startTran.gameObject.SetActive(false);
		}

		// UI 3D
		Transform waveTran = null;
		if (!_bBoss)
		{
			waveTran = MelreLix.ScreenUtility.GetChild(sfxEffect.Root3DGameObject.transform, "fx_ui_battlefanal");
			if (null != waveTran)
			{
				waveTran.gameObject.SetActive(false);
			}
		}
		else
		{
			waveTran = MelreLix.ScreenUtility.GetChild(sfxEffect.Root3DGameObject.transform, "fx_ui_battlewave");
			if (null != waveTran)
			{
				waveTran.gameObject.SetActive(false);
			}
		}
	}

	void _BattleStartEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		
		if (User.Instance.IsBattletypeScenario() || User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_TUTORIAL))
		{
			Battle.Instance.StartBattle();
			UIBattle_Main uiMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
			if (null != uiMain)
			{
				User.Instance.BattleStartTimeTicks = COMMON_Type.GetCorrectTimeTicks();
				uiMain.SetStartTime();
			}
		}
	}

	public void OnOffSkipBuotton(bool OnOff)
	{
        _uiSkipButton.gameObject.SetActive(OnOff);
	}

    private void BtnClick_SKip()
    {
        _isSkipClicked = true;
    }


    private void BtnClick_Evasion()
    {
        _isClickEvasion = true;
    }

    public void InitEvasion()
    {
        _isClickEvasion = false;
    }

    public void EvasiongButtonOff()
    {
        _uiSkipEvasion.gameObject.SetActive(false);
    }

}
