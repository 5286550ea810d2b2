/*
 * Plays the hero evolution cut-scene. StartDirectHeroEvolution hides the title panel, locks camera
 * zoom and drag, starts a white-out and arms a 3.433 s timer. UpdateForm then drives the sequence
 * each frame: when that timer fires it loads the grade star effect, and 0.4 s later it opens the
 * hero's talk box and sets _isAnimationEnd. That flag gates both the background button and
 * closing. Close hides the talk box and lifts the locks.
 */
using UnityEngine;
using MelreLix;
using foundation;
using System;

/// <summary>
/// 용병 진화 컷씬 
/// </summary>
public class UICutScene_HeroEvolution : UIForm
{
	/// <summary>
	/// Captured by StartDirectHeroEvolution: the kind drives the text lookup and the leader check,
	/// and the grade picks the star clip.
	/// </summary>
	private int _i32CharKind;
	private byte _byHeroGrade;

	private UIButton _btnBG;

	private TimesUtility.CDelayTime		_tHeroText	= new TimesUtility.CDelayTime();

	/// <summary>
	/// Set true only once the talk box is shown. Until then CallbackClose cancels closing and
	/// Btn_BG does nothing.
	/// </summary>
	private bool _isAnimationEnd;

	private EffectDirectAnimationEventFunction 	_aniEvent;

	private SFXEffect _starEffect;

	/// <summary>
	/// _tAnimationEndTime marks when the evolution animation counts as finished, 3.433 s after
	/// start, and triggers the star stage.
	/// </summary>
	private TimesUtility.CDelayTime		_tAnimationTime = new TimesUtility.CDelayTime();
	private TimesUtility.CDelayTime		_tAnimationEndTime = new TimesUtility.CDelayTime();

	#region override function

