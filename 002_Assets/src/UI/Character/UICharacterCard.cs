/*
 * Displays one character card. SetChar stores the actor ID, hero serial number and inventory
 * value, then fills the portrait and name from the character table, or clears the card when the
 * actor ID is -1. A marker sprite shows member state through SetMemeber and a selected look
 * through SetSelected. When a card is deselected, SetSelected falls back to the member look.
 */
using UnityEngine;
using Teldetec.Memory;

public class UICharacterCard : MonoBehaviour
{
	[SerializeField] private UISprite	_uiSpriteCharacter;
	[SerializeField] private UISprite	_uiSpriteRank;	
	[SerializeField] private UILabel	_uiLabelName;
	[SerializeField] private UISprite	_uiSpriteMember;
	[SerializeField] private UILabel	_uiLabelLevel;
	[SerializeField] private bool		_bMember		= false;
	[SerializeField] private long		_i64HeroSerialNumber;
	[SerializeField] private int		_i16Inven		= 0;
	[SerializeField] private byte		_BattleSlot		= 0;
	[SerializeField] private int		_siActorID	= -1;	
	
	private string _strName			= string.Empty;

	public long HERO_SERIALNUMBER{ get { return _i64HeroSerialNumber; } set { _i64HeroSerialNumber = value; } }
	public int Inven{ get { return _i16Inven; } set { _i16Inven = value; } }
	public bool Member{ get { return _bMember; } }
	public int ActorID{ get { return _siActorID; } }
	public byte BattleSlot{ get{ return _BattleSlot; } set{ _BattleSlot = value; } }
	public string ChrName{ get { return _strName; } }

	private void Initialize()
	{
		NGUITools.SetActive( _uiSpriteRank.gameObject, false);
		_uiSpriteCharacter.spriteName = "none";
		_uiLabelName.text = string.Empty;
		_BattleSlot = 0;
	}
	
	/// <summary>
	/// UI에 셋팅.
	/// </summary>
	/// <param name = "_id">ID.</param>
	/// <param name = "_heroserialnumber">Hero serial number.</param>
	/// <param name = "inven">Inven.</param>
	public void SetChar( int _id, long _heroserialnumber, int inven )
	{
		_siActorID = _id;
		_i64HeroSerialNumber = _heroserialnumber;
		_i16Inven = inven;

		// -1 means an empty card: the rank sprite is hidden, the portrait is set to none, and the
		// name label and battle slot are cleared. The ID, serial number and inventory value are
		// still stored.
		if( _id == -1 )
		{
			Initialize();
			return;
		}

		NrTableCharInfo clInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get( _siActorID );
		_uiSpriteCharacter.spriteName =  clInfo.szPortraitpath;
		_strName = clInfo.strName;
	}

	public void SetMemeber( bool mode )
	{
		_bMember = mode;

		if( mode )
		{
			_uiSpriteMember.gameObject.SetActive(true);
		}
		else
		{
			_uiSpriteMember.gameObject.SetActive(false);
		}
	}	
	
	/// <summary>
	/// Selection reuses the member marker with another sprite. Deselecting shows the plain member
	/// sprite if the card is a member, and otherwise hides the marker.
	/// </summary>
	public void SetSelected( bool mode )
	{
		if( mode )
		{
			if( !_uiSpriteMember.gameObject.activeSelf ) _uiSpriteMember.gameObject.SetActive(true);
			_uiSpriteMember.spriteName = "menber02";
		}
		else
		{
			if( _bMember ) { SetMemeber(true); _uiSpriteMember.spriteName="menber"; }
			else { SetMemeber(false); }
		}
	}
	
	public void SetCenterObject( bool bIsCenter )
	{
	}
	
	public void BtnClick()
	{
	}	
	
	public void StartAni()
	{
	}
	
	public void SetCardLevel( int iLevel )
	{
		_uiLabelLevel.text = "Lv." + iLevel.ToString();
	}
}
