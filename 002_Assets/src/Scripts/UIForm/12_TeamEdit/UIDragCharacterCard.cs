/*
 * Lets a character card be dragged out of a list. After a press, Update follows the touch every
 * frame and OnDragMouse keeps a copy of the card under the UI root at the touch point.
 * BtnClick_OnRelease removes that copy and restores list scrolling. Update skips cards whose
 * Member flag is set.
 */
using UnityEngine;

public class UIDragCharacterCard : MonoBehaviour
{
	private GameObject		_targetPosition;
	private bool			_bOnClick		= false;
	private bool			_bOnDrag		= false;

	private GameObject		_goClone			= null;

	protected UIDragScrollView _DragScrollView;

	private UICharacterCard _uiParentCharacterCard = null;

	public UICharacterCard uiParentCharacterCard { get { return _uiParentCharacterCard; } set { _uiParentCharacterCard = value; } }

	//	Use this for initialization
	void Start () 
	{
		_DragScrollView = GetComponent<UIDragScrollView>();
		_targetPosition = NGUITools.GetRoot(gameObject);
	}
	
	//	Update is called once per frame
	void Update () 
	{
		if( _bOnClick )
		{
			// A touch at or left of x 300 in UI space removes the copy and skips dragging for this
			// frame, while the press flag stays set.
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
		_bOnDrag = true;
		
		if( _DragScrollView != null )
		{
			// Disabled so the same drag does not also scroll the list; it is enabled again on
			// release.
			_DragScrollView.enabled = false;
		}
		
		if( _goClone == null )
		{
			// The copy is created only once per drag, and later frames just move it.
			_goClone = NGUITools.AddChild( _targetPosition, this.gameObject );
			
			_goClone.GetComponent<BoxCollider>().size = new Vector3 ( 5.0f, 5.0f, 1.0f );
			_goClone.GetComponent<UICharacterCard>().Inven = this.gameObject.GetComponent<UICharacterCard>().Inven;
			_goClone.GetComponent<UICharacterCard>().HERO_SERIALNUMBER = this.gameObject.GetComponent<UICharacterCard>().HERO_SERIALNUMBER;
		}
		
		_goClone.transform.localPosition = MelreLix.ScreenUtility.ScreenToUI(UICamera.lastTouchPosition);
		
		UIButtonColor _buttonColor = _goClone.GetComponent<UIButtonColor>();
		if( _buttonColor != null )
		{
			_buttonColor.defaultColor = this.gameObject.GetComponent<UIButtonColor>().defaultColor;
		}
	}
	
	public void BtnClick_OnRelease()
	{
		_bOnDrag = false;
		_bOnClick = false;
		
		if( _DragScrollView != null )
		{
			_DragScrollView.enabled = true;
		}
		
		if( _goClone != null )
		{
			Destroy( _goClone );
			_goClone = null;
		}
	}
	
	public void OnClick()
	{
	}
}
