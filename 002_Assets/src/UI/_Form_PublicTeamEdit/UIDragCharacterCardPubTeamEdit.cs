/*
 * Tracks a press on a character card. On each frame afterwards it removes any copy when the touch
 * is at or left of x 300 in UI space, and otherwise calls OnDragMouse for cards not marked as
 * members.
 */
using UnityEngine;

public class UIDragCharacterCardPubTeamEdit : MonoBehaviour
{
	private bool _bOnClick		= false;
	private GameObject _goClone = null;

	protected UIDragScrollView _DragScrollView;

	private UICharacterCard _uiParentCharacterCard = null;

	public UICharacterCard uiParentCharacterCard { get { return _uiParentCharacterCard; } set { _uiParentCharacterCard = value; } }
	
	void Start () 
	{
		_DragScrollView = GetComponent<UIDragScrollView>();
	}
	
	void Update () 
	{
		if( _bOnClick )
		{
			if( MelreLix.ScreenUtility.ScreenToUI(UICamera.lastTouchPosition).x <= 300.0f)
			{
				if( _goClone != null )
				{
					Destroy( _goClone );
				}
				
				return;
			}		

			if( this.gameObject.GetComponent<UICharacterCard>().Member == false )
			{
				OnDragMouse();
			}
		}
	}
	
	public void BtnClick_OnClick()
	{
		_bOnClick = true;
	}
	
	public void	OnDragMouse()
	{
	}
	
	public void BtnClick_OnRelease()
	{
	}
	
	public void OnClick()
	{
	}
}
