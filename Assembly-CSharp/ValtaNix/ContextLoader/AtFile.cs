using System.IO;
using System.Text;

namespace ValtaNix.ContextLoader
{
	/// <summary>Loads the text of a data file from disk (the path is the root path joined with the file's name).</summary>
	public class AtFile : IContextLoader
	{
		public bool Load(string path, out string context)
		{
			context = string.Empty;
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return false;
			context = File.ReadAllText(path, Encoding.UTF8);
			return true;
		}
	}
}
