/*
 * LoadFromContext reads a text file through NDataReader and stores column 0 as the key and column
 * 1 as the text. No section is chosen, so rows from every section count. Loading adds to what the
 * group already holds; Clear empties it.
 */
using System.Collections.Generic;

namespace ValtaNix
{
	/// <summary>
	/// One group of texts (a text file): rows "key	text", every section of the file.
	/// </summary>
	public class NTextGroup
	{
		string _groupKey;
		string _filePath = string.Empty;
		bool _keepLoaded;
		Dictionary<string, string> _texts = new Dictionary<string, string>();

		public NTextGroup(string groupKey, bool keepLoaded)
		{
			_groupKey = groupKey;
			_keepLoaded = keepLoaded;
		}

		public string GroupKey { get { return _groupKey; } }
		public string FilePath { get { return _filePath; } set { _filePath = value; } }
		public bool KeepLoaded { get { return _keepLoaded; } set { _keepLoaded = value; } }
		public int Count { get { return _texts.Count; } }

		public bool LoadFromContext(string context)
		{
			NDataReader dr = new NDataReader();
			if (!dr.LoadFrom(context))
				return false;

			foreach (NDataReader.Row row in dr)
			{
				string key = row.GetColumn(0);
				if (key.Length == 0)
					continue;
				// A later row with the same key replaces the earlier one, a one-column row stores
				// an empty text, and the two characters \ and n become a line break.
				_texts[key] = row.GetColumn(1).Replace("\\n", "\n");
			}
			return true;
		}

		public bool HasText(string key)
		{
			return key != null && _texts.ContainsKey(key);
		}

		public string GetText(string key, string defaultText)
		{
			string text;
			if (key != null && _texts.TryGetValue(key, out text))
				return text;
			return defaultText;
		}

		public void Clear()
		{
			_texts.Clear();
		}
	}
}
