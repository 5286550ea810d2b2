/*
 * Dir adds every file and every folder under a path, at any depth, to the two lists. Calling it
 * again for another path appends rather than replaces, so FileCount then covers both.
 */
using System.Collections.Generic;

namespace ValtaNix.FTP
{
	// The files and folders under a local folder, gathered for an upload.
	public class NDirList
	{
		public List<System.IO.FileInfo> FileList = new List<System.IO.FileInfo>();
		public List<System.IO.DirectoryInfo> DirectoryList = new List<System.IO.DirectoryInfo>();

		public int FileCount
		{
			get { return this.FileList.Count; }
		}

		public void Dir(string path)
		{
			System.IO.DirectoryInfo root = new System.IO.DirectoryInfo(path);
			this.FileList.AddRange(root.GetFiles("*", System.IO.SearchOption.AllDirectories));
			this.DirectoryList.AddRange(root.GetDirectories("*", System.IO.SearchOption.AllDirectories));
		}
	}
}
