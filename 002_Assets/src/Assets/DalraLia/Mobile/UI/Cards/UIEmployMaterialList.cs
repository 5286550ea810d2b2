/*
 * Shows a scrollable popup of hero cards built from a list of character serial numbers, and passes
 * the serial of a clicked card to a caller-supplied callback before closing itself. The card
 * prefab is loaded in Init, which BindUIEvents calls. Open resets the scroll bar and rewires the
 * close button. SetEmployMaterialList rebuilds the grid rows, and each row's click comes back
 * through OnSelectEmployMaterialHero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIEmployMaterialList : UIForm
{	
	public delegate void DelegateSelectHero(long i64CharSerialNum);
	
	private ScrollGrid.CustomGrid _gridHeroList;
	private UIScrollViewEx _svHeroList;
	private UIScrollBar _scrollBar;
	
	private UIButton _btnClose;
	
	/// <summary>
	/// Set through OnSelectHero. While it is null, clicking a card does nothing and the popup stays
	/// open.
	/// </summary>
	private DelegateSelectHero _onSelectHero;
	private GameObject _objListItem;
	
	/// <summary>
	/// Handed to the grid as its backing list. Its Count decides how many old rows the next
	/// SetEmployMaterialList removes.
	/// </summary>
	private List<object> _listMaterial = new List<object>();
	
	public DelegateSelectHero OnSelectHero { set {_onSelectHero = value;} }
	
	public UIEmployMaterialList()
	{
	}
	
	public override void BindUIControls()
	{
		BindControl(ref _btnClose, "Btn_Close");
		
		BindControl(ref _gridHeroList, "Grid_Sol");
		BindControl(ref _svHeroList, "Scroll View_SolList");
		BindControl(ref _scrollBar, "Scroll Bar_ItemList");
	}
	
	public override void BindUIEvents()
	{
		BindEvent(_btnClose, Close);
		
		// Init uses _gridHeroList, so it must run after BindUIControls has bound that control.
		Init();
	}
	
	public override void Init()
	{
		base.Init();
		
		_objListItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/EmployMaterialCard") as GameObject;
		_gridHeroList.enabled = true;
	}
	
	public override void Open()
	{
		base.Open();
		
		_scrollBar.value = 0f;
		
		// Clearing first keeps OnClose registered once, however many times Open is called.
		_btnClose.onClick.Clear();
		_btnClose.onClick.Add(new EventDelegate(OnClose));
	}
	
	void OnClose()
	{
		base.Close();
	}
		
	public void Initialize()
	{
	}
	
	/// <summary>
	/// Returns false and leaves the current rows in place for a null or empty list. Otherwise it
	/// replaces the rows. For example, three serials become three EmployCardInfo rows, inserted at
	/// index 0, and the view is centred on the first row.
	/// </summary>
	public bool SetEmployMaterialList(List<long> listSerialNumber)
	{
		if( listSerialNumber == null || listSerialNumber.Count <= 0 )
			return false;
		
		_gridHeroList.RemoveRange(0, _listMaterial.Count);
		
		List<object> list = new List<object>();
		for (int i = 0; i < listSerialNumber.Count; ++i)
		{
			UIEmployMaterialCard.EmployCardInfo info = new UIEmployMaterialCard.EmployCardInfo();
			info.CharSerialNum = listSerialNumber[i];
			info.OnClick = OnSelectEmployMaterialHero;
			
            list.Add(info);
        }
		
		_gridHeroList.Init(_listMaterial, _objListItem);
        _gridHeroList.InsertRange(0, list);
		
		_gridHeroList.CenterOnTarget(0,true);
		
		return true;
	}
	
	/// <summary>
	/// Serials of zero or below are ignored. The popup closes only after a callback has received
	/// the serial.
	/// </summary>
	void OnSelectEmployMaterialHero(long i64HeroID)
	{
		if (i64HeroID <= 0) return;
		
		if (_onSelectHero != null)
		{
			_onSelectHero(i64HeroID);
			OnClose();
		}
	}
}
