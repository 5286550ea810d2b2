/*
 * Declares a per-file callback taking a FileInfo, and an enum of FTP operation kinds.
 */
using UnityEngine;

namespace ValtaNix.FTP
{
	public delegate void ScanHandler(FileInfo fileInfo);

	public enum TYPE
	{
		DOWNLOAD,
		UPLOAD,
		ERASE_FILE,
		ERASE_DIR,
		PATCH,
		MAKEDIR,
		RENAME,
	};
}
