using UnityEngine;

/// <summary>Holds the monsters' round shadows under one object of the battle scene, so that the actor manager can
/// clear them all when it removes the actors.</summary>
public class FakeShadowActorGroup : MonoBehaviour
{
	static FakeShadowActorGroup _instance = null;

	public static FakeShadowActorGroup Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("FakeShadowActorGroup").AddComponent<FakeShadowActorGroup>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		// An instance placed in the scene takes over the static field.
		_instance = this;
	}

	void OnDestroy()
	{
		// Only the current instance clears the field, so destroying a replaced one leaves the live
		// one.
		if (_instance == this)
			_instance = null;
	}

	/// <summary>Takes the shadow under the group; a kept shadow (bKeep) stays where it was put in the scene.</summary>
	public void AddFakeShadow(FakeShadowActor shadow, bool bKeep)
	{
		if (shadow == null)
			return;
		// A kept shadow is not made a child, so DeleteChildren never removes it.
		if (!bKeep)
			shadow.transform.parent = transform;
	}

	public void DeleteChildren()
	{
		// Counting down keeps each index valid. Destroy takes effect at the end of the frame.
		for (int i = transform.childCount - 1; i >= 0; i--)
			Destroy(transform.GetChild(i).gameObject);
	}
}
