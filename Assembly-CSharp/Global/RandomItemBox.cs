using UnityEngine;

/// <summary>
/// The card of a random box cut-scene (UICutScene_ItemRandomBox, UICutScene_HeroRandomBox): the card's item,
/// name label, stars and grade frame that the form fills, and the grade glows (white, yellow, purple, red,
/// hero weapon) that it turns on for what came out. Parts not set on the model are its children of the same name.
/// </summary>
public class RandomItemBox : MonoBehaviour
{
	/// <summary>The card's place among the box's cards (set on the model, else its place among its siblings): the index
	/// of what it shows.</summary>
	public int CardIndex;
	public GameObject CardItem;
	public GameObject CardLabel;
	public GameObject CardStar;
	public GameObject CardGrade;
	public GameObject EffectWhite;
	public GameObject EffectYellow;
	public GameObject EffectPurple;
	public GameObject EffectRed;
	public GameObject EffectHeroWeapon;

	private void Awake()
	{
		if (CardIndex == 0)
			CardIndex = transform.GetSiblingIndex();
		CardItem = _Child(CardItem, "CardItem");
		CardLabel = _Child(CardLabel, "CardLabel");
		CardStar = _Child(CardStar, "CardStar");
		CardGrade = _Child(CardGrade, "CardGrade");
		EffectWhite = _Child(EffectWhite, "EffectWhite");
		EffectYellow = _Child(EffectYellow, "EffectYellow");
		EffectPurple = _Child(EffectPurple, "EffectPurple");
		EffectRed = _Child(EffectRed, "EffectRed");
		EffectHeroWeapon = _Child(EffectHeroWeapon, "EffectHeroWeapon");
	}

	private GameObject _Child(GameObject set, string name)
	{
		if (set != null)
			return set;
		Transform child = transform.Find(name);
		return child != null ? child.gameObject : null;
	}
}
