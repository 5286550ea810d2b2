/*
 * Shows the portrait and name of a chosen character card, taken from the character table, and
 * keeps an attached grid laid out after its children change.
 */
using UnityEngine;

public class UICharacterEquip : MonoBehaviour
{
	[SerializeField]
	private UISprite _selPortrait;
	[SerializeField]
	private UILabel _selName;
	[SerializeField]
	private UIGrid _uiGrid;
	
	public void SetInfo( UICharacterCard _charinfo )
	{
		NrTableCharInfo _tbinfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get( _charinfo.ActorID );
		
		if( _tbinfo != null )
		{
			_selPortrait.spriteName = _tbinfo.szPortraitpath;
			_selName.text = _tbinfo.strName;
		}
		
		if( _uiGrid != null )
		{
			_uiGrid.repositionNow = true;
		}
	}
	
	public void DestroyMyChild( GameObject obj )
	{
		Destroy( obj );
		RepositionGrid();
	}
	
	public void RepositionGrid()
	{
		if( _uiGrid != null )
		{
			_uiGrid.repositionNow = true;
		}
	}

	private void _DestroyAllChild()
	{
		// Destroy takes effect after the current frame, so the count and the child indices stay
		// valid for the whole loop.
		int iCount = _uiGrid.gameObject.transform.childCount;
		for(int i = 0; i < iCount; i++ )
		{
			Destroy( _uiGrid.gameObject.transform.GetChild(i).gameObject );
		}
	}
	
	private void _BtnClick_Close( GameObject obj )
	{
		_DestroyAllChild();
	}
}
