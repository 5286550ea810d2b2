using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;

/// <summary>The popup ("Popup_Skill_Reset") that asks whether to reset a hero's skill points: OK sends
/// GS_SKILL_POINT_RESET_REQ for the hero and waits for the answer (GS_SKILL_POINT_RESET_ACK closes it),
/// Cancel closes it.</summary>
public class UIHeroManagement_HeroSkill_Reset : UIForm
{
	private long _i64HeroID = 0;

	private UIButton _btOK = null;
	private UIButton _btCancel = null;

	public long HeroID
	{
		get { return _i64HeroID; }
	}

	public override void BindUIControls()
	{
		BindControl(ref _btOK, "Btn_OK");
		BindControl(ref _btCancel, "Btn_Cancel");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btOK, _onClickOK);
		BindEvent(_btCancel, _onClickCancel);
	}

	public void SetHeroID(long i64HeroID)
	{
		_i64HeroID = i64HeroID;
		SetButtonEnable(true);
	}

	public void SetButtonEnable(bool bEnable)
	{
		if (_btOK != null)
			_btOK.isEnabled = bEnable;
	}

	private void _onClickOK()
	{
		SetButtonEnable(false);

		GS_SKILL_POINT_RESET_REQ req = Core.Memory.ObjectPools.Acquire<GS_SKILL_POINT_RESET_REQ>();
		req.i64HeroID = _i64HeroID;
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SKILL_POINT_RESET_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}

	private void _onClickCancel()
	{
		Close();
	}
}
