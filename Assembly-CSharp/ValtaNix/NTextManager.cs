using System.Collections.Generic;
using System.IO;

namespace ValtaNix
{
	/// <summary>
	/// The client's texts, by group ("interface", "item", "skillinfo", ...) and key.
	/// A group list ("textgrouplist") names each group's file in its "[TextFiles]" section: rows "group	file".
	/// </summary>
	public class NTextManager
	{
		static NTextManager s_instance;

		public static NTextManager Instance
		{
			get
			{
				if (s_instance == null)
					s_instance = new NTextManager();
				return s_instance;
			}
		}

		public IContextLoader _contextLoader;

		string _rootPath = string.Empty;
		Dictionary<string, NTextGroup> _groups = new Dictionary<string, NTextGroup>();
		List<NTextGroup> _order = new List<NTextGroup>();

		public int GroupCount { get { return _groups.Count; } }

		/// <summary>Creates the group if it is not there; false for an empty key.</summary>
		public bool RegistTextGroup(string groupKey, bool keepLoaded)
		{
			if (string.IsNullOrEmpty(groupKey))
				return false;
			if (!_groups.ContainsKey(groupKey))
			{
				NTextGroup group = new NTextGroup(groupKey, keepLoaded);
				_groups.Add(groupKey, group);
				_order.Add(group);
			}
			return true;
		}

		public bool SetGroupText(string groupKey, bool keepLoaded)
		{
			return RegistTextGroup(groupKey, keepLoaded);
		}

		public NTextGroup GetTextGroup(string groupKey)
		{
			NTextGroup group;
			if (groupKey != null && _groups.TryGetValue(groupKey, out group))
				return group;
			return null;
		}

		public bool LoadTextGroupFromContext(string groupKey, string context)
		{
			if (!RegistTextGroup(groupKey, true))
				return false;
			return _groups[groupKey].LoadFromContext(context);
		}

		/// <summary>Loads one group's file from the root path.</summary>
		public bool LoadTextGroup(string groupKey, string fileName, string rootPath, bool keepLoaded)
		{
			if (!RegistTextGroup(groupKey, keepLoaded))
				return false;
			NTextGroup group = _groups[groupKey];
			group.FilePath = Path.Combine(rootPath ?? string.Empty, fileName);
			return _LoadGroupFile(group);
		}

		/// <summary>Registers the groups a group list names in the section and loads their files.</summary>
		public bool LoadFromGroupListContext(string context, string rootPath, bool keepLoaded, string section)
		{
			NDataReader dr = new NDataReader();
			if (!dr.LoadFrom(context) || !dr.BeginSection(section))
				return false;

			_rootPath = rootPath ?? string.Empty;
			bool result = true;
			foreach (NDataReader.Row row in dr)
			{
				string groupKey = row.GetColumn(0);
				string fileName = row.GetColumn(1);
				if (!RegistTextGroup(groupKey, keepLoaded))
					continue;
				NTextGroup group = _groups[groupKey];
				group.FilePath = Path.Combine(_rootPath, fileName);
				if (!_LoadGroupFile(group))
					result = false;
			}
			return result;
		}

		/// <summary>Loads every group again from its file.</summary>
		public void Reload()
		{
			for (int i = 0; i < _order.Count; ++i)
			{
				if (_order[i].FilePath.Length == 0)
					continue;
				_order[i].Clear();
				_LoadGroupFile(_order[i]);
			}
		}

		bool _LoadGroupFile(NTextGroup group)
		{
			IContextLoader loader = _contextLoader != null ? _contextLoader : new ContextLoader.AtFile();
			string context;
			if (!loader.Load(group.FilePath, out context))
				return false;
			return group.LoadFromContext(context);
		}

		/// <summary>True when some group holds the key on its own.</summary>
		public bool IsTextOneKey(string key)
		{
			for (int i = 0; i < _order.Count; ++i)
			{
				if (_order[i].HasText(key))
					return true;
			}
			return false;
		}

		/// <summary>The text of a key looked up in every group.</summary>
		public string GetText(string key)
		{
			for (int i = 0; i < _order.Count; ++i)
			{
				if (_order[i].HasText(key))
					return _order[i].GetText(key, string.Empty);
			}
			return string.Empty;
		}

		public string GetText(string groupKey, string key)
		{
			return GetText(groupKey, key, string.Empty);
		}

		public string GetText(string groupKey, string key, string defaultText)
		{
			NTextGroup group = GetTextGroup(groupKey);
			if (group == null)
				return defaultText;
			return group.GetText(key, defaultText);
		}
	}
}
