using UnityEngine;

/// <summary>Holds the skill ranges drawn on the battle grid (a user skill's target area and range) under one object,
/// so that a stage can clear them all when it leaves (DeleteChildren).</summary>
public class GridGroup : MonoBehaviour
{
	static GridGroup _instance = null;

	public static GridGroup Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("GridGroup").AddComponent<GridGroup>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Ranges made children of this object are the ones DeleteChildren removes.
	/// </summary>
	public GameObject GridGroupObj { get { return gameObject; } }

	void Awake()
	{
		// A scene-placed instance takes over from one made on demand.
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public void DeleteChildren()
	{
		// Destroy waits for the end of the frame, so the children go the next frame.
		for (int i = transform.childCount - 1; i >= 0; i--)
			Destroy(transform.GetChild(i).gameObject);
	}
}
