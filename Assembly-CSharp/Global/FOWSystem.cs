using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fog of war of the 3 vs 3 PvP map: the map's bushes (objects tagged "Bush") hide the heroes standing in
/// them. InitBushUnique numbers the bushes of the loaded map from 1 when the stage makes its battle UI, and
/// ClearBushList forgets them when the stage is left.
/// </summary>
public class FOWSystem : MonoBehaviour
{
	public const string BUSH_TAG = "Bush";

	private static FOWSystem _instance = null;
	public static FOWSystem instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("FOWSystem").AddComponent<FOWSystem>();
			}
			return _instance;
		}
	}

	private Dictionary<GameObject, int> _dicBushUnique = new Dictionary<GameObject, int>();

	public void InitBushUnique()
	{
		// Cleared first so the bushes of the last map keep no numbers.
		_dicBushUnique.Clear();
		GameObject[] bushes = GameObject.FindGameObjectsWithTag(BUSH_TAG);
		for (int i = 0; i < bushes.Length; i++)
			_dicBushUnique[bushes[i]] = i + 1;
	}

	public void ClearBushList()
	{
		_dicBushUnique.Clear();
	}
}
