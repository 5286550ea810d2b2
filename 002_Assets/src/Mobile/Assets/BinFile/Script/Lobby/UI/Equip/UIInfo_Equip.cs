/*
 * Equipment info component whose Item_Sell and _Destroy do nothing.
 */
using UnityEngine;

public class UIInfo_Equip : MonoBehaviour
{
	public void Item_Sell()
	{
	}

	private void _Destroy()
	{
	}
}
