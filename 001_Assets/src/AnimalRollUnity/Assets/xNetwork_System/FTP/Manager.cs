/*
 * Copies files and folders between a local disk and an FTP server, and creates, renames and
 * deletes remote items, logging progress through Output. The static Start overloads and IsExists
 * each build a throwaway instance per call. The instance methods store the target URL, the local
 * path and parsed "--key:value" options (credentials, extension filters, delete flag) in fields,
 * then hand off to private workers that read that shared state. Start(TYPE) dispatches by
 * operation and turns any escaping exception into false. Uploads create missing remote folders
 * level by level before sending files. Downloads copy each file's server modification time onto
 * the local copy, which lets a patch skip files that have not changed.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using System.Net;

namespace ValtaNix.FTP
{
	// FTP를 통해, 업로드 다운로드를 수행하는 인터페이스 클래스
	public class Manager
	{
		/// <summary>
		/// Credentials sent with every FtpWebRequest and WebClient transfer here; set through the
		/// property or by the "--id:" and "--pw:" options.
		/// </summary>
		public string			UserName				{ get; set; }	//FTP 계정
		public string			Password				{ get; set; }	//FTP 암호

		/// <summary>
		/// When true, an uploaded file or folder whose extension is ".delete" removes the remote
		/// item of the same name without that extension instead of being uploaded; only the option
		/// "--delete:true" sets it.
		/// </summary>
		public bool				bDelete;								//서버파일 삭제 여부
		/// <summary>
		/// Read only by RemoteFtpList.Get for folder download and patch; both constructors leave it
		/// true, no option changes it, and the recursive delete does not read it.
		/// </summary>
		public bool				bIncludeSubDir;							//하위폴더의 내용도 받을 것인가?

		/// <summary>
		/// Entries are compared with System.IO.FileInfo.Extension, which keeps the leading dot, so
		/// an entry must look like ".txt"; an empty list means every file that is not excluded is
		/// uploaded.
		/// </summary>
		public List<string>		lInclude				= new List<string>();
		/// <summary>
		/// Extensions, also with the leading dot, that uploads skip; this check runs before the
		/// include list, so an extension in both lists is skipped.
		/// </summary>
		public List<string>		lExcludeFile			= new List<string>();
		/// <summary>
		/// Folder prefixes for folder upload, matched against each file's directory name from its
		/// fourth character, e.g. after "C:\"; entries split from one option by '+'.
		/// </summary>
		public List<string>		lExcludePath			= new List<string>();

		/// <summary>
		/// Target URL of the current operation, a folder or a file depending on the call; every
		/// public operation overwrites it, so an instance holds only its last target.
		/// </summary>
		private string			RootURL;		// ftp를 통해 연결할 주소()
		/// <summary>
		/// Local folder or file for transfers; for RENAME it carries the new remote name instead of
		/// a path.
		/// </summary>
		private string			LocalPath;

		/// <summary>
		/// Filled by Get with the remote listing before folder download or patch; its values supply
		/// the relative FileName and the size text used for progress.
		/// </summary>
		public FileInfoList		RemoteFtpList			= null;


		/// <summary>
		/// Leaves RootURL empty, so Start(TYPE) returns false until a public operation method or
		/// the other constructor supplies a URL.
		/// </summary>
		public Manager()
		{
			this.RemoteFtpList  = new FileInfoList();

			this.LocalPath		= string.Empty;
			this.RootURL		= string.Empty;
			this.UserName		= string.Empty;
			this.Password		= string.Empty;

			this.bIncludeSubDir	= true;
		}
		/// <summary>
		/// Options are parsed after the defaults, so "--delete:true" overrides the false value;
		/// bIncludeSubDir is assigned last and is true afterwards.
		/// </summary>
		public Manager(string ftpURL, string localRoot, params string[] commands)
		{
			this.RemoteFtpList	= new FileInfoList();

			this.RootURL		= ftpURL;
			this.LocalPath		= localRoot;

			this.bDelete		= false;

			__parse_argument(commands);
			
			this.bIncludeSubDir	= true;
		}

		// 폴더 또는 파일 업로드 or 다운로드
		public static bool Start(string cmdLine)
		{
			string cmd			= string.Empty;
			string ftpURL		= string.Empty;
			string localPath	= string.Empty;
			List<string> args	= new List<string>();

			char[] div			= {' '};
			string[] list		= cmdLine.Split(div);

			cmd					= list[0];
			ftpURL				= list[1];
			localPath			= list[2];
			// Only tokens from index 3 on are options; the first three were taken above.
			for(int i = 0; i < list.Length; i++)
			{
				if(3 <= i)
				{
					args.Add(list[i]);
				}
			}

			// An unknown letter falls back to DOWNLOAD, and no letter selects PATCH, which is
			// reachable only through the TYPE overload.
			TYPE eType = TYPE.DOWNLOAD;

			if(cmd=="d")	eType =	TYPE.DOWNLOAD;
			if(cmd=="u")	eType =	TYPE.UPLOAD;
			if(cmd=="m")	eType =	TYPE.MAKEDIR;
			if(cmd=="r")	eType =	TYPE.RENAME;
			if(cmd=="ef")	eType = TYPE.ERASE_FILE;
			if(cmd=="ed")	eType =	TYPE.ERASE_DIR;

			Manager cls		= new Manager(ftpURL, localPath, args.ToArray());
			bool bResult	= cls.Start(eType);
			cls				= null;

			return bResult;
		}
		
		// 폴더 또는 파일 업로드 or 다운로드
		public static bool Start(TYPE eType, string ftpURL, string localRoot, params string[] args)
		{
			Manager cls	= new Manager(ftpURL, localRoot, args);
			bool bResult= cls.Start(eType);
			cls			= null;

			return bResult;
		}

		//존재하는 폴더 또는 파일 체크
		public static bool IsExists(string ftpURL, params string[] args)
		{
			Manager cls		= new Manager(string.Empty, string.Empty, args);
			bool bResult	= cls.__Exist_or_EnableAccess(ftpURL);
			cls				= null;

			return bResult;
		}
		//존재하는 폴더 또는 파일 체크
		public static bool IsExists(string ftpURL, string id, string pw)
		{
			// Builds the two options so that the normal parsing path fills UserName and Password.
			string[] args = new string[2] { string.Format("--id:{0}", id), string.Format("--pw:{0}", pw) };

			Manager cls		= new Manager(string.Empty, string.Empty, args);
			bool bResult	= cls.__Exist_or_EnableAccess(ftpURL);
			cls				= null;

			return bResult;
		}

		/// <summary>
		/// An empty RootURL fails at once; an empty LocalPath becomes the current directory, which
		/// RENAME would then use as the new name. Exceptions from any branch are logged with their
		/// inner message and give false. An unhandled TYPE value leaves the result false.
		/// </summary>
		public bool Start(TYPE eType)
		{
			if(this.RootURL==null || this.RootURL==string.Empty)
			{
				return false;
			}
			if(this.LocalPath==string.Empty)
			{
				LocalPath = System.IO.Directory.GetCurrentDirectory();
			}

			bool bResult	= false;
			
			try
			{
				if(eType==TYPE.DOWNLOAD)
				{
					if(string.Empty != Path.GetExtension(this.RootURL))
					{
						bResult = __DownloadFile();
					}
					else
					{
						bResult = __DownloadDir();
					}
				}
				else
				{
					if(eType==TYPE.UPLOAD)
					{
						// Upload chooses by what exists locally and returns that result directly;
						// a missing local path prints the target and fails.
						if(Directory.Exists(this.LocalPath))		return this.__UploadDir();
						else if(File.Exists(this.LocalPath))		return this.__UploadFile();
						else
						{
							Output.WriteLine(" FTP 업로드를 시작합니다 : ");
							Output.WriteLine(" - FTP 주소 : {0}", RootURL);
							Output.WriteLine(" - 로컬경로 : {0}", LocalPath);
							Output.WriteLine(string.Empty);
							Output.WriteLine("존재하지 않는 로컬 경로입니다. 업로드 할 수 없습니다.");
							return false;
						}
					}
					else if(eType==TYPE.PATCH)	
					{
						bResult = __PatchDir();
					}
					else if(eType==TYPE.MAKEDIR)
					{
						bResult = __MKD1(this.RootURL);
					}
					else if(eType==TYPE.RENAME)
					{
						bResult = this.Rename(RootURL, LocalPath);
					}
					else if (eType == TYPE.ERASE_FILE)
					{
						bResult = this.DeleteFile(RootURL);
					}
					else if(eType==TYPE.ERASE_DIR)
					{
						bResult = this.DeleteDir(RootURL);
					}
				}
			}
			catch(Exception ex)
			{
				Output.WriteLine(ex.Message);
				if(ex.InnerException!=null)
				{
					Output.WriteLine(ex.InnerException.Message);
				}
				return false;
			}

			return bResult;
		}
		/// <summary>
		/// Clears the three filter lists before parsing so options from an earlier call don't carry
		/// over; a file path is rejected here and needs UploadFile.
		/// </summary>
		public bool UploadDir(string strFTPDir, string strDirName, params string[] commands)
		{
			this.RootURL	= strFTPDir;
			this.LocalPath	= strDirName;
			this.bDelete	= false;

			this.lInclude		= new List<string>();
			this.lExcludeFile	= new List<string>();
			this.lExcludePath	= new List<string>();
			
			__parse_argument(commands);

			if(Directory.Exists(this.LocalPath))
			{
				return __UploadDir();
			}
			else if(File.Exists(this.LocalPath))
			{
				return false;
			}
			else
			{
				string strMsg = "존재하지 않은 폴더(또는 파일)입니다.";
				Output.WriteLine(strMsg);

				return false;
			}
		}
		/// <summary>
		/// Clears the include and exclude lists only, since the path exclusion list is not read by
		/// single-file upload; a folder path is rejected.
		/// </summary>
		public bool UploadFile(string strFTPDir, string strFileName, params string[] commands)
		{
			this.RootURL	= strFTPDir;
			this.LocalPath	= strFileName;
			this.bDelete	= false;

			this.lInclude		= new List<string>();
			this.lExcludeFile	= new List<string>();

			__parse_argument(commands);

			if(Directory.Exists(this.LocalPath))
			{
				return false;
			}
			else if(File.Exists(this.LocalPath))
			{
				return __UploadFile();
			}
			else
			{
				string strMsg = "존재하지 않은 폴더(또는 파일)입니다.";
				Output.WriteLine(strMsg);

				return false;
			}
		}
		/// <summary>
		/// Unlike the upload methods, this does not clear the filter lists, so parsed list options
		/// add to those of earlier calls on the same instance.
		/// </summary>
		public bool DownloadDir(string strFTPDir, string strLocalDir, params string[] commands)
		{
			this.RootURL	= strFTPDir;
			this.LocalPath	= strLocalDir;

			__parse_argument(commands);
			return __DownloadDir();
		}
		public bool DownloadFile(string strFTPFileName, string strLocalDir, params string[] commands)
		{
			this.RootURL	= strFTPFileName;
			this.LocalPath	= strLocalDir;

			__parse_argument(commands);
			
			return __DownloadFile();
		}
		public bool DeleteDir(string strFTPDir, params string[] commands)
		{
			this.RootURL	= strFTPDir;

			__parse_argument(commands);
			return __DeleteDir();
		}
		public bool DeleteFile(string strFTPFileName, params string[] commands)
		{
			this.RootURL	= strFTPFileName;

			__parse_argument(commands);
			return __DeleteFile();
		}
		public bool MakeDir(string strFTPDir, params string[] commands)
		{
			this.RootURL	= strFTPDir;
			
			__parse_argument(commands);
			return __MKD1(strFTPDir);
		}
		public bool Rename(string strFTPurl, string new_name, params string[] commands)
		{
			Output.WriteLine("Rename : {0} -> {1}", strFTPurl, new_name);
			Output.WriteLine(string.Empty);

			this.RootURL = strFTPurl;
			__parse_argument(commands);

			// 존재하지 않는 경로(파일) 변경불가
			if (__Exist_or_EnableAccess(strFTPurl) == false)
			{
				string strMsg = "존재하지 않는 디렉토리(파일) 입니다. 변경할 수 없습니다.";
				Output.WriteLine(strMsg);
				return false;
			}

			string change_url = __RemoveURLSpecName(strFTPurl) + new_name;

			// 동일 이름이 이미 존재하면 변경불가
			if (__Exist_or_EnableAccess(change_url) == true)
			{
				string strMsg = "존재하는 디렉토리(파일) 명으로 변경할 수 없습니다.";
				Output.WriteLine(strMsg);
				return false;
			}

			try
			{
				System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(strFTPurl);
				ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
				ftpWebRequest.Method					= "RENAME";
				ftpWebRequest.RenameTo					= new_name;

				System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
				ftpWebResponse.Close();

			}
			catch (Exception exc)
			{
				Output.WriteLine(exc.Message);
				if(exc.InnerException!=null)
				{
					Output.WriteLine(exc.InnerException.Message);
				}
				return false;
			}

			return true;
		}

		//--------------------------------------------------------------------------------------
		//프라이빗 메서드
		private void __parse_argument(params string[] args)
		{
			// Applies options in order, so a later "--id" or "--pw" replaces an earlier one, while
			// list options keep adding entries.
			foreach (var command in args)
			{
				__parse_argument(command);
			}
		}
		/// <summary>
		/// Each option is split on every ':' and only the second piece is used, so a value
		/// containing ':' is cut there. Empty strings and unknown keys change nothing. List values
		/// split on '+': "--exclude:.bat+.sh" adds ".bat" and ".sh".
		/// </summary>
		private void __parse_argument(string command)
		{
			if(command.CompareTo(string.Empty)==0)
			{
				return;
			}

			char[] div		= {':'};
			string[] list	= command.Split(div);
			if(list[0].CompareTo("--id")==0)
			{
				UserName = list[1];
			}
			else if(list[0].CompareTo("--pw")==0)
			{
				Password = list[1];
			}
			else if(list[0].CompareTo("--include")==0)
			{
				string[] extlist = list[1].Split('+');
				foreach (string ext in extlist)
				{
					lInclude.Add(ext);
				}
			}
			else if(list[0].CompareTo("--exclude")==0)
			{
				string[] extlist = list[1].Split('+');
				foreach (string ext in extlist)
				{
					lExcludeFile.Add(ext);
				}
			}
			else if(list[0].CompareTo("--excludepath")==0)
			{
				string[] extlist = list[1].Split('+');
				foreach (string ext in extlist)
				{
					lExcludePath.Add(ext);
				}
			}
			else if(list[0].CompareTo("--delete")==0)
			{
				// Only the exact text "true" enables deletion; anything else, "True" included,
				// disables it.
				if(list[1]=="true") bDelete = true;
				else				bDelete = false;
			}
		}

		//존재하는 폴더 또는 파일인지 체크(url은 최종경로(폴더또는 파일))
		protected bool __Exist_or_EnableAccess(string strURL)
		{
			try
			{
				Uri uri					= new Uri(strURL + "/..");
				string strCmp			= System.IO.Path.GetFileName(strURL).ToLower();

				System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(uri);
				ftpWebRequest.Proxy						= null;
				ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
				ftpWebRequest.Method					= "NLST";

				using (System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse())
				{
					System.IO.Stream stream					= ftpWebResponse.GetResponseStream();
					System.IO.StreamReader streamReader		= new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);

					string line;
					while ((line = streamReader.ReadLine()) != null)
					{
						if (line.ToLower().Equals(strCmp) == true)
						{
							return true;
						}
					}

					ftpWebResponse.Close();
					return false;
				}
			}
			catch (Exception ex)
			{
				System.Net.WebException wex	= ex as System.Net.WebException;

				if (wex != null && wex.Response != null)
				{
					System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)wex.Response;

					//"
					//550-File unavailable (e.g., file not found, no access).
					//Requested action not taken. File unavailable (e.g., file not found, no access).
					//"
					if (ftpWebResponse.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable) // 550
					{
						return false;
					}
				}

				Output.WriteLine(string.Format("NFTP Exist or Access Check Exception: {0}, \r\n{1}", strURL, ex.Message));

				return false;
			}
		}

		protected string __RemoveURLSpecName(string strFileURL)
		{
			if (strFileURL[strFileURL.Length - 1] == '/')
			{
				strFileURL = strFileURL.Substring(0, (strFileURL.Length - 1));
			}

			string strURL = string.Empty;

			char[] div = { '/' };
			string[] list = strFileURL.Replace('\\', '/').Split(div);

			// 마지막 파일 이름은 제거
			for (int i = 0; i < (list.Length - 1); i++)
			{
				strURL += (list[i] + "/");
			}

			return strURL;
		}

		//디렉토리(하나)를 생성함
		protected bool __MKD1(string strFull_URL)
		{
			Output.WriteLine("MakeDir : {0}", strFull_URL);
			Output.WriteLine(string.Empty);

			//마지막 문자열이 특수문자이면 제거
			if(strFull_URL[strFull_URL.Length-1]=='/')
			{
				strFull_URL = strFull_URL.Substring(0, strFull_URL.Length-1);
			}

			char[] div		= {'/'};
			string[] list	= strFull_URL.Replace('\\', '/').Split(div);

			string	strRoot = string.Empty;
			
			for(int i = 0; i < 3; i++)
			{
				strRoot += list[i];

				if(i<2)	strRoot += '/';
			}

			string strMkd = string.Empty;
			for(int i = 3; i < list.Length; i++)
			{
				strMkd += list[i];

				if(i < list.Length - 1)	strMkd += '/';
			}

			return __MKD2(strRoot, strMkd);
		}
		//폴더 생성(검사해가며 만듬)
		protected bool __MKD2(string mdir)
		{
			try
			{
				Uri uri		= new Uri(this.RootURL + "/" + mdir.Replace('\\','/'));
				string root	= string.Format("{0}://{1}/", uri.Scheme, uri.Authority);

				char[] div	= {'/'};
				string[] r	= uri.LocalPath.Split(div);

				foreach (string walker in r)
				{
					if(walker == string.Empty)	continue;
					
					root += walker;

					try
					{
						System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(root);
						ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
						// A successful MDTM means the name already exists, so MKD is skipped for
						// this level; a 550 reply falls through to MKD, and any other reply ends
						// the walk with false.
						ftpWebRequest.Method					= "MDTM";
						using (System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse())
						{
							root += "/";
							continue;
						}
					}
					catch (Exception exc)
					{
						// 존재하지 않는 디렉토리를 이용할 경우, 경고가 발생하지만, 정상적임.
						bool bHandle							= false;
						System.Net.WebException wex				= exc as System.Net.WebException;
						if(wex.Response != null)
						{
							System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)wex.Response;

							if (ftpWebResponse.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable) // 550
							{
								bHandle = true;
							}
							else
							{
								Output.WriteLine(wex.Message);
							}							
						}

						if(bHandle==false)
						{
							return false;
						}
					}


					try
					{
						System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(root);
						ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
						// A 550 from MKD is accepted, as the server also gives it for a folder
						// that already exists; the slash added after this block moves the walk one
						// level deeper.
						ftpWebRequest.Method					= "MKD";
						System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();

						ftpWebResponse.Close();
					}
					catch (Exception exc)
					{
						// 존재하는 디렉토리를 생성할 경우, 경고가 발생하지만, 정상적임.
						bool bHandle							= false;
						System.Net.WebException wex				= exc as System.Net.WebException;
						if(wex.Response!=null)
						{
							System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)wex.Response;
							if (ftpWebResponse.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable) // 550
							{
								bHandle = true;
							}
							else
							{
								Output.WriteLine(wex.Message);
							}
							
						}

						if(bHandle==false)
						{
							return false;
						}
					}

					root += "/";
				}
			}
			catch (Exception exc)
			{
				Output.WriteLine(exc.Message);
				return false;
			}

			return true;
		}
		//폴더 생성(검사해가며 만듬)
		protected bool __MKD2(string root_url, string mdir)
		{
			try
			{
				char[] div		= {'/'};
				string[] r		= mdir.Replace('\\','/').Split(div);
				string surl		= root_url;
				if(surl[surl.Length-1]!='/')
				{
					surl += "/";
				}

				foreach (string walker in r)
				{
					if(walker == string.Empty)	continue;

					surl += walker;

					if(!__Exist_or_EnableAccess(surl))
					{
					
						try
						{
							System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(surl);
							ftpWebRequest.Proxy						= null;
							ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
							ftpWebRequest.Method					= "MKD";
							System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();

							ftpWebResponse.Close();
						}
						catch (Exception exc)
						{
							bool bHandle							= false;
							System.Net.WebException wex				= exc as System.Net.WebException;
							if(wex.Response!=null)
							{
								System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)wex.Response;
								if (ftpWebResponse.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable) // 550
								{
									bHandle = true;
								}
							}

							if(bHandle==false)
							{
								return false;
							}
						}
						finally
						{
							surl += "/";
						}
					}
					else
					{
						surl += "/";
					}
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Walks the local tree from NDirList and uploads each file to RootURL at the same relative
		/// path. Per file the order is: folder exclusion, remote folder creation, ".delete"
		/// handling, extension exclusion, include filter, upload. A second pass over folders then
		/// removes remote folders named by local ".delete" folders. Exceptions from
		/// WebClient.UploadFile are not caught in this method.
		/// </summary>
		private bool __UploadDir()
		{
			NDirList l = new NDirList();
			l.Dir(this.LocalPath);

			Output.WriteLine("업로드를 시작합니다. : ");
			Output.WriteLine(" -  FTP 주소 : {0}", this.RootURL);
			Output.WriteLine(" - 로컬 폴더 : {0}", this.LocalPath);
			Output.WriteLine(string.Empty);

			using (System.Net.WebClient wc = new System.Net.WebClient())
			{
				if (this.UserName != null && this.Password != null)
				{
					wc.Credentials = new System.Net.NetworkCredential(this.UserName, this.Password);
				}

				int cot							= 1;
				string saveDir					= string.Empty;
				string root_uri					= this.RootURL + "/";

				foreach (System.IO.FileInfo finfo in l.FileList)
				{
					bool bExclude	= false;
					foreach (string extlist in this.lExcludePath)
					{
						// The length test keeps Substring in range. Example: directory
						// "C:\Build\Data" with entry "Build" compares the five characters from
						// index 3, "Build", and the file is excluded.
						if (finfo.DirectoryName.Length < extlist.Length + 3) continue;

						string exclude_check_path	= finfo.DirectoryName.Substring(3, extlist.Length);
						if (extlist.CompareTo(exclude_check_path) == 0)
						{
							bExclude	= true;
						}
					}
					if(bExclude)
					{
						Output.WriteLine("Exclude!");
						continue;
                    }

					// Drops the full LocalPath, trimmed of trailing separators, plus one
					// separator. Example: LocalPath "D:\Build\" gives "D:\Build" (8 characters),
					// so "D:\Build\Data\a.bin" becomes "Data\a.bin", with folder "Data" and URL
					// parts "Data/a.bin" and "Data".
					string file						= finfo.FullName.Substring(System.IO.Path.GetFullPath(this.LocalPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar).Length + 1);
					string path						= Path.GetDirectoryName(file);
					string key_url					= file.Replace('\\', '/');
					string dir_url					= path.Replace('\\', '/');

					string full_src_path			= root_uri + key_url;
					string full_nor_path			= root_uri + dir_url;

					// Folder creation runs only when the folder differs from the previous file's,
					// so consecutive files in one folder share a single check; a failure is only
					// logged and the upload goes on.
					if (saveDir != full_nor_path)
					{
						//존재하는지 체크 없으면 지어냄
						bool bResult		= __MKD2(dir_url);
						if (bResult==false)
						{
							Output.WriteLine("Error MakeDir! {0}, {1}", dir_url, this.UserName);
						}

						saveDir				= full_nor_path;
					}
					

					Output.Write(">{0:D4}/{1:D4} : {2} ({3}) ... ", cot, l.FileCount, file, finfo.Length);
					
					//확장자가 .delete이면, 업로드를 하지않고, FTP에서 해당 파일을 지워줌
					if (this.bDelete == true && finfo.Extension == ".delete")
					{
						// Deletes the same relative path without ".delete": "Data\old.bin.delete"
						// removes RootURL + "/Data/old.bin". A failed DELE is logged, and the file
						// still prints Delete! and counts.
						string myURL			= string.Format("{0}{1}/{2}", root_uri, Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file));
						myURL	= myURL.Replace('\\', '/');

						#region "FTP에 Delete 명령"
						try
						{
							System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(myURL);
							ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
							ftpWebRequest.Method					= "DELE";
							System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
							ftpWebResponse.Close();
						}
						catch (Exception exc)
						{
							Output.WriteLine(exc.Message);
						}
						#endregion

						Output.WriteLine("Delete!");

						cot++;

						continue;
					}

					//ex> START.bat, START.sh, ClientLauncher.config 등				
					bool bNotInclude = false;
					foreach (string extlist in this.lExcludeFile)
					{
						if (finfo.Extension == extlist)
						{
							bNotInclude = true;
						}
					}
					if (bNotInclude == true)
					{
						Output.WriteLine("Exclude!");
						continue;
                    }

					// When the include list is not empty and the extension is not in it, the file
					// is not sent, yet it still prints OK! and counts toward the total.
					bool bFound = false;
					foreach (string extlist in this.lInclude)
					{
						if (finfo.Extension == extlist)
						{
							bFound = true;
						}
					}

					//업로드를 수행할 파일들이 넘어와 있지 않으면, 일괄업로드를 수행함
					if (this.lInclude.Count==0 || bFound==true)
					{
						//파일을 올림
						wc.UploadFile(full_src_path, finfo.FullName);
					}

					Output.WriteLine("OK!");

					cot++;
				}

				//확장자가 .delete인 폴더는 FTP에서 해당 폴더를 지워줌
				foreach (System.IO.DirectoryInfo dinfo in l.DirectoryList)
				{
					// Runs only with bDelete: a local folder "Old.delete" removes the remote "Old"
					// with its contents through DeleteDir, which also overwrites RootURL with that
					// folder's URL.
					if (this.bDelete == true)
					{
						string dir				= dinfo.FullName.Substring(System.IO.Path.GetFullPath(this.LocalPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar).Length + 1);
						if (dinfo.Extension == ".delete")
						{
							string myURL			= string.Format("{0}{1}/{2}", root_uri, Path.GetDirectoryName(dir), Path.GetFileNameWithoutExtension(dir));
							myURL	= myURL.Replace('\\', '/');

							this.DeleteDir(myURL, "--id:" + this.UserName, "--pw:" + this.Password);

							Output.WriteLine("Folder Delete! : {0}", myURL);
						}
					}
				}

				// cot starts at 1, so cot - 1 counts every file that reached the delete or upload
				// step, include-filtered ones too, but not excluded ones.
				Output.WriteLine("총 {0} 개의 파일을 업로드 하였습니다.", cot-1);
			}

			return true;
		}
		/// <summary>
		/// Uploads one local file into the RootURL folder and creates that folder first; a failed
		/// creation returns false before anything is sent. The order matches folder upload:
		/// ".delete", exclusion (returns false), include filter (a skipped file still returns
		/// true), upload (a failure is logged and returns false).
		/// </summary>
		private bool __UploadFile()
		{
			Output.WriteLine("업로드를 시작합니다. : ");
			Output.WriteLine(" -  FTP 주소 : {0}", this.RootURL);
			Output.WriteLine(" - 로컬 파일 : {0}", this.LocalPath);
			Output.WriteLine(string.Empty);
			
			using (System.Net.WebClient wc = new System.Net.WebClient())
			{
				if (this.UserName != null && this.Password != null)
				{
					wc.Credentials = new System.Net.NetworkCredential(this.UserName, this.Password);
				}

				string strFile = Path.GetFileName(LocalPath);
				string url = string.Concat(RootURL, "/", strFile);
				url = url.Replace('\\', '/');

				Output.Write("{0} ... ", LocalPath);
				Output.WriteLine("  -> {0} ... ", url);

				//폴더가 없을 수 있으니까, 만들어 줌
				bool bResult		= __MKD1(RootURL);
				if (bResult==false)
				{
					return false;
				}

				System.IO.FileInfo file = new System.IO.FileInfo(LocalPath);

				//확장자가 .delete이면, FTP에서 해당 파일을 지워줌
				if (bDelete==true && file.Extension == ".delete")
				{
					// Example: "D:\x\a.txt.delete" removes RootURL + "/a.txt"; the method returns
					// true even if the DELE failed.
					string myURL			= string.Format("{0}/{1}", RootURL, Path.GetFileNameWithoutExtension(strFile));
					myURL	= myURL.Replace('\\', '/');

					#region "FTP에 Delete 명령"
					try
					{
						System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(myURL);
						ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
						ftpWebRequest.Method					= "DELE";
						System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
						ftpWebResponse.Close();
					}
					catch (Exception exc)
					{
						Output.WriteLine(exc.Message);
					}
					#endregion

					Output.WriteLine("Delete!");
					return true;
				}

				bool bNotInclude	= false;
				foreach(string extlist in this.lExcludeFile)
				{
					if (file.Extension == extlist)
					{
						bNotInclude	= true;
					}
				}
				if(bNotInclude==true)
				{
					Output.WriteLine("Exclude!");
					return false;
				}

				bool bFound			= false;
				foreach(string extlist in this.lInclude)
				{
					if(file.Extension==extlist)
					{
						bFound		= true;
					}
				}

				//업로드를 수행할 파일들이 넘어와 있지 않으면, 일괄업로드를 수행함
				if(this.lInclude.Count==0 || bFound==true)
				{
					//업로드 일괄처리
					try
					{
						wc.UploadFile(url, LocalPath);
					}
					catch (System.Exception exc)
					{
						Output.WriteLine(exc.Message);
						return false;
					}
				}

				Output.WriteLine("OK!");
			}

			return true;
		}
		/// <summary>
		/// Lists the remote folder into RemoteFtpList, then downloads each entry to the same
		/// relative path under LocalPath and gives it the server's modification time. Entries that
		/// resolve outside LocalPath are skipped. The first exception stops the loop and returns
		/// false, and files already downloaded stay on disk.
		/// </summary>
		private bool __DownloadDir()
		{
			if(!this.RemoteFtpList.Get(this.RootURL, this.UserName, this.Password, this.bIncludeSubDir))
			{
				return false;
			}

			using (System.Net.WebClient wc = new System.Net.WebClient())
			{
				if (this.UserName!=null && this.Password!=null)
				{
					wc.Credentials = new System.Net.NetworkCredential(this.UserName, this.Password);
				}

				try
				{
					int cot			= 1;
					foreach (System.Collections.Generic.KeyValuePair<string, FileInfo> kv in this.RemoteFtpList)
					{
						string root_uri	= string.Concat(this.RootURL, "/");
						string file_uri	= string.Concat(root_uri, kv.Value.FileName);
						string file_path= System.IO.Path.Combine(LocalPath, kv.Value.FileName);

						if (!__IsUnderLocalPath(file_path))
						{
							Output.WriteLine("Skip : {0}", kv.Value.FileName);
							continue;
						}
						
						Output.Write(">{0:D4}/{1:D4} : {2} ({3}) ... ", cot, this.RemoteFtpList.Count, kv.Value.FileName, kv.Value.FileSizeString);

						//서버 파일의 마지막 수정 날짜를 읽음
						DateTime dtModified = DateTime.Now;
						{
							// The DateTime.Now placeholder is replaced by the MDTM time; if MDTM
							// fails, the exception ends the whole download.
							System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(file_uri);
							ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
							ftpWebRequest.Method					= "MDTM";

							System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
							dtModified = ftpWebResponse.LastModified;
							ftpWebResponse.Close();
						}
						//서브폴더가 없을 수 있기에 검사
						string dir = System.IO.Path.GetDirectoryName(file_path);
						if(!System.IO.Directory.Exists(dir))
						{
							System.IO.Directory.CreateDirectory(dir);
						}

						// Remote names use '/', so it is turned into the local separator before
						// saving.
						file_path = file_path.Replace('/', System.IO.Path.DirectorySeparatorChar);

						wc.DownloadFile(file_uri, file_path);

						//강제로 마지막으로 수정된 날짜를 갱신
						//업로드 또는 빌드를 통해 파일이 다운받아 지면, 로컬에서 파일이 최신이 되었기 때문에 현재 시간으로 수정이 됨,
						//이를 다시 원래의 마지막 수정 날짜로 바꾸어줌, 업로드를 하면, 항상 (현재 시간 == 로컬 파일의 최종 수정시간)
						//그렇지 않으면, 업로드 할 때마다, 모든 파일을 다운 받아서 덮어씌워야 하는 상황이 옴
						//폴더는 파일이 다운로드 됨에 따라, 상위폴더도 수정시간이 영향을 받으므로, 폴더의 최종 수정시간은 신경쓰지 않음

						System.IO.File.SetLastWriteTime(file_path, dtModified);

						Output.WriteLine("OK!");
						cot++;
					}
				}
				catch(System.Exception e)
				{
					Output.WriteLine(e.Message);
					return false;
				}
			}

			return true;
		}
		private bool __DownloadFile()
		{
			using (System.Net.WebClient wc = new System.Net.WebClient())
			{
				if (this.UserName!=null && this.Password!=null)
				{
					wc.Credentials = new System.Net.NetworkCredential(this.UserName, this.Password);
				}

				try
				{ 
					//마지막으로 수정된 날짜를 읽어서 파일을 만들때 다시 넣어줌
					DateTime dtModified = DateTime.Now;
					{
						System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(this.RootURL);
						ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
						ftpWebRequest.Method					= "MDTM";

						System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
						
						dtModified = ftpWebResponse.LastModified;
					}

					this.LocalPath		= this.LocalPath.Replace('/', System.IO.Path.DirectorySeparatorChar);
					
					bool bIsFile		= System.IO.File.Exists(this.LocalPath);
					bool bIsDir			= System.IO.Directory.Exists(this.LocalPath);
					
					if(!bIsDir && !bIsFile)
					{
						System.IO.Directory.CreateDirectory(this.LocalPath);
						bIsDir = true;
					}

					if(bIsDir)
					{
						this.LocalPath = System.IO.Path.Combine(this.LocalPath, System.IO.Path.GetFileName(this.RootURL));
					}

					wc.DownloadFile(this.RootURL, this.LocalPath);

					//강제로 마지막으로 수정된 날짜를 갱신
					//업로드 또는 빌드를 통해 파일이 다운받아 지면, 로컬에서 파일이 최신이 되었기 때문에 현재 시간으로 수정이 됨,
					//이를 다시 원래의 마지막 수정 날짜로 바꾸어줌, 업로드를 하면, 항상 (현재 시간 == 로컬 파일의 최종 수정시간)
					//그렇지 않으면, 업로드 할 때마다, 모든 파일을 다운 받아서 덮어씌워야 하는 상황이 옴
					//폴더는 파일이 다운로드 됨에 따라, 상위폴더도 수정시간이 영향을 받으므로, 폴더의 최종 수정시간은 신경쓰지 않음
					System.IO.File.SetLastWriteTime(this.LocalPath, dtModified);

					Output.WriteLine(@"{0} ...Downloaded", this.LocalPath);
				}
				catch (Exception e)
				{
					Output.WriteLine(@"{0}", this.RootURL);
                    Output.WriteLine(e.Message);
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Works like folder download but skips files whose local write time already equals the
		/// server's MDTM time. This relies on every download here setting that time. The counter
		/// advances before the skip check, so progress numbers include skipped files.
		/// </summary>
		private bool __PatchDir()
		{
			if(!this.RemoteFtpList.Get(this.RootURL, this.UserName, this.Password, this.bIncludeSubDir))
			{
				return false;
			}

			Output.WriteLine("다운로드를 시작합니다. : ");
			Output.WriteLine(" -  FTP 주소 : {0}", this.RootURL);
			Output.WriteLine(" - 로컬 폴더 : {0}", this.LocalPath);
			Output.WriteLine(" -   총 용량 : {0}", this.RemoteFtpList.TotalFileSize);
			Output.WriteLine(string.Empty);
			
			using (System.Net.WebClient wc = new System.Net.WebClient())
			{
				if (this.UserName!=null && this.Password!=null)
				{
					wc.Credentials = new System.Net.NetworkCredential(this.UserName, this.Password);
				}

				try
				{
					int cot			= 1;
					foreach (System.Collections.Generic.KeyValuePair<string, FileInfo> kv in this.RemoteFtpList)
					{
						string root_uri	= string.Concat(this.RootURL, "/");
						string file_uri	= string.Concat(root_uri, kv.Value.FileName);
						string file_path= System.IO.Path.Combine(LocalPath, kv.Value.FileName);

						if (!__IsUnderLocalPath(file_path))
						{
							Output.WriteLine("Skip : {0}", kv.Value.FileName);
							continue;
						}

						Output.Write(">{0:D4}/{1:D4} : {2} ({3}) ... ", cot, this.RemoteFtpList.Count, kv.Value.FileName, kv.Value.FileSizeString);
						cot++;

						DateTime dtModified	= DateTime.Now;
						{
							System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(file_uri);
							ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
							ftpWebRequest.Method					= "MDTM";

							System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
							
							dtModified = ftpWebResponse.LastModified;
							ftpWebResponse.Close();
						}
						// Exact equality is required, so any difference in either direction
						// triggers a download; a missing local file reports a fixed placeholder
						// time from GetLastWriteTime and is therefore fetched.
						if (dtModified == System.IO.File.GetLastWriteTime(file_path))
						{
							continue;
						}

						string	dir               = System.IO.Path.GetDirectoryName(file_path);
						// CreateDirectory does nothing for an existing folder, so no existence
						// test is needed here.
						System.IO.Directory.CreateDirectory(dir);

						wc.DownloadFile(file_uri, file_path);

						//강제로 마지막으로 수정된 날짜를 갱신
						//업로드 또는 빌드를 통해 파일이 다운받아 지면, 로컬에서 파일이 최신이 되었기 때문에 현재 시간으로 수정이 됨,
						//이를 다시 원래의 마지막 수정 날짜로 바꾸어줌, 업로드를 하면, 항상 (현재 시간 == 로컬 파일의 최종 수정시간)
						//그렇지 않으면, 업로드 할 때마다, 모든 파일을 다운 받아서 덮어씌워야 하는 상황이 옴
						//폴더는 파일이 다운로드 됨에 따라, 상위폴더도 수정시간이 영향을 받으므로, 폴더의 최종 수정시간은 신경쓰지 않음
						File.SetLastWriteTime(file_path, dtModified);

						Output.WriteLine("OK!");
					}

				}
				catch (Exception exc)
				{
					Output.WriteLine(exc.Message);
					return false;
				}
			}

			return true;
		}

		//로컬 경로가 LocalPath 폴더 안에 있는지 확인
		private bool __IsUnderLocalPath(string file_path)
		{
			string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(this.LocalPath) ? System.IO.Directory.GetCurrentDirectory() : this.LocalPath);
			string full = System.IO.Path.GetFullPath(file_path);

			if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
			{
				root += System.IO.Path.DirectorySeparatorChar;
			}

			return full.StartsWith(root, StringComparison.Ordinal);
		}

		/// <summary>
		/// Empties a remote folder and removes it. It lists the folder with LIST, deletes the
		/// files, recurses into subfolders when bIncludeSubDir is set, and finally issues RMD for
		/// the folder itself. Any exception at this level is logged and returns false.
		/// </summary>
		private bool __RecursiveDeleteDir(string url, string id, string pw, bool bIncludeSubDir = true, int root_url_Length = 0)
		{
			try
			{
				// A zero root_url_Length marks the top call, which records its URL length;
				// recursive calls pass it down so each level can rebuild its path relative to the
				// top.
				bool bFirst	= root_url_Length==0;
				if (bFirst)
				{
					root_url_Length	= url.Length;
				}

				System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(url);
				ftpWebRequest.Proxy						= null;
				ftpWebRequest.Method					= System.Net.WebRequestMethods.Ftp.ListDirectoryDetails;
				ftpWebRequest.Credentials				= new System.Net.NetworkCredential(id, pw);

				System.Net.WebResponse response			= ftpWebRequest.GetResponse();
				System.IO.Stream stream					= response.GetResponseStream();
				System.IO.StreamReader streamReader		= new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);

				//파일 이름에 공백이 들어갈 수 있는 MSDOS 형식의 목록
				//ex> txt<tab>document hello.txt
				//readToEnd에 의해, 디렉토리가 텍스트 형태로 받아짐
				string gap							= streamReader.ReadToEnd();
				response.Close();

				// Lines are split on Environment.NewLine, and empty lines are dropped.
				string[] lists1                       = gap.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

				char[] div2									= {' '};

				foreach (string s in lists1)
				{
					bool bDir						= false;
					string fname					= string.Empty;
					string dir						= string.Empty;

					//루트가 아닌 경우만 계산해 냄
					if(!bFirst)
					{
						// Below the top level, dir starts as this level's path relative to the top
						// URL, skipping the slash after it.
						dir							= url.Substring(root_url_Length +1, url.Length - (root_url_Length+1));
					}

					string s1						= s.Trim();								//좌우 Trim
					// Trims the line and drops its first 24 characters, the fixed-width leading
					// columns of an MS-DOS style line. The rest is split once at the first space:
					// the first token is "<DIR>" for folders or the size for files, and the
					// remainder is the name, which may contain spaces. A line shorter than 24
					// characters throws and aborts this level.
					string s2						= s1.Substring(24, s1.Length - 24);		//왼쪽 24바이트를 제외하고 날림
					string s3						= s2.Trim();							//좌우 Trim
					string[] s4						= s3.Split(div2, 2);
					if (s4[0][0] == '<')
					{
						bDir						= true;
					}
					else
					{
						fname						= s4[1].Trim();
					}

					//폴더명을 마지막으로 구성되어 있는 디렉토리 명으로 할당해줌
					if(dir.Length!=0)
					{
						dir							+= "/";
					}
					dir								+= s4[1].Trim();

					//디렉토리
					if (bDir == true)
					{
						if(bIncludeSubDir == true)
						{
							//서브디렉토리를 재귀적으로 삭제
							string deletePath	= url.Substring(0, root_url_Length) + "/" + dir.Trim();
							if (!__RecursiveDeleteDir(deletePath, id, pw, bIncludeSubDir, root_url_Length))
							{
								Output.WriteLine("접속실패!!!{0}", deletePath);
							}
						}
					}
					else
					{
						//파일형식
						ftpWebRequest			= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(url + "/" + fname);
						ftpWebRequest.Credentials = new System.Net.NetworkCredential(id, pw);
						ftpWebRequest.Method	= System.Net.WebRequestMethods.Ftp.DeleteFile;
						response				= ftpWebRequest.GetResponse();
						response.Close();
					}
				}

				//폴더 재귀적으로 비우고 난 후 해당 디렉토리 삭제
				ftpWebRequest				= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(url);
				ftpWebRequest.Credentials	= new System.Net.NetworkCredential(id, pw);
				ftpWebRequest.Method		= System.Net.WebRequestMethods.Ftp.RemoveDirectory;
				response					= ftpWebRequest.GetResponse();
				response.Close();

			}
			catch (Exception exc)
			{
				Output.WriteLine(exc.Message);
				return false;
			}

			return true;
		}
		private bool __DeleteDir()
		{
			Output.WriteLine("FTP 다음 폴더 삭제 : ");
			Output.WriteLine(" -  {0}", this.RootURL);
			Output.WriteLine(string.Empty);

			// Deletes RootURL recursively with the current credentials, subfolders included; the
			// result is the recursive call's.
			return this.__RecursiveDeleteDir(this.RootURL, this.UserName, this.Password);

			return true;
		}

		private bool __DeleteFile()
		{
			Output.WriteLine("FTP 다음 파일 삭제 : ");
			Output.WriteLine(" -  {0}", this.RootURL);
			Output.WriteLine(string.Empty);

			try
			{
				// A single DELE on RootURL; a failure is logged and returns false.
				System.Net.FtpWebRequest ftpWebRequest	= (System.Net.FtpWebRequest)System.Net.WebRequest.Create(this.RootURL);
				ftpWebRequest.Credentials				= new System.Net.NetworkCredential(this.UserName, this.Password);
				ftpWebRequest.Method					= "DELE";
				System.Net.FtpWebResponse ftpWebResponse	= (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
				ftpWebResponse.Close();
			}
			catch (Exception exc)
			{
				Output.WriteLine(exc.Message);
				return false;
			}			

			return true;
		}
	}	
}
