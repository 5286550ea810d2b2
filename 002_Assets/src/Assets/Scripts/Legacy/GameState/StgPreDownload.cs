/*
 * Runs the patch pre-download stage. It compares a zip version stored beside the local cache with
 * the version in a downloaded first patch list. When they differ, it downloads the final patch
 * list, registers its entries with the custom cache, and downloads and unpacks the listed zip
 * archives one after another. On Android it then requests every FinalPatchList bundle not already
 * cached at its version. On iPhone it downloads one platform cache zip unless PlayerPrefs marks
 * the download done. A shared WWWProgress is polled by a parallel loop, and the finishing paths
 * call _DownloadFinish to move to StgInitialize.
 */
using InHouse.Framework;
using System.Collections;
using System.Collections.Generic;
using ValtaNix;
using System;
using System.IO;
using NPatch;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using TsBundle;
using UnityEngine;
using CustomCaching = RPU.Private.TeldetecCache;


namespace GameStage
{
	public class StgPreDownload : StageBase
    {
		/// <summary>
		/// Key read from and written to the local version file, as a line
		/// ZipVersion=&lt;number&gt;.
		/// </summary>
		private const string ZIPVERSION             = "ZipVersion";
		/// <summary>
		/// Remote name of the first patch list; its file name with a .txt extension also names the
		/// local version file.
		/// </summary>
		private const string FirstFilename          = "final/package/first.patchlist.zip";
		private const string FinalFilename          = "final/package/final.patchlist.zip";

		/// <summary>
		/// PlayerPrefs key that _DownloadFinish sets to 1; _DownloadZipFile finishes at once when
		/// it already reads 1.
		/// </summary>
		private static string FINISH_DOWN = "FINISH_DOWN";
		/// <summary>
		/// Progress of the current request; _PredownloadProgressUpdate waits until this is set and
		/// stops once it is null again, which only _OnCompleteDownload does.
		/// </summary>
		private WWWProgress		_wProgressRate			= null;
		/// <summary>
		/// Gate for _DownloadAssetBundles: set when the versions match or when the last queued
		/// archive has been handled.
		/// </summary>
		private bool 			_bPreDownLoad			= false;
		private string			_strLocalFilePath		= string.Empty;
		/// <summary>
		/// Both versions start at -1. If the local file is absent the local one stays -1, so any
		/// server version other than -1 starts the archive downloads.
		/// </summary>
		private int				_nServerVersion			= -1;
		private int				_nLocalVersion			= -1;
		private string			_strDownloadZipFileName	= string.Empty;
		/// <summary>
		/// Stays true once any archive fails to unpack, which keeps the Android path from recording
		/// the new version.
		/// </summary>
		private bool			_bUnZipFailed			= false;

		/// <summary>
		/// Archives still to fetch, filled by _ZipCompressList and drained one per completed
		/// download; as a stack, rows A, B, C are fetched as C, B, A.
		/// </summary>
		private Stack< ZipFileInfo > _CompressionFileInfo = new Stack< ZipFileInfo >();

		class ZipFileInfo
		{
			public string fileName = string.Empty;
			public int fileSize = 0;
		}

		public override int GetStageID()
		{
			return (int)global::Stage.eSTAGELIST.PreDownload;
		}

		protected override void OnUpdateAfterStagePrework()
        {
        }

