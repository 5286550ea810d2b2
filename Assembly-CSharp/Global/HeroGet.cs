using UnityEngine;

/// <summary>The hero card effect of the hero-get cut-scene (UICutScene_HeroGet): holds the animation
/// event receiver of its clip, and the card's face (where the hero's picture goes) and name plate.</summary>
public class HeroGet : MonoBehaviour
{
	public GameObject CardFace;
	public GameObject CardName;

	public EffectDirectAnimationEventFunction AniEventFunction
	{
		get { return GetComponentInChildren<EffectDirectAnimationEventFunction>(); }
	}
}
