using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area of the map's scenery that the battle camera's TsFadeRayCaster may fade out when it stands between
/// the camera and the heroes. Every area of the loaded map is in _ListArea; a battle stage clears the list
/// when it is left, since its map goes with it.
/// </summary>
public class CollisionArea : MonoBehaviour
{
	public static List<CollisionArea> _ListArea = new List<CollisionArea>();

	void Awake()
	{
		if (!_ListArea.Contains(this))
			_ListArea.Add(this);
	}

	void OnDestroy()
	{
		_ListArea.Remove(this);
	}
}
