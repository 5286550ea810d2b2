/*
 * Reply to using a pack item. It carries the item and count, money and hearts as current, added,
 * needed and after values, 20 item records, 5 action-power records and one separate item record.
 * The constructor creates every array element, so OnAcquire can reset each one in place without a
 * null check.
 */
using System;
using Core.Memory;
namespace PROTOCOL.GAME
{
//GS_USEPACKITEM_ACK
public class GS_USEPACKITEM_ACK : IPoolable
{
	public Int64 i64ItemUnique;
	public Int64 i64ItemNum;

	public Int64 i64CurMoney;// 현재가지고있는 물초
	public Int64 i64AddMoney;// 추가된 물초
	public Int64 i64NeedMoney;// 지워진 물초

	public Int64 i64CurHearts;
	public Int64 i64AddHearts;
	public Int64 i64NeedHearts;

	public Teldetec.COMMON.cl_ITEM_DATA[] ItemData = new Teldetec.COMMON.cl_ITEM_DATA[20];

	/// <summary>
	/// The ItemData loops use Length, but both loops here use the literal 5. Resizing this array
	/// needs the 5 changed in the constructor and in OnAcquire.
	/// </summary>
	public Teldetec.COMMON.ACTIONPOWER[] _ActionPower = new Teldetec.COMMON.ACTIONPOWER[5];

	public Int32 i32Result = -1;

	public Int64 i64AfterMoney;
	public Int64 i64AfterHearts;

	/// <summary>
	/// Separate item record outside the ItemData array, reset on its own at the end of OnAcquire.
	/// </summary>
	public Teldetec.COMMON.cl_ITEM_DATA _ItemData_HonorMedal = new Teldetec.COMMON.cl_ITEM_DATA();

	public GS_USEPACKITEM_ACK()
    {
        for (int i = 0; i < ItemData.Length; i++) { ItemData[i] = new Teldetec.COMMON.cl_ITEM_DATA(); }
        for (int i = 0; i < 5; i++) { _ActionPower[i] = new Teldetec.COMMON.ACTIONPOWER(); }
    }
	#region 메모리 풀링용 함수. 
	public void OnAcquire()
	{ 
		this.i64ItemUnique = 0;
		this.i64ItemNum = 0;
		this.i64CurMoney = 0;
		this.i64AddMoney = 0;
		this.i64NeedMoney = 0;
		this.i64CurHearts = 0;
		this.i64AddHearts = 0;
		this.i64NeedHearts = 0;
		for (int i = 0; i < ItemData.Length; i++)
		{
			this.ItemData[i].OnAcquire();
		}
		for (int i = 0; i < 5; i++)
		{
			this._ActionPower[i].OnAcquire();
		}
		this.i32Result = -1;
		this.i64AfterMoney = 0;
		this.i64AfterHearts = 0;
		this._ItemData_HonorMedal.OnAcquire();
	}
	
	public void OnRelease()
	{ 
	}
	#endregion 메모리 풀링용 함수. 
}

}
