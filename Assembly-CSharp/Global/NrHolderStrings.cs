using UnityEngine;

/// <summary>An asset that holds a list of strings (the bone names of a character part, "bonenames" in its bundle).</summary>
public class NrHolderStrings : ScriptableObject
{
	public string[] content = new string[0];

	public string[] GetContent()
	{
		return content;
	}
}
