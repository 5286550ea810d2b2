/*
 * Slides a talk message box in from below and out again, with _Show preventing a double show or
 * hide; SetContorl must run first to bind the label and next button.
 */
using UnityEngine;

internal class HeroMessageBox : CMovePanel
{
	MoveableType _Type;

	private ImageTextForUILabel _labelWithImageText;

	private UIButton _buttonTalkNext;

	bool _Show;
	public HeroMessageBox(MoveableType type, float movespeed)
	{
		_Type = type;
		_fMoveSpeed = movespeed;
	}

	public Transform MoveMain
	{
		get
		{
			return _trMovePanel;
		}
	}

	public UIButton TalkNext
	{
		get
		{
			return _buttonTalkNext;
		}
	}

	public bool ACTIVE
	{
		get
		{
			if (_trMovePanel == null)
				return false;

			return _Show;
		}
	}

	public void SetContorl(UIForm form)
	{
		form.BindControl(ref _trMovePanel, _Type.ToString());

		if (_trMovePanel != null)
		{
			form.BindControl(_trMovePanel, ref _labelWithImageText, "Label_Talk");
			form.BindControl(_trMovePanel, ref _buttonTalkNext,		"Btn_TalkNext");

			_vTargerPos = _trMovePanel.localPosition;
			_vBasePos = _vTargerPos;

			// The base position lies 0.6 of the screen height below the bound position, e.g. 432
			// units lower at height 720.
			_vBasePos.y = _vBasePos.y - (Screen.height * 0.6f);

			base.HideDirect();
		}
	}

	public void BindUIEvent_TalkNext(UIForm form, EventDelegate.Callback callback)
	{
		form.BindEvent(_buttonTalkNext, callback);
	}

    public void ShowMessage(string message)
	{
		// The text updates on every call, but Show runs only when the box is not already shown.
		_labelWithImageText.SetMessage(message);

		if (_Show)
			return;

		_Show = true;

		Show();
	}

	public void HideMessage(bool bDirect)
	{
		if (_Show == false)
			return;

		_Show = false;

		// Hiding also deactivates the next button; nothing in this class turns it back on.
		_buttonTalkNext.gameObject.SetActive(false);

		if (bDirect)
			HideDirect();
		else
			Hide();
	}

	protected override void _Callback_MoveShow()
	{

	}

	protected override void _Callback_MoveHide()
	{
		Close();
	}
}
