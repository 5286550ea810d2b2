using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blocking object of the battle map (a wall or gate that the heroes may not pass). Its collider stays off
/// while the map and the heroes are loaded and placed, and StartStage switches the colliders of all blocks of
/// the map on when the battle stage starts.
/// </summary>
public class BlockCheckCollision : MonoBehaviour
{
	private static List<BlockCheckCollision> _listBlock = new List<BlockCheckCollision>();

	void Awake()
	{
		_listBlock.Add(this);
		_SetCollider(false);
	}

	void OnDestroy()
	{
		_listBlock.Remove(this);
	}

	public static void StartStage()
	{
		for (int i = 0; i < _listBlock.Count; i++)
		{
			if (_listBlock[i] != null)
				_listBlock[i]._SetCollider(true);
		}
	}

	private void _SetCollider(bool bEnable)
	{
		Collider[] colliders = GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliders.Length; i++)
			colliders[i].enabled = bEnable;
	}
}
