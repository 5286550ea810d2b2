/// <summary>
/// Waits for whichever item-box cutscene plays, the plain random one or the box one, to finish its
/// effect. Execute looks up each form while it is null and checks the plain one first. When a
/// form's panel is active, it latches _bCheckStart, records which form it was in _bUseRandomBox,
/// and returns false. While neither panel is active it returns true. IsNext then waits on
/// IsEffectFinish of the recorded form.
/// </summary>
public class Action_TutorialStep_Cutscene_RandomBox : ITutorialStep
{
	private UICutScene_ItemRandom _cutscene_ItemRandom;
	private UICutScene_ItemRandomBox _cutscene_ItemRandomBox;
	private UIPanel _panel;
	private bool _bError;
	private bool _bCheckStart;
	private bool _bUseRandomBox;
	public Action_TutorialStep_Cutscene_RandomBox()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.아이템상자연출종료체크;
	}
	public void Init(string value1, string value2)
	{
		_cutscene_ItemRandom = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
		_cutscene_ItemRandomBox = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox");
		_bUseRandomBox = false;
	}
	public bool Execute()
	{
		if (_cutscene_ItemRandom == null)
		{
			_cutscene_ItemRandom = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
		}
		if (_cutscene_ItemRandom != null)
		{
			_panel = _cutscene_ItemRandom.UIObject.GetComponent<UIPanel>();
			if (_panel == null)
			{
				// A form without a UIPanel flags an error, but the box form is still checked
				// afterwards; IsNext ends the step on the error either way.
				_bError = true;
			}
			else if (NGUITools.GetActive(_panel.gameObject))
			{
				_bCheckStart = true;
				// If both panels are active, the plain cutscene wins because it is checked first
				// and returns here.
				_bUseRandomBox = false;
				return false;
			}
		}
		if (_cutscene_ItemRandomBox == null)
		{
			_cutscene_ItemRandomBox = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox");
		}
		if (_cutscene_ItemRandomBox != null)
		{
			_panel = _cutscene_ItemRandomBox.UIObject.GetComponent<UIPanel>();
			if (_panel == null)
			{
				_bError = true;
			}
			else if (NGUITools.GetActive(_panel.gameObject))
			{
				_bCheckStart = true;
				_bUseRandomBox = true;
				return false;
			}
		}
		return true;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			return true;
		}
		if (!_bCheckStart)
		{
			return false;
		}
		if (_bUseRandomBox)
		{
			if (_cutscene_ItemRandomBox == null)
			{
				return false;
			}
			if (_cutscene_ItemRandomBox.IsEffectFinish)
			{
				return true;
			}
		}
		else
		{
			if (_cutscene_ItemRandom == null)
			{
				return false;
			}
			if (_cutscene_ItemRandom.IsEffectFinish)
			{
				return true;
			}
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("아이템상자연출종료체크", new object[0]);
	}
}
