/*
 * Builds one slot of the employ grid from a hero unlock unique: 0 makes an empty placeholder, 1 to
 * 9999 a clickable hero card, and 10000 or more a guide line, each held as a CEmploySlot.
 * SetEmploySlot tears down the previous slot first. Card clicks route from UIEmployCard through
 * _clickCard to the delegate set via OnClickCard.
 */
using UnityEngine;
using MelreLix;
using Teldetec.Memory;
using Teldetec.Framework;

public enum eEmploySlot
{
	eEmployEmpty	= 0,
	eEmployCard,
	eEmployLine,

	eEmployMax,
}

public class UIEmploySlot : MonoBehaviour
{
	#region CTRLs
	[SerializeField]
	private CEmploySlot				_tEmploySlot;	// 고용 Slot
	#endregion

	public	delegate void			DelegateClick( int iHeroKind );
	private	DelegateClick			_onClick;
	private	eEmploySlot				_SlotType;
	private	int						_UnlockUnique;

	private GameObject				_goEmploySlot;

	#region Properties

	// EmploySlot 속성
	public CEmploySlot EmploySlot
	{
		get
		{
			return _tEmploySlot;
		}
	}
	public DelegateClick	OnClickCard
	{
		set
		{
			_onClick	= value;
		}
	}
	public eEmploySlot		SlotType
	{
		get
		{
			return _SlotType;
		}
	}
	public int				UnlockUnique
	{
		get
		{
			return _UnlockUnique;
		}
	}

	#endregion // Properties
	
	#region Method

	// EmploySlot 초기화
	private void	_initEmploySlot()
	{
		// DestroyImmediate removes the old content at once. Afterwards Unity's overloaded null
		// check treats _tEmploySlot as null, so the build block below runs on every call.
		if(null != _goEmploySlot)
			DestroyImmediate(_goEmploySlot);

		if(null != _tEmploySlot)
			DestroyImmediate(_tEmploySlot);
	}

	public void	SetEmploySlot( int iHeroUnlockUnique )
	{
		if(iHeroUnlockUnique < 0)	return;

		_initEmploySlot();

		_UnlockUnique	= iHeroUnlockUnique;

		string strName	= string.Empty;

		if(null == _tEmploySlot)
		{
			if(iHeroUnlockUnique == 0)
			{	// 빈 슬롯
				_tEmploySlot	= gameObject.AddComponent<CEmploySlot>();
				// The added component lives on this object, so these lines reset the slot's own
				// transform rather than a child's.
				_tEmploySlot.transform.localScale		= Vector3.one;
				_tEmploySlot.transform.localPosition	= Vector3.zero;
				_SlotType							= eEmploySlot.eEmployEmpty;
				strName									= "EmploySlot(Clone)";
			}
			else if(iHeroUnlockUnique > 0 && iHeroUnlockUnique < 10000)
			{	// 잠긴 카드 슬롯
				// Removes this object's collider; the card enables its own collider in Set, and
				// clicks reach it through UIEmployCard.OnClick.
				Destroy(gameObject.GetComponent<BoxCollider>());

				_goEmploySlot		= ResourcesUtility.CreatePrefab("Mobile/UI/Controls/EmployCard", false);
				_goEmploySlot.transform.parent		= transform;
				_tEmploySlot	= _goEmploySlot.GetComponent<UIEmployCard>();
				_tEmploySlot.transform.localScale	= Vector3.one;
				_tEmploySlot.transform.localPosition= Vector3.zero;

				UIEmployCard tEmployCard	= _tEmploySlot as UIEmployCard;
				tEmployCard.CardClick			= _clickCard;

				NrTableHero_Unlock_Info tHeroUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo((short)iHeroUnlockUnique);
				if(null != tHeroUnlockInfo)
					strName	= tHeroUnlockInfo.strCharCode;

				_SlotType							= eEmploySlot.eEmployCard;
			}
			else if(iHeroUnlockUnique >= 10000)
			{	// 안내선
				_goEmploySlot		= ResourcesUtility.CreatePrefab("Mobile/UI/Controls/EmployLine", false);
				_goEmploySlot.transform.parent		= transform;
				_tEmploySlot	= _goEmploySlot.GetComponent<UIEmployLine>();
				_tEmploySlot.transform.localScale	= Vector3.one;
				_tEmploySlot.transform.localPosition= Vector3.zero;
				_SlotType							= eEmploySlot.eEmployLine;
				strName								= "EmploySlot(Clone)";
			}

			gameObject.name						= strName;
		}
		
		if(null == _tEmploySlot)
		{
			Debug.LogError("_tEmploySlot is NULL");
			return;
		}

		// The unlock unique itself is passed on, so a card stores it as the id its click reports.
		// For an empty slot, the base Set does nothing.
		_tEmploySlot.Set(iHeroUnlockUnique);
	}

	/// <summary>
	/// 카드 클릭 이벤트.
	/// </summary>
	private void	_clickCard( int i )
	{
		if(null != _onClick)
			_onClick(i);
	}
	
	#endregion // Method

}


/// <summary>
/// Base for every slot kind, with no-op virtual methods; used directly as the empty-slot component.
/// </summary>
public class CEmploySlot : MonoBehaviour
{
	#region Method

	/// <summary>
	/// 초기화.
	/// </summary>
	public virtual void		Initialize()
	{
	}

	/// <summary>
	/// 슬롯 셋팅.
	/// </summary>
	public virtual void		Set( int iSlotKind, int iSlotLineKind = 0 )
	{
	}
	#endregion // Method
}
