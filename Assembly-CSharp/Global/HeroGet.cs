using UnityEngine;

/// <summary>The hero card effect of the hero-get cut-scene (UICutScene_HeroGet): holds the animation
/// event receiver of its clip.</summary>
public class HeroGet : MonoBehaviour
{
	public EffectDirectAnimationEventFunction AniEventFunction
	{
		get { return GetComponentInChildren<EffectDirectAnimationEventFunction>(); }
	}
}