        public override void OnPrepareSceneChange()
        {
            UIPreDownload ui = UIFormManager.Instance.OpenUIForm<UIPreDownload>("PREDOWNLOAD", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if(ui != null)
            {
                ui.SetNote("패치 받는 중입니다.");
            }
        }

		/// <summary>
		/// Serial tasks are queued in this order, so user info, the UI, the cache setup and the
		/// version request come before the platform download; the progress loop is started
		/// separately through StartTaskPararell.
		/// </summary>
		public override void OnEnter()
		{
			Debug.Log( string.Format("{0}.OnEnter", GetType().Name ) );

			StartTaskSerial( CommonTasks.LoadEmptyScene() );
			StartTaskSerial( CommonTasks.MemoryCleaning( true, true ) );

            StartTaskSerial(UserInfo_REQ());

            StartTaskSerial( PostUILoadProc() );
			StartTaskSerial( PostLoadProc() );

			StartTaskSerial( ChangeStageEvent() );
			StartTaskSerial( _InitSetting() );
			StartTaskSerial( CommonTasks.FinishLoading() );

			StartTaskSerial( _RequestPredownloadTables() );

			// Only Android and iPhone queue a download step.
			if( TsPlatform.IsAndroid )
			{
				StartTaskSerial( _DownloadAssetBundles() );
			}
			else if( TsPlatform.IsIPhone )
			{
				StartTaskSerial( _DownloadZipFile() );
			}
			StartTaskPararell( _PredownloadProgressUpdate() );
		}

		public override void OnExit()
		{
			Option.usePatchDir = false;

			// Removes the handler that ChangeStageEvent subscribed.
			StageSystem.ChangeStageEvent -= OnChangePreDownloadStage;

			Debug.Log( string.Format("{0}.OnExit", GetType().Name ) );
		}

        /// <summary>
        /// Waits one frame, then keeps yielding each frame until the user info has arrived.
        /// </summary>
        IEnumerator UserInfo_REQ()
        {
            yield return true;
            if (User.Instance.IsUserInfo == false)
            {
                while (User.Instance.IsUserInfo == false)
                {
                    yield return true;
                }
            }
        }

        IEnumerator PostUILoadProc()
		{
			yield return true;
		}

		IEnumerator PostLoadProc()
		{
			yield return true;

			UIPreDownload ui = UIFormManager.Instance.OpenUIForm<UIPreDownload>( "PREDOWNLOAD", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		}

		IEnumerator ChangeStageEvent()
		{
			yield return true;

			StageSystem.ChangeStageEvent += OnChangePreDownloadStage;
		}

		void OnChangePreDownloadStage( int stgID )
		{
		}

		/// <summary>
		/// Points the custom cache at the HTTP root and the local file root, and turns on
		/// load-from-cache-or-download.
		/// </summary>
		IEnumerator _InitSetting()
		{
			yield return true;

			string webPath = string.Empty;
			// Shared root: the version file, the unzip target and _SaveLocalFile all build on it.
			_strLocalFilePath = Option.GetRootPathWithoutProtocol( TsBundle.Protocol.FILE );
			webPath = Option.GetProtocolRootPath( TsBundle.Protocol.HTTP );
			Debug.Log( string.Format("HttpPath[{0}] Cachepath[{1}]", webPath, _strLocalFilePath ) );
			TsCaching.InitiailzeCustomCaching( webPath, _strLocalFilePath );
			Option.SetLoadFromCacheOrDownload( true );
			_DownloadFinish();
		}

		/// <summary>
		/// Reads the stored local version, then requests the first patch list as a cached bundle;
		/// the chain continues in _FirstPatchListComplete.
		/// </summary>
		IEnumerator _RequestPredownloadTables()
		{
			yield return true;
			// The name is appended with no separator added; a root ending in cache/ gives
			// cache/first.patchlist.zip, then cache/first.patchlist.txt after the extension
			// change.
			string strFilePath	= string.Format("{0}{1}", _strLocalFilePath, Path.GetFileName( FirstFilename ) );			
			strFilePath = Path.ChangeExtension( strFilePath, "txt" );

			if(true == File.Exists( strFilePath ))
			{
				ValtaNix.NDataReader reader = new ValtaNix.NDataReader();
				if(true == reader.Load( strFilePath ))
				{
					reader.ReadKeyData( ZIPVERSION, ref _nLocalVersion );
				}
			}

			WWWItem pkInfo = TsBundle.Holder.TryGetOrCreateBundle( FirstFilename, Option.defaultStackName );
			pkInfo.SetItemType( TsBundle.ItemType.CACHED );
			pkInfo.SetCallback( _FirstPatchListComplete );
			
			TsImmortal.bundleService.RequestDownloadCoroutine( pkInfo, DownGroup.FIRST );
		}

		/// <summary>
		/// Reads only the first entry of the first patch list zip, copying it in 2048-byte chunks
		/// until Read returns 0, and passes its UTF-8 text on.
		/// </summary>
		void _FirstPatchListComplete( IDownloadedItem wItem, object obj )
        {            
			if(true == wItem.canAccessBytes)
			{
				MemoryStream istream      = new MemoryStream( wItem.safeBytes);
				try
				{
					using( ZipInputStream sourceData = new ZipInputStream( istream ) )
					{
						ZipEntry entry = null;					
						entry = sourceData.GetNextEntry();

						if(entry != null)
						{
							int size = 2048;
							byte[] data = new byte[ size ];
							MemoryStream ostream = new MemoryStream();
							while((size = sourceData.Read( data, 0, data.Length )) > 0)
							{
								ostream.Write( data, 0, size );
							}
							string context = System.Text.Encoding.UTF8.GetString( ostream.ToArray() );
							_CompressZipFileVersion( context );
						}
					}


				}
				catch(System.Exception e)
				{
					Debug.LogError(string.Format( "_FirstPatchListComplete failed: {0}", e));
				}
			}
		}

		/// <summary>
		/// On a version mismatch the [FirstList] rows are queued as archives and the final patch
		/// list is requested; on a match no archive is fetched and the Android bundle step is
		/// released at once.
		/// </summary>
		void _CompressZipFileVersion( string strContext )
		{
			NDataReader dataReader = new ValtaNix.NDataReader();
			if(true == dataReader.LoadFrom( strContext ))
			{
				dataReader.ReadKeyData( ZIPVERSION, ref _nServerVersion );
				if(_nServerVersion != _nLocalVersion)
				{				
					_ZipCompressList( strContext, "[FirstList]" );

					WWWItem pkInfo = TsBundle.Holder.TryGetOrCreateBundle( FinalFilename, Option.defaultStackName );
					pkInfo.SetItemType( TsBundle.ItemType.CACHED );
					pkInfo.SetCallback( _FinalPatchListComplete );

					TsImmortal.bundleService.RequestDownloadCoroutine( pkInfo, DownGroup.FIRST, true );
				}
				else
				{
					_bPreDownLoad	= true;
				}
			}
		}

		/// <summary>
		/// The final list is a four-byte length followed by a BZip2 body; the length sizes the
		/// buffer for the decompressed UTF-8 text. On an exception the text stays null and is still
		/// handed to _FinalPatchListParsing.
		/// </summary>
		void _FinalPatchListComplete( IDownloadedItem wItem, object obj )
		{
			if(true == wItem.canAccessBytes)
			{
				MemoryStream istream		= new MemoryStream( wItem.safeBytes );
				string strTableContext		= null;

				try
				{
					using( var br = new BinaryReader( istream, Encoding.UTF8 ) )
					{
						int nLength = br.ReadInt32();
						BZip2InputStream bzipstream	= new BZip2InputStream( istream );
						var tableBytes				= new byte[ nLength ];	
						bzipstream.Read( tableBytes, 0, tableBytes.Length );
						bzipstream.Close();
						strTableContext = System.Text.Encoding.UTF8.GetString( tableBytes );
						istream.Close();
                        br.Close();
					}
				}
				catch(System.Exception ex)
				{
					Debug.LogError(string.Format( "The process failed: {0}", ex));
				}

				_FinalPatchListParsing( strTableContext );
			}
		}

		/// <summary>
		/// Registers each file row of [FinalList2] with the custom cache, then starts the archive
		/// downloads; text that does not load starts nothing.
		/// </summary>
		void _FinalPatchListParsing( string strContext )
		{
			NDataReader dataReader = new ValtaNix.NDataReader();
			if(true == dataReader.LoadFrom( strContext ))
			{	
				#region  [FinalList2]		
				if(dataReader.BeginSection( "[FinalList2]" ))
				{
					StringBuilder tempFileName		= new StringBuilder( 512 );
					StringBuilder tempFileNameFull	= new StringBuilder( 512 );
					StringBuilder paletteStateName	= new StringBuilder( 512 );
					ListCompressor fileList			= new ListCompressor();
					
					while(false == dataReader.IsEndOfSection())
					{
						NDataReader.Row kRow = dataReader.GetCurrentRow();
						if(NDataReader.Row.TYPE.COLUMN == kRow.LineType)
						{	
							tempFileName.Length = 0;
							tempFileName.Append( kRow.GetColumn( 0 ) );
							
							tempFileName = fileList.ReplaceWord( tempFileName, false );;
							// A leading '?' marks a folder row: the rest becomes the folder prefix
							// for the file rows that follow it.
							if(tempFileName[ 0 ] == '?')
							{
								tempFileName.Remove( 0, 1 );
								
								paletteStateName.Length = 0;
								paletteStateName.Append( tempFileName.ToString() );				
							}
							else
							{
								tempFileNameFull.Length = 0;
								tempFileNameFull.AppendFormat("{0}/{1}", paletteStateName, tempFileName );
								
								// Example: after folder row ?/map and file row a.bundle the text
								// is /map/a.bundle, and dropping the first character gives
								// map/a.bundle.
								string fileNameFull = tempFileNameFull.ToString().Remove( 0, 1 );
								int fileSize = 0;
								// A size that does not parse is recorded as 0.
								int.TryParse( (string)kRow[ 1 ], out fileSize );
								CustomCaching.AddCacheList( fileNameFull, fileSize );
							}
						}
						dataReader.NextLine();
					}
				}
				#endregion

				_DownLoadZipFiles();
			}
		}

		/// <summary>
		/// Queues each row of the section as an archive name and size. Rows whose name contains the
		/// text null are skipped, and a non-numeric size throws from Convert.ToInt32.
		/// </summary>
		void _ZipCompressList( string strContext, string strSection )
		{
			NDataReader dataReader = new ValtaNix.NDataReader();
			if(true == dataReader.LoadFrom( strContext ))
			{
				if(dataReader.BeginSection( strSection ))
				{
					
					while(false == dataReader.IsEndOfSection())
					{
						NDataReader.Row kRow = dataReader.GetCurrentRow();

						string fileName = (string)kRow[ 0 ];
						if(fileName.Contains(@"null") == false)
						{
							string fileSize = (string)kRow[ 1 ];
							int Size = System.Convert.ToInt32( fileSize );
							
							ZipFileInfo InfoZip = new ZipFileInfo();
							InfoZip.fileName = fileName;
							InfoZip.fileSize = Size;
							_CompressionFileInfo.Push( InfoZip );
						}

						dataReader.NextLine();
					}
				}
			}
		}

		/// <summary>
		/// Starts only the first archive; _OnZipFileCompleteDownload chains the rest. An empty
		/// stack starts nothing.
		/// </summary>
		void _DownLoadZipFiles()		
		{
			if(0 != _CompressionFileInfo.Count)
			{
				ZipFileInfo InfoZip = _CompressionFileInfo.Pop();
				// Used as the progress label when the download service reports no file info.
				_strDownloadZipFileName = InfoZip.fileName;
				WWWItem pkInfo = TsBundle.Holder.TryGetOrCreateBundle( InfoZip.fileName, Option.defaultStackName );
				pkInfo.SetItemType( TsBundle.ItemType.CACHED );
				pkInfo.SetCallback( _OnZipFileCompleteDownload );
				_wProgressRate = TsImmortal.bundleService.RequestDownloadCoroutine( pkInfo, DownGroup.FIRST );
			}                   
		}

		/// <summary>
		/// Android path: the editor finishes at once; otherwise it waits for the archive step, then
		/// requests each FinalPatchList entry not cached at its listed version, with the key's
		/// first character dropped.
		/// </summary>
		IEnumerator _DownloadAssetBundles()
		{
			yield return true;
			if( TsPlatform.IsEditor )
			{
				_DownloadFinish();
				yield break;
			}

			while(false == _bPreDownLoad)
			{
				yield return true;
			}
			List<string>	downloadList	= new List<string>();

			foreach ( var kvp in FinalPatchList.Instance.FilesList)
			{                
                string downUrl = kvp.Key.Remove(0, 1);
				if(false == TsCaching.IsVersionCached( downUrl, kvp.Value.Version, kvp.Value.bUseCustomCache ))
				{
					downloadList.Add( downUrl );
				}
			} // end of foreach

			_wProgressRate = Helper.PreDownloadRequest( downloadList, _OnCompleteDownload );
			Debug.Log("------ _DownloadAssetBundles Done Requested");
		}

        /// <summary>
        /// Closes the pre-download UI, switches loading to the local cache, marks the download
        /// finished in PlayerPrefs and moves to StgInitialize.
        /// </summary>
        void _DownloadFinish()
        {
			UIFormManager.Instance.CloseUIForm<UIPreDownload>("PREDOWNLOAD");
            
            Option.localWWW = true;
            Option.SetLoadFromCacheOrDownload( true );
			Option.usePatchDir = false;
            PlayerPrefs.SetInt( FINISH_DOWN, 1 );

            StageSystem.MoveStage<StgInitialize>();
		}

        #region [ Download Complete Callback ]
        /// <summary>
        /// Saves the cache list and clears _wProgressRate, which ends the progress loop, before
        /// leaving the stage.
        /// </summary>
        public void _OnCompleteDownload( List<TsBundle.WWWItem> wList, object obj )
		{
			TsCaching.SaveCacheList();
			_wProgressRate = null;
			_DownloadFinish();
		}

		/// <summary>
		/// Unpacks each finished archive into the local root, then requests the next queued
		/// archive, or, when none remain, wraps up per platform and opens the _bPreDownLoad gate. A
		/// failed unzip is recorded but the remaining downloads continue.
		/// </summary>
		void _OnZipFileCompleteDownload( IDownloadedItem wItem, object obj )
		{
			Debug.LogError("_OnZipFileCompleteDownload");
			if(true == wItem.canAccessBytes)
			{
				if(false == _UnZipFiles( wItem.safeBytes, _strLocalFilePath ))
				{
					Debug.LogError( "Filed~!! UnZipe!!" );
					_bUnZipFailed = true;
				}

				// Forces a collection and waits for finalizers before the next request is made.
				GC.Collect();
				GC.WaitForPendingFinalizers();
                
				if(0 != _CompressionFileInfo.Count)
				{
					ZipFileInfo InfoZip = _CompressionFileInfo.Pop();
					_strDownloadZipFileName = InfoZip.fileName;
					WWWItem pkInfo = TsBundle.Holder.TryGetOrCreateBundle( InfoZip.fileName, Option.defaultStackName );
					pkInfo.SetItemType( TsBundle.ItemType.CACHED );
					pkInfo.SetCallback( _OnZipFileCompleteDownload );
					_wProgressRate = TsImmortal.bundleService.RequestDownloadCoroutine( pkInfo, DownGroup.FIRST );
				}
				else
				{
					if( TsPlatform.IsAndroid )
					{
						// The version file is written only when every archive unpacked, so after a
						// failure the stored version still differs and the next run downloads
						// again.
						if(false == _bUnZipFailed)
						{
							_SaveLocalFile();
						}
					}
					else if( TsPlatform.IsIPhone )
					{
						_DownloadFinish();
					}
					_bPreDownLoad = true;
				}
			}
		}

		/// <summary>
		/// Overwrites the same file and key that _RequestPredownloadTables reads, so a later run
		/// with an unchanged server version skips the archives.
		/// </summary>
		void _SaveLocalFile()
		{
			CustomCaching.SaveCacheList();
			string Path = string.Format("{0}{1}", _strLocalFilePath,
				System.IO.Path.GetFileName( FirstFilename ) );

			Path = System.IO.Path.ChangeExtension( Path, "txt" );
			using (System.IO.StreamWriter wLine = new System.IO.StreamWriter(Path, false)) 
			{
				string strVersion = string.Format("{0}={1}", ZIPVERSION, _nServerVersion);
				wLine.WriteLine( strVersion );	
			}
		}
		#endregion // [ Download Complete Callback ]

		/// <summary>
		/// Once a request sets _wProgressRate, each frame shows its progress with the service's
		/// current file info. When that is empty, the current archive name is shown instead.
		/// </summary>
		IEnumerator _PredownloadProgressUpdate()
		{
			yield return true;
			while(null == _wProgressRate)
			{
				yield return true;
			}

			bool canRun = ( null != _wProgressRate );
			while(canRun)
			{
				if( canRun == true)
				{
					string strTotal = TsBundleService.DbgGetDownloadingFileInfo();
					if (strTotal == string.Empty)
					{
						strTotal = _strDownloadZipFileName;                        
					}

					UIPreDownload preDownload = UIFormManager.Instance.GetUIForm<UIPreDownload>("PREDOWNLOAD", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if(preDownload != null)
					{
						preDownload.SettingProgressbar(_wProgressRate.progress, strTotal);
                    }
                }

				yield return true;
				canRun = ( null != _wProgressRate );
			}
		}

		/// <summary>
		/// Writes each zip entry under the target folder and returns false on any exception, true
		/// otherwise. Entries whose directory resolves outside the target are logged and skipped.
		/// Entries lacking a file name or an extension only get their directory created.
		/// </summary>
		bool _UnZipFiles(byte[] btData, string strUnZipTagetFolderPath)
		{
			MemoryStream istream = new MemoryStream(btData);

			try
			{
				// The trailing slash stops the prefix test from accepting a sibling such as
				// /a/cache2/ for the root /a/cache/.
				string targetRoot = Path.GetFullPath( string.Format("{0}/", strUnZipTagetFolderPath) );
				using( ZipInputStream sourceData = new ZipInputStream( istream ) )
				{
					ZipEntry entry = null;					
					while ((entry = sourceData.GetNextEntry()) != null)
					{
						string dirName = Path.GetDirectoryName(entry.Name);
						string fileName = Path.GetFileName(entry.Name);
						string fileExtension = Path.GetExtension(fileName);

						string entryDoneDir = string.Format("{0}/{1}", strUnZipTagetFolderPath, dirName);
						if (false == _IsInsideFolder( string.Format("{0}/", entryDoneDir), targetRoot ) )
						{
							Debug.LogError( string.Format( "UnZipFiles skipped entry outside target folder: {0}", entry.Name ) );
							continue;
						}

						if (false == Directory.Exists( entryDoneDir ) )
							Directory.CreateDirectory(entryDoneDir);

						if( fileName != String.Empty && fileExtension != String.Empty)
						{
							string entryDonePath = string.Format("{0}/{1}", entryDoneDir, Path.GetFileName(entry.Name));
							FileStream streamWriter	= File.Create(entryDonePath);
								
							int size = 2048;
							byte[] data = new byte[ size ];
							while(true)
							{
								size = sourceData.Read( data, 0, data.Length );
								if(size > 0)
								{
									streamWriter.Write(data, 0, size );
								}
								else
								{
									break;
								}
							}
							streamWriter.Close();
						}
					}
				}
				istream.Close();
			}
			catch(Exception e)
			{
				Debug.LogError(string.Format( "UnZipFiles failed: {0}", e));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Ordinal prefix test on the resolved path. With root /data/cache/, the directory
		/// /data/cache/../x/ resolves to /data/x/ and is rejected.
		/// </summary>
		private static bool _IsInsideFolder( string path, string rootFull )
		{
			string full = Path.GetFullPath( path );
			return full.StartsWith( rootFull, StringComparison.Ordinal );
		}

		/// <summary>
		/// iPhone path: the editor, or FINISH_DOWN already set to 1, finishes at once; otherwise it
		/// fetches the platform cache zip through the same completion callback as the listed
		/// archives.
		/// </summary>
		IEnumerator _DownloadZipFile()
		{			
			yield return true;
			if( TsPlatform.IsEditor )
			{
				_DownloadFinish();
				yield break;
			}

			int key = PlayerPrefs.GetInt( FINISH_DOWN, 0 );
			if(key == 1)
			{
				_DownloadFinish();
				yield break;
			}

			string strZipFileName = string.Empty;
			if(TsPlatform.IsAndroid)
			{
				strZipFileName = "Androidcache.zip";					
			}
			else if(TsPlatform.IsIPhone)
			{
				strZipFileName = "iOScache.zip";					
			}
			
            WWWItem wwwItem = TsBundle.Holder.TryGetOrCreateBundle(strZipFileName, Option.defaultStackName);
			wwwItem.SetItemType( TsBundle.ItemType.CACHED );
			wwwItem.SetCallback( _OnZipFileCompleteDownload );

			_wProgressRate = TsImmortal.bundleService.RequestDownloadCoroutine( wwwItem, DownGroup.FIRST );
        }
	}
}
