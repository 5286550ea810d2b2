/*
 * Builds one plain lobby notification entry: the constructor creates the ContentView_InfoNormal
 * prefab under the given parent, resets its local position and scale, then binds the prefab's
 * UIContentViewInfo_Normal component and fills it from the notification data. _bInitialize is set
 * only after the prefab loads, and every later method returns early without it. Clicking the entry
 * ends in OnEnterNormal, which opens the magic box building for a MAGICBOX notice and does nothing
 * for any other notice type.
 */
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL.GAME;

public class ContentView_Normal
{
	GameObject			_objViewInfo;
	UIContentViewInfo_Normal _contentViewInfoNormal;

	bool				_bInitialize;

	//==========================================
	public ContentView_Normal( UIForm form, ContentsNotificationData notificationData, UnityEngine.Transform parent )
	{
		if ( null != _objViewInfo )
			return;

		_bInitialize	= false;
		_objViewInfo		= MelreLix.ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/ContentView_InfoNormal", false );
		if( _objViewInfo == null )
			return;

		// Local position and scale are reset after parenting so the entry sits at the parent's
		// origin at unit size, whatever transform the prefab was stored with.
		_objViewInfo.transform.parent			= parent;
		_objViewInfo.transform.localPosition	= Vector3.zero;
		_objViewInfo.transform.localScale		= Vector3.one;

		_bInitialize	= true;

		BindControls( form );
		BindEvents( form );

		_setInfo( notificationData );
	}

	//==========================================
	public GameObject ObjViewInfo
	{
		get { return _objViewInfo; }
	}

	//==========================================
	/// <summary>
	/// 필요한 컨트롤 가져올때 사용
	/// </summary>
	/// <param name="form"></param>
	public void BindControls( UIForm form )
	{
		if( false == _bInitialize )
			return;

		_contentViewInfoNormal = _objViewInfo.GetComponent<UIContentViewInfo_Normal>();
		if ( _contentViewInfoNormal == null )
		{
			Debug.LogError( "InvenEquipItemInfo :: UIInventory_Item is Null !! " );
			return;
		}
		// This handler only lasts until _setInfo runs later in the constructor and replaces it
		// with OnEnterNormal.
		_contentViewInfoNormal.Click = _onClickLink;
	}

	//==========================================
	/// <summary>
	/// 클릭 이벤트
	/// </summary>
	public void _onClickLink( UIContentViewInfo_Normal ViewInfo )
	{
		Debug.LogError( ViewInfo.ContentNotice );
	}

	//==========================================
	/// <summary>
	/// 이벤트 셋팅
	/// </summary>
	/// <param name="form"></param>
	public void BindEvents( UIForm form )
	{
		if( false == _bInitialize )
			return;

		if ( _contentViewInfoNormal == null )
			return;
	}

	//==========================================
	/// <summary>
	/// 데이타 초기화 
	/// </summary>
	public void Init()
	{
		if( false == _bInitialize )
			return;

		if ( _contentViewInfoNormal == null )
			return;
	}

	//==========================================
	private void _setInfo( ContentsNotificationData notificationData )
	{
		if ( _contentViewInfoNormal == null )
			return;

		_contentViewInfoNormal.SetContentViewInfo( notificationData );
		_contentViewInfoNormal.Click = OnEnterNormal;
	}

	//==========================================
	public void OnEnterNormal( UIContentViewInfo_Normal ViewInfo )
	{
		// The notice type was copied into the view by SetContentViewInfo from the notification
		// data.
		COMMON_Type.eCONTENTNOTICE eContentNotice = ViewInfo.ContentNotice;

		switch( eContentNotice )
		{
			case COMMON_Type.eCONTENTNOTICE.MAGICBOX:
			{
				UILobby.Instance.OpenIndoor( Define.eBuildingType.Square_MagicBok, eENTERCONTENT.PUSH_ENTER, true );
			}
			break;
		}
	}
}
