/*
 * A form whose only control, the Btn_Close button, is bound to this form's Close.
 */
using UnityEngine;

public class UIGradeBox : UIForm
{
	private UIButton _btnClose;

	public override void BindUIControls ()
	{
		base.BindControl<UIButton> (ref this._btnClose, "Btn_Close");
	}

	public override void BindUIEvents ()
	{
		base.BindEvent (this._btnClose, new EventDelegate.Callback (this.Close));
	}
}
