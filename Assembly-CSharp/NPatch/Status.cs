namespace NPatch
{
	// How far the patch has come: sizes in bytes of the whole patch and of the current task.
	public class Status
	{
		public long totalSize;
		public long totalProcessedSize;
		public long totalDownloadSize;
		public long taskSize;
		public long taskProcessedSize;
	}
}
