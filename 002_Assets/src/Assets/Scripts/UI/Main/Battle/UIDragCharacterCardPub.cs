/*
 * While the press flag set by BtnClick_OnClick is on, Update runs every frame. If the touch's UI x
 * is 300 or less, it destroys the dragged copy. Otherwise it disables scrolling, enables the drop
 * zone, and makes or moves a copy of this card under the UI root to the touch point.
 * BtnClick_OnRelease clears the flag, restores scrolling and removes the copy. Init must run
 * before a drag because _DropZone is dereferenced without a check.
 */
using UnityEngine;

public class UIDragCharacterCardPub : MonoBehaviour
{
	GameObject _targetPosition;
	GameObject _goClone;
	UIDragScrollView _uiDragScrollView;
	bool _bOnClick = false;
	BoxCollider _DropZone;
	void Start()
	{
		_uiDragScrollView = GetComponent<UIDragScrollView>();
		_targetPosition = NGUITools.GetRoot(gameObject);
	}

	public void Init(BoxCollider boxCollider)
	{
		_DropZone = boxCollider;
	}



	void Update()
	{
		if (_bOnClick == true)
		{
			if (MelreLix.ScreenUtility.ScreenToUI(UICamera.lastTouchPosition).x <= 300.0f)
			{
				Destroy(_goClone);
			}
			else
			{
				OnDragCharacterCard();
			}
		}
	}

	void OnDragCharacterCard()
	{

		if (_uiDragScrollView != null)
		{
			_uiDragScrollView.enabled = false;
		}

		_DropZone.enabled = true;

		if (_goClone == null)
		{
			_goClone = NGUITools.AddChild(_targetPosition, this.gameObject);
			// The copy's collider is switched off so touches keep reaching the original card's
			// collider rather than the copy under the finger.
			_goClone.GetComponent<BoxCollider>().enabled = false;
		}

		_goClone.transform.localPosition = MelreLix.ScreenUtility.ScreenToUI(UICamera.lastTouchPosition);
	}

	public void OnClick()
	{
	}

    public void BtnClick_OnClick()
    {
        _bOnClick = true;
    }

    public void BtnClick_OnRelease()
    {
        _bOnClick = false;

        if (_uiDragScrollView != null)
        {
            _uiDragScrollView.enabled = true;
            _uiDragScrollView.scrollView.UpdatePosition();
        }
        Destroy(_goClone);
    }

	void OnDragEnd()
	{
		_DropZone.enabled = false;
	}
}
