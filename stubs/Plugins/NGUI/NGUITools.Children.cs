// Stand-in for NGUI's NGUITools (the members the battle and camp screens add): emptying a grid of its slots, adding a child
// made from a prefab named by its resource path.
using UnityEngine;

public static partial class NGUITools
{
	/// <summary>Destroys every slot (child) of the grid and has it lay itself out again.</summary>
	public static void RemoveSlot(UIGrid grid)
	{
		if (grid == null)
			return;
		for (int i = grid.transform.childCount - 1; i >= 0; --i)
			Destroy(grid.transform.GetChild(i).gameObject);
		grid.repositionNow = true;
	}

	/// <summary>Loads the prefab at the resource path and adds a copy of it under the parent.</summary>
	public static GameObject AddChild(GameObject parent, string prefabPath)
	{
		return AddChild(parent, Resources.Load<GameObject>(prefabPath));
	}
}
