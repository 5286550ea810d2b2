using System.Collections.Generic;

namespace TsBundle
{
	// Keeps one WWWItem per path, in the stack that asked for it first.
	public static class Holder
	{
		static Dictionary<string, WWWItem> s_items = new Dictionary<string, WWWItem>();

		public static WWWItem TryGetOrCreateBundle(string assetPath, string stackName = null)
		{
			if (string.IsNullOrEmpty(stackName))
				stackName = Option.defaultStackName;

			WWWItem item;
			if (!s_items.TryGetValue(assetPath, out item))
			{
				item = new WWWItem(assetPath, stackName);
				s_items[assetPath] = item;
			}
			return item;
		}
	}
}
