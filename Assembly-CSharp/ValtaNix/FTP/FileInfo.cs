namespace ValtaNix.FTP
{
	// One file of an FTP listing: its path under the listed root and its size.
	public class FileInfo
	{
		public string FileName;
		public long FileSize;

		public FileInfo(string fileName, long fileSize)
		{
			this.FileName = fileName;
			this.FileSize = fileSize;
		}

		public string FileSizeString
		{
			get { return string.Format("{0:N0} bytes", this.FileSize); }
		}
	}
}