	public override void BindUIControls()
	{
		this.BindControl(ref _btnBG, "Btn_BG");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnBG, Btn_BG);
	}

	/// <summary>
	/// While the sequence is still running, clearing Closing cancels the pending close. Afterwards
	/// the form returns to the promotion sub-menu.
	/// </summary>
	public override void CallbackClose()
	{
		if(_isAnimationEnd == true)
		{
			NrTSingleton<UIHeroManagement_Manager>.Instance._onBackSubMenu_Promotion();
		}
		else
		{
			base.Closing = false;
		}
	}

	/// <summary>
	/// Undoes what StartDirectHeroEvolution changed: hides the talk box, refreshes the head look-at
	/// for a leader or non-leader kind, and re-enables zoom, drag and main drag.
	/// </summary>
	public override void Close()
	{
		base.Close();

		if(_starEffect != null)
		{
			UnityEngine.Object.Destroy(_starEffect);
		}
		
		UIHeroMessageBox kUIHeroMessageBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", "UI Root (2D)");
		kUIHeroMessageBox.HideMessage(TutorialManager.eMessageType.Max, false);

		bool isLeader = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind).IsLeader();
		NrTSingleton<UIHeroManagement_Manager>.Instance.RefreshHeadLookAt(isLeader);
		
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetUseZoomState(true);
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetUseDragState(true);
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetMainActiveDrag(true);
	}

	public override void UpdateForm()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.UpdateHeroEvolution();

		// Each timer is stopped as soon as it fires so its stage runs once. The star stage then
		// chains the 0.4 s text timer.
		if(_tAnimationEndTime.CheckTime() == true)
		{
			_tAnimationEndTime.Stop();

			_onStarEffect();
			_tHeroText.Set(0.4f);
			_tHeroText.Play();
		}
		
		if(_tHeroText.CheckTime() == true)
		{
			_tHeroText.Stop();
			
			// Kind maps to a hero code, the code to a hero list row, and that row's text type and
			// key give the line shown in the talk box.
			string szKey = NrTSingleton<TableCharInfo>.Instance.Get_HeroCodeTypeByKind(_i32CharKind);
			
			NrTableHeroList _neTbl = NrTSingleton<TableHeroList>.Instance.Get(szKey);
			string szText = NrTSingleton<TableText>.Instance.GetText(_neTbl.Text_type_name, _neTbl.Text_key_name);
		
			UIHeroMessageBox kUIHeroMessageBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
			kUIHeroMessageBox.SetMessage(szText, string.Empty, TutorialManager.eMessageType.Right, _i32CharKind, Char_Define.ePortraitExpression.none);

			UIPanelTitle kUIPanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if(kUIPanelTitle != null)
				kUIPanelTitle.Show();

			_isAnimationEnd = true;
		}
	}

	#endregion

	#region event function

	/// <summary>
	/// Does nothing until the sequence has finished. After that it hides itself, closes the form,
	/// and reopens the evolve menu with the camera on hero info.
	/// </summary>
	public void Btn_BG()
	{
		if(_isAnimationEnd == true)
		{
			_btnBG.gameObject.SetActive(false);
			Close();
			
			UIHeroMessageBox kUIHeroMessageBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", "UI Root (2D)");
			kUIHeroMessageBox.HideMessage(TutorialManager.eMessageType.Max, false);

			_tHeroText.Stop();

			NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_EVOLVE, true, false);

			NrTSingleton<UIHeroManagement_Manager>.Instance.SetCameraMove(UIHeroManagement_Manager.eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROINFO);
		}
		else
		{

		}
	}

	#endregion
	
	#region Func

	public void StartDirectHeroEvolution(int i32CharKind, byte byHeroGrade)
	{
		UIPanelTitle kUIPanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
		if(kUIPanelTitle != null && kUIPanelTitle.Visible == true)
			kUIPanelTitle.Hide();

		_isAnimationEnd = false;
		
		_i32CharKind = i32CharKind;
		_byHeroGrade = byHeroGrade;

		UIBattleFinish_ActionCamera kUIBattleFinish_ActionCamera = UIFormManager.Instance.OpenUIForm<UIBattleFinish_ActionCamera>("Battle_Normal_Finish_ActionCamera", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// The white-out is given _WhiteOutCallback, which asks the manager to check the hero
		// evolution model.
		kUIBattleFinish_ActionCamera.StartWhiteOut(_WhiteOutCallback);

		NGUITools.SetActive(_btnBG.gameObject, true);

		// A star effect left from an earlier run is destroyed and cleared, so LoadStarEffect
		// creates a new one that uses the current grade.
		if(_starEffect != null)
		{
			UnityEngine.Object.Destroy(_starEffect);
			_starEffect = null;
		}

		NrTSingleton<UIHeroManagement_Manager>.Instance.SetUseZoomState(false);

		NrTSingleton<UIHeroManagement_Manager>.Instance.SetUseDragState(false);
		
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetMainActiveDrag(false);

		_tAnimationEndTime.Set(3.433f);
		_tAnimationEndTime.Play();
	}

	void _WhiteOutCallback()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.CheckHeroEvolutionModel();
	}

	#endregion
	
	#region animation event function

	/// <summary>
	/// Sets up a loaded effect. It is detached from its parent, moved to the soldier's X and Z at a
	/// fixed height of 37.1, put on the VIEW_UI layer, and hooked to AnimationEventFunc.
	/// </summary>
	void _getHeroCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = null;
		sfxEffect.transform.localScale = new Vector3(0.005f ,0.005f ,0.005f );

		// 영웅의 중심으로 이펙트 옮김 Y좌표는 선의 높이
		Transform kTransform = NrTSingleton<UIHeroManagement_Manager>.Instance.GetSoldierTransform();
		if(kTransform != null)
		{
			Vector3 position = kTransform.position;
			position.y = 37.1f;
			sfxEffect.transform.position = position;
		}

        ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);
        // Queue 3016 is one below the star effect's 3017, so the stars draw over this effect.
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3016);

		_aniEvent = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if(_aniEvent != null)
		{
			_aniEvent.InitFunc(AnimationEventFunc);
		}

		_tAnimationTime.Set(4.17f);
		_tAnimationTime.Play();
	}

	// Animation Event
	public void AnimationEventFunc(EffectDirectAnimationEventFunction.EventType eventType)
	{
		// Direct1 moves the camera up, Direct2 moves it down, Direct3 shakes it and Direct4 shows
		// the stars. Any other event type is ignored.
		switch(eventType)
		{
			case EffectDirectAnimationEventFunction.EventType.Direct1:
				_cameraMove(true);
				break;
			case EffectDirectAnimationEventFunction.EventType.Direct2:
				_cameraMove(false);
				break;
			case EffectDirectAnimationEventFunction.EventType.Direct3:
				_cameraShake();
				break;
			case EffectDirectAnimationEventFunction.EventType.Direct4:
				_onStarEffect();
				break;
		}
	}

	void _cameraMove(bool isUp)
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetCameraForEvolution_Move(isUp);
	}

	void _cameraShake()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.SetCameraShake();
	}

	void _onStarEffect()
	{
		LoadStarEffect();
	}

	/// <summary>
	/// The first call creates FX_TWINKLE_STAR under this form, and StarCallback stores the result.
	/// Once _starEffect is set, later calls replay fx_ui_result_star06 from its start and
	/// reactivate it instead of creating another.
	/// </summary>
	public void LoadStarEffect()
	{
		if(_starEffect == null)
		{
			SFXEffect.BaseData kBaseData = EffectUtility.MakeEffectBaseData(this.UIObject, "FX_TWINKLE_STAR");
			SFXEffect sfxEffect = EffectManager.Instance.CreateEffect(kBaseData, StarCallback);
             sfxEffect.transform.localScale = Vector3.one;
		}
		else
		{
			string szAniName = string.Empty;

			szAniName = "fx_ui_result_star06";

			Animator component = _starEffect.Root3DGameObject.GetComponentInChildren<Animator>();

			if(component != null)
			{
				component.Play(szAniName, 0, 0);
			}

			_starEffect.gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// Parents the stars under the form, places them 180 units below its origin and picks the clip
	/// by grade. For example, grade 3 plays fx_ui_result_star03, and grade 0 falls back to
	/// fx_ui_result_star06.
	/// </summary>
	void StarCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = new Vector3(0, -180, 0);
		
		NGUITools.SetActive(sfxEffect.gameObject, true);

        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3017);

		_starEffect = sfxEffect;

		string szAniName = string.Empty;

		if (_byHeroGrade > 0)
		{
			szAniName = MelreLix.StringBuilder.StringFormat("fx_ui_result_star0{0}", new object[] { _byHeroGrade });
		}
		else
		{
			szAniName = "fx_ui_result_star06";
		}
			
		Animator component = sfxEffect.Root3DGameObject.GetComponentInChildren<Animator>();
		if(component != null)
		{
			component.Play(szAniName, 0, 0);
		}
	}

	#endregion
}
