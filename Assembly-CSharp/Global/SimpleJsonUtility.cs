using SimpleJSON;

// Reads a value of a JSON object by key; a missing key gives 0 (or null for an array).
public static class SimpleJsonUtility
{
	public static float getJsonFloat(JSONNode node, string key)
	{
		JSONNode value = node == null ? null : node[key];
		return value == null ? 0f : value.AsFloat;
	}

	public static int getJsonInt(JSONNode node, string key)
	{
		JSONNode value = node == null ? null : node[key];
		return value == null ? 0 : value.AsInt;
	}

	public static JSONArray getJsonArray(JSONNode node, string key)
	{
		JSONNode value = node == null ? null : node[key];
		return value == null ? null : value.AsArray;
	}
}
