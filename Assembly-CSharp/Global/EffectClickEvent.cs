using UnityEngine;

/// <summary>
/// Sits on a tappable part of a directing effect (a random box's card): a tap on it (NGUI's OnClick) calls the
/// receiver that the cut-scene form set with the tapped object.
/// </summary>
public class EffectClickEvent : MonoBehaviour
{
	public delegate void ClickDelegate(GameObject go);

	public ClickDelegate Click;

	public void OnClick()
	{
		if (Click != null)
			Click(gameObject);
	}
}
