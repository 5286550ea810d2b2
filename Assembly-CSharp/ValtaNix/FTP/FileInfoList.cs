using System;
using System.Collections.Generic;

namespace ValtaNix.FTP
{
	// The files on an FTP server under a root address, keyed by their path under that root.
	public class FileInfoList : Dictionary<string, FileInfo>
	{
		public long TotalFileSize;

		// Reads the listing of rootURL (and its subfolders when includeSubDir); false when the server can't be read.
		public bool Get(string rootURL, string id, string pw, bool includeSubDir)
		{
			this.Clear();
			this.TotalFileSize = 0;
			try
			{
				__List(rootURL.TrimEnd('/'), string.Empty, id, pw, includeSubDir);
			}
			catch (Exception ex)
			{
				Output.WriteLine(ex.Message);
				return false;
			}
			return true;
		}

		private void __List(string rootURL, string subPath, string id, string pw, bool includeSubDir)
		{
			string url = subPath.Length == 0 ? rootURL + "/" : string.Concat(rootURL, "/", subPath, "/");
			System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(url);
			request.Credentials = new System.Net.NetworkCredential(id, pw);
			request.Method = System.Net.WebRequestMethods.Ftp.ListDirectoryDetails;

			List<string> lines = new List<string>();
			using (System.Net.FtpWebResponse response = (System.Net.FtpWebResponse)request.GetResponse())
			using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					lines.Add(line);
				}
			}

			foreach (string line in lines)
			{
				// unix style: "-rw-r--r--   1 owner group   1234 Jan 01 00:00 name"
				string[] cols = line.Split(new char[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
				if (cols.Length < 9)
				{
					continue;
				}
				string name = cols[8];
				if (name == "." || name == "..")
				{
					continue;
				}
				string path = subPath.Length == 0 ? name : string.Concat(subPath, "/", name);
				if (cols[0].StartsWith("d"))
				{
					if (includeSubDir)
					{
						__List(rootURL, path, id, pw, includeSubDir);
					}
					continue;
				}
				long size = 0;
				long.TryParse(cols[4], out size);
				this[path] = new FileInfo(path, size);
				this.TotalFileSize += size;
			}
		}
	}
}
