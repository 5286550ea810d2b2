using UnityEngine;

/// <summary>Sits on a character model and gives it the character info of the actor that it belongs to.</summary>
public class NrCharInfoAdaptor : MonoBehaviour
{
	public NrTableCharInfo CharInfo
	{
		get
		{
			Actor actor = GetComponentInParent<Actor>();
			if (actor == null || actor.PlayData == null)
				return null;
			return actor.PlayData.CharInfo;
		}
	}
}
