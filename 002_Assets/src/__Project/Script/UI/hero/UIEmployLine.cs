/*
 * Draws one connector piece between unlock cards. The value given to Set is split by two masks
 * into a background part and an employ part. Each part is looked up in the unlock manager for a
 * sprite name and a Z rotation.
 */
using UnityEngine;

public class UIEmployLine : CEmploySlot 
{
	[SerializeField]
	private UISprite _spriteLine;

	[SerializeField]
	private UISprite _spriteEmployLine;

	public override void Initialize ()
	{
	
	}
	
	public override void Set(int iLineKind, int iSlotLineKind = 0 )
	{
		// A zero background part leaves the background sprite unchanged, while a zero employ part
		// sets the empty sprite.
		int iLineBG		= (int)( iLineKind & 0x11110000 );
		int iLineKindID	= (int)( iLineKind & 0x22220000 );
		if( iLineBG > 0 )
		{
			UIHeroUnlockManager.stEmployLineInfo stLineInfo = UIHeroUnlockManager.Instance.GetLineInfo( iLineBG );
			this._spriteLine.spriteName = stLineInfo.strLineName;
			this._spriteLine.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, stLineInfo.fLineRotateZ ) );
		}

		if( iLineKindID > 0 )
		{
			UIHeroUnlockManager.stEmployLineInfo stLineInfo = UIHeroUnlockManager.Instance.GetLineInfo( iLineKindID );
			this._spriteEmployLine.spriteName = stLineInfo.strLineName;
			this._spriteEmployLine.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, stLineInfo.fLineRotateZ ) );
		}
		else
		{
			this._spriteEmployLine.spriteName = "Win_T_Empty";
		}

	}
}
