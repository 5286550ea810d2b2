/*
 * Hosts the wearable-item list dialog inside a UI form and decides how the dialog goes away. Init
 * creates and binds the dialog, wiring its hide-completion callback to Close and its
 * show-completion callback to ResetMoving. SetItemList records the panel side, opens the form,
 * places the dialog at a slot-indexed position and fills it. A left-side panel closes immediately.
 * A right-side panel starts the dialog's Hide, and _isMoving blocks further outer-area clicks
 * until the show callback or Close clears it.
 */
using UnityEngine;

public class UIHeroManagement_WearableItemList : UIForm
{
	UIHeroManagement_WearableItemList_Dlg		_UIHeroManagement_WearableItemList = null;
	UIButton									_btnOuterArea;

	UIHeroManagement_WearableItemList_Dlg.ePanelPosition _ePanelPosition;
	/// <summary>
	/// True while a right-side hide is under way. BtnClick_OuterArea ignores clicks until
	/// ResetMoving or Close clears it.
	/// </summary>
	bool _isMoving = false;

	/// <summary>
	/// Indexed by the equipment slot type cast to int in SetItemList. A slot value of 7 or more
	/// would throw IndexOutOfRangeException.
	/// </summary>
	Vector3[] _vecPos_WearableItemList = {
			new Vector3(505.13f, -90.84f, 0),
			new Vector3(612.9f, -90.84f, 0),
			new Vector3(719f, -90.84f, 0),
			new Vector3(821f, -90.84f, 0),
			new Vector3(923.4f, -90.84f, 0),
			new Vector3(1026.7f, -90.84f, 0),
			new Vector3(1132.2f, -90.84f, 0),
	};

	// ------------------------------------------------------------------------------------
	public override void BindUIControls()
	{
		BindControl( ref _btnOuterArea,				"Btn_OuterArea"				);
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOuterArea,						new EventDelegate.Callback(this.BtnClick_OuterArea));
	}

	public override void Init()
	{
		// An existing dialog object is reused if Init runs again, but its controls and callbacks
		// are rebound every time.
		if( _UIHeroManagement_WearableItemList == null )
		{
			_UIHeroManagement_WearableItemList = new UIHeroManagement_WearableItemList_Dlg();
		}

		_UIHeroManagement_WearableItemList.BindControls( this );
		_UIHeroManagement_WearableItemList.CallbackHide = new UIHeroManagement_WearableItemList_Dlg.DelegateCallbackHide(Close);
		_UIHeroManagement_WearableItemList.CallbackShow = new UIHeroManagement_WearableItemList_Dlg.DelegateCallbackHide(ResetMoving);
	}

	public void ResetMoving()
	{
		_isMoving = false;
	}

	public void BtnClick_OuterArea()
	{
		if( _isMoving ) return;

		if( _ePanelPosition == UIHeroManagement_WearableItemList_Dlg.ePanelPosition.ePosLeft )
		{
			Close();
		}
		else
		{
			_UIHeroManagement_WearableItemList.Hide();
			_isMoving = true;
		}
	}

	/// <summary>
	/// 해당 패널에 대한 아이템 리스트 보여주기
	/// </summary>
	/// <param name="heroinfo">영웅 정보</param>
	/// <param name="equipItemPosType">장비 슬롯 위치( 무기, 방어구 등 )</param>
	/// <param name="panelPosition">패널 위치 (왼쪽/오른쪽 )</param>
	/// <returns>장비 착용가능한 아이템이 하나라도 있으면 True</returns>
	public bool SetItemList( Teldetec.COMMON.clHeroInfo heroinfo, Teldetec.COMMON.eEQUIPITEM_POSTYPE equipItemPosType, UIHeroManagement_WearableItemList_Dlg.ePanelPosition panelPosition = UIHeroManagement_WearableItemList_Dlg.ePanelPosition.ePosLeft )
	{
		_ePanelPosition = panelPosition;
		// Open activates the dialog panel, scrolls it to the top and clears the move flag before
		// the list is filled. The result passes through from the dialog: true when at least one
		// item was listed.
		Open();
		_UIHeroManagement_WearableItemList.SetPosition( _vecPos_WearableItemList[ (int)equipItemPosType ] );
		return _UIHeroManagement_WearableItemList.SetItemList( heroinfo, equipItemPosType );
	}

	public override void Open()
	{
		base.Open();
		_UIHeroManagement_WearableItemList.Open();
		_UIHeroManagement_WearableItemList.Initialize();

		ResetMoving();
	}

	public override void Close()
	{
		base.Close();
		_UIHeroManagement_WearableItemList.CloseDelete();
		_isMoving = false;
	}

	public override void Hide()
	{
		// Same branching as BtnClick_OuterArea but without the _isMoving guard, so a repeated call
		// on the right side calls the dialog's Hide again.
		if( _ePanelPosition == UIHeroManagement_WearableItemList_Dlg.ePanelPosition.ePosLeft )
		{
			Close();
		}
		else
		{
			_UIHeroManagement_WearableItemList.Hide();
			_isMoving = true;
		}
	}

	public void SetPosition( Vector3 vecPos )
	{
		_UIHeroManagement_WearableItemList.SetPosition( vecPos );
	}
}
