using UnityEngine;

/// <summary>An asset that holds a list of strings (the bone names of a character part, "bonenames" in its bundle):
/// the bones of the part's mesh, the bones of its fake shadow mesh and the name of the root bone.</summary>
public class NrHolderStrings : ScriptableObject
{
	public string[] content = new string[0];

	public string[] shadowContent = new string[0];

	public string m_kRootBoneName = string.Empty;

	public string[] GetContent()
	{
		return content;
	}

	public string[] GetShadowContent()
	{
		return shadowContent;
	}
}
