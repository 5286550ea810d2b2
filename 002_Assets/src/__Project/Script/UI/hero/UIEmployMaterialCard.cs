/*
 * Shows one owned hero as a selectable material card. A pooled EmployCardInfo carries the hero
 * serial and a callback. SetMaterialInfo loads that hero from the inventory into the soldier card
 * and name label, and the select button then reports the hero ID to the callback.
 */
using UnityEngine;
using Teldetec.COMMON;

public class UIEmployMaterialCard : MonoBehaviour {

	public class EmployCardInfo : Core.Memory.IPoolable 
	{
		public long CharSerialNum;
		public UIEmployMaterialCard.DelegateClick OnClick;


		/// <summary>
		/// Resets the serial when the entry is taken from the pool, so SetMaterialInfo ignores a
		/// reused entry until a new serial is set.
		/// </summary>
		public void	OnAcquire()
		{
			CharSerialNum = 0;
		}

		public	void	OnRelease()
		{
			
		}
	}

	[SerializeField]
	private UISoldierCard _uiSoldierCard;				// Soldier Component

	[SerializeField]
	private UILabel       _lbSoldierName;				// Soldier  Name 	

	[SerializeField]
	private UIButton      _btnSelect;					// 선택 

	public delegate void DelegateClick( long i64CharSerialNum );
	private DelegateClick _onSelect;
	public DelegateClick OnSelect
	{
		set	{ this._onSelect = value; }
	}



	private clHeroInfo _clHeroInfo;


	/// <summary>
	/// A null entry, non-positive serial or missing hero returns early, which keeps the previous
	/// callback.
	/// </summary>
	public void	SetMaterialInfo( EmployCardInfo employCardInfo )
	{
		if( employCardInfo == null )
			return;

		if( employCardInfo.CharSerialNum <= 0 )
			return;

		// Clearing first keeps repeated calls from stacking handlers on the same button.
		_btnSelect.onClick.Clear();
		_btnSelect.onClick.Add( new EventDelegate( _onSelectHeroCard ) );


		if( _clHeroInfo == null )
			_clHeroInfo = new clHeroInfo();



		_clHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID( employCardInfo.CharSerialNum );
		if( _clHeroInfo == null )
			return;

		byte nBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber( eBattleStateType.eBattleStateType_SingleBattle, _clHeroInfo.i64HeroID );
		int  iHeroIndex = User.Instance.HerosInvetory.GetHeroIndexBySerialNumber( employCardInfo.CharSerialNum );

		// UI 세팅.
		_uiSoldierCard.SetCharacter( _clHeroInfo.Kind, _clHeroInfo.i64HeroID, nBattleSlot, (short)iHeroIndex, eUIPanelType.eUIPanelType_None );
		_uiSoldierCard.SetCardLevel();

		NrTableCharInfo charinfo = TableCharInfo.Instance.Get( _clHeroInfo.Kind );
		if( charinfo != null )
		{
			string szHeroName = charinfo.strName;
			_lbSoldierName.text = MelreLix.StringBuilder.StringFormat( "[ffc09a]{0}", szHeroName );
		}	
		else
		{
			_lbSoldierName.text = string.Empty; 
		}

		// UI Callback.
		this._onSelect = employCardInfo.OnClick;
	}

	public void SetGridData( object[] obj )
	{	
		// Only the second element is read; a missing or wrongly typed entry returns without
		// changing the card.
		EmployCardInfo employCardInfo =  ( obj[ 1 ] as EmployCardInfo );
		if( employCardInfo == null )
			return;

		SetMaterialInfo( employCardInfo );
	}


	/// <summary>
	/// Reports the ID of the hero loaded last; nothing is sent until a hero and a callback are both
	/// set.
	/// </summary>
	private void _onSelectHeroCard()
	{
		if( _onSelect != null && _clHeroInfo != null )
			_onSelect( _clHeroInfo.i64HeroID );
	}
}
