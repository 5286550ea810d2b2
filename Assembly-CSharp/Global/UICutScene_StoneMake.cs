using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// The cut-scene of a stone made at the smithy ("Lobby_Direct_StoneMake"): a stone composed up (kind 0) or
/// dismantled down (kind 1). It shows the new stone and how many were got, then closes and opens the item's
/// explanation with that count.
/// </summary>
public class UICutScene_StoneMake : UIForm
{
	public const float SCENE_TIME = 2.0f;

	private UILabel _lbItemName = null;
	private UILabel _lbItemCount = null;

	private ITEM _clItem = new ITEM();
	private long _i64UserID = 0;
	private int _i32AckResult = 0;
	private long _i64AddCount = 0;
	private int _i32Kind = 0;

	public ITEM Item { get { return _clItem; } }
	public long AddCount { get { return _i64AddCount; } }
	public int Kind { get { return _i32Kind; } }
	public int AckResult { get { return _i32AckResult; } }

	public override void BindUIControls()
	{
		BindControl(ref _lbItemName, "Label_ItemName");
		BindControl(ref _lbItemCount, "Label_ItemCount");
	}

	public void StartDirectItemGet(cl_ITEM_DATA clItemData, long i64UserID, int i32Result, long i64AddCount, int i32Kind)
	{
		if (clItemData == null || clItemData.clItem == null)
			return;

		_clItem.AddItem(clItemData.clItem);
		_i64UserID = i64UserID;
		_i32AckResult = i32Result;
		_i64AddCount = i64AddCount;
		_i32Kind = i32Kind;

		if (_lbItemName != null)
			_lbItemName.text = _clItem.i32ItemUnique.ToString();
		if (_lbItemCount != null)
			_lbItemCount.text = MelreLix.StringBuilder.StringFormat("x{0}", i64AddCount);

		CancelInvoke("_finishScene");
		Invoke("_finishScene", SCENE_TIME);
	}

	private void _finishScene()
	{
		Close();

		UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiItemExplain != null)
			uiItemExplain.SetItemInfoByItemUnique(_clItem.i32ItemUnique, _i64AddCount);
	}
}
