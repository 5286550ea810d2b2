// Stand-in for NGUI's UICenterOnChild: keeps which child of a scrolled grid is centred.
using UnityEngine;

public partial class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	public void Recenter()
	{
		if (mCenteredObject != null && mCenteredObject.transform.parent == transform) { CenterOn(mCenteredObject.transform); return; }
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeInHierarchy) { CenterOn(t); return; }
		}
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
	}
}
