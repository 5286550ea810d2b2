/*
 * Brings in tagging to the sub hero in battle. Init opens the "CHARACTERS" form and spawns a
 * tag-button effect over its main portrait; the effect's creation callback starts a timer for the
 * effect's LifeTime. Execute waits for that timer, then calls SetActive_Tag, points an
 * Action_ShowUITargetPoint at the sub portrait and destroys the effect. After that, Execute and
 * IsNext follow the pointer.
 */
using UnityEngine;

public class Action_TutorialStep_EnableTagButton : ITutorialStep
{
	private bool _bError;
	private Action_ShowUITargetPoint _action;
	private UICharacters _UICharacters;
	private SFXEffect _effect;
	private bool _bEnableEffect;
	private string _strError = string.Empty;
	private MelreLix.TimesUtility.CDelayTime _timeEffectPlay = new MelreLix.TimesUtility.CDelayTime();
	public Action_TutorialStep_EnableTagButton()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.태그사용가능설정;
	}
	public void Init(string value1, string value2)
	{
		_UICharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (_UICharacters.PortMain == null)
		{
			_bError = true;
			_strError = "_UICharacters.PortMain is null !!!";
			return;
		}
		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(TutorialManager.Instance.TutorialParent, _UICharacters.PortMain.transform.position, "FX_UI_TAGBUTTONON");
		_effect = EffectManager.Instance.CreateEffect(baseData, new SFXEffect.CallBack(_callbackEffectCreate));
		_bEnableEffect = false;
	}
	public bool Execute()
	{
		bool result = true;
		if (_bError)
		{
			return false;
		}
		// _bEnableEffect flips to true once the timer completes, so the setup below runs one time
		// and later calls go to the pointer.
		if (!_bEnableEffect)
		{
			if (_timeEffectPlay.CheckTime())
			{
				_UICharacters.SetActive_Tag(true, false);
				if (_action == null)
				{
					_action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
				}
				_action.SetFindUI(_UICharacters.PortSub.gameObject);
				_action.PointRotate = 0f;
				_action.Init();
				_timeEffectPlay.Stop();
				UnityEngine.Object.Destroy(_effect);
				_effect = null;
				_bEnableEffect = true;
			}
			else
			{
				// While waiting, once DelayTime passes 0.5 the tag UI is switched on early if the
				// sub character object is not active in the hierarchy.
				if (_timeEffectPlay.DelayTime() > 0.5f && !_UICharacters.SubCharacter.gameObject.activeInHierarchy)
				{
					_UICharacters.SetActive_Tag(true, false);
				}
				return true;
			}
		}
		else if (_action != null)
		{
			result = _action.Execute();
		}
		return result;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			// Any leftover effect is destroyed before the Init error is logged and the step ends.
			if (_effect != null)
			{
				UnityEngine.Object.Destroy(_effect);
			}
			Debug.LogError(_strError);
			return true;
		}
		if (_action == null)
		{
			return false;
		}
		if (_action.IsNext())
		{
			if (_effect != null)
			{
				UnityEngine.Object.Destroy(_effect);
			}
			_action = null;
			return true;
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("전투중 보조영웅과 태그를 할 수 있도록 설정.", new object[0]);
	}
	private void _callbackEffectCreate(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = UnityEngine.Vector3.one;
		sfxEffect.transform.position = sfxEffect.baseData.Position;
		MelreLix.ShaderUtility.SetRenderQueue<UnityEngine.Renderer>(sfxEffect.gameObject, 3010);
		// The delay matches the effect's own LifeTime rather than a fixed value.
		_timeEffectPlay.Set(sfxEffect.baseData.LifeTime);
		_timeEffectPlay.Play();
	}
}
