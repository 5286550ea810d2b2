/*
 * Runs the patch-list startup sequence as a coroutine that lives while this component is enabled.
 * It waits until SetPath has supplied both a remote URL and a local root, then sets the platform
 * type. Next it runs the mobile and then the final download coroutines that
 * SetPatchSystemFileDownloader registered, skipping any that is null. It can wait for Unity's
 * Caching.ready, then fires CustomProcessAfterPatchListComplete, and after that calls
 * RPU.Service.Update once per frame. The delegates are static and shared, so they must be set
 * before the coroutine reaches them.
 */
using UnityEngine;
using System.Collections;

public class RPUMono : MonoBehaviour
{
    #region modify or implement for your project

    // VVVVVVVVVVVVVVVVVVVVVVVVVVVVV[ Patchlist Files Download Processing ]VVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVV //

    // This processing begins before other game processing, 
    // and the last opportunity to process "patch list download".

    public static System.Action CustomProcessAfterPatchListComplete;

    /// <summary>
    /// Mobile Patchlist Files Download is default processing.
    /// You can modify or implement mobile patchlist files download here.
    /// </summary>
    public delegate IEnumerator DownloadPatchListFile(string remoteURL, string localRoot);

    /// <summary>
    /// A null delegate makes the coroutine skip that download step; both are assigned together by
    /// SetPatchSystemFileDownloader.
    /// </summary>
    private static DownloadPatchListFile DownloadMobilePatchListFile;
    private static DownloadPatchListFile DownloadFinalPatchListFile;

   
    /// <summary>
    /// Patchlist Files Download
    /// </summary>
    private IEnumerator PatchlistDownloadProcess()
    {
        // wait for initialize remoteURL and localRoot
        bool waitToRun = false;
        Debug.Log("RPU: Mono wait to initialize url & local root path.");
        // The body yields before its first check, so at least one frame passes even when the paths
        // are already set; if SetPath never gives two non-empty strings, the coroutine waits
        // forever.
        do
        {
            yield return 0;
            waitToRun = string.IsNullOrEmpty(remoteURL_) || string.IsNullOrEmpty(localRoot_);
        } while (waitToRun);


        // Only the first matching platform is applied; on any other platform RunPlatform keeps
        // whatever value it already held.
        if (TsPlatform.IsWeb)
        {
            NPatch.Platform.RunPlatform = NPatch.Platform.Type.WEB;
        }
        else if (TsPlatform.IsAndroid)
        {
            NPatch.Platform.RunPlatform = NPatch.Platform.Type.AND;
        }
        else if (TsPlatform.IsIPhone || TsPlatform.IsIPad())
        {
            NPatch.Platform.RunPlatform = NPatch.Platform.Type.IOS;
        }


        if (DownloadMobilePatchListFile != null)
        {
            Debug.Log("RPU: Mono wait to download mobile patch list file.");

            // Yielding the started coroutine suspends this one until the downloader finishes, so
            // the mobile list is always complete before the final list starts.
            yield return StartCoroutine(DownloadMobilePatchListFile(remoteURL_, localRoot_));
        }
        else
        {
            Debug.Log("RPU: Mono skip to download mobile patch list file.");
        }

        if (DownloadFinalPatchListFile != null)
        {
            Debug.Log("RPU: Mono wait to download final patch list file.");

            yield return StartCoroutine(DownloadFinalPatchListFile(remoteURL_, localRoot_));
        }
        else
        {
            Debug.Log("RPU: Mono skip to download final patch list file.");
        }

        if (RPU.Service.WaitUnityCacheReady)
        {
            Debug.Log("RPU: Mono wait unity cache ready!");
            while (!Caching.ready)
            {
                yield return 0;
            }
        }

        Debug.Log("RPU: Mono Ok. Ready to download assetbundles.");


        // OnDisable stops the coroutine and OnEnable restarts it from the top, so this hook fires
        // again on every enable cycle that gets this far.
        if (CustomProcessAfterPatchListComplete != null)
        {
            CustomProcessAfterPatchListComplete();
        }


        // Update Processing
        while (true)
        {
            // Service updates begin only after the patch lists are handled, and run once per frame
            // until the component is disabled.
            RPU.Service.Update();
            yield return 0;
        }
    }

    public static void SetPatchSystemFileDownloader(DownloadPatchListFile mobile, DownloadPatchListFile final)
    {
        DownloadMobilePatchListFile = mobile;
        DownloadFinalPatchListFile = final;

        // Version control is switched on exactly when a final-list downloader is supplied.
        RPU.Service.SetVersionControl(null != final);

        Debug.Log("RPU: SetPatchSystemFileDownloader");
    }

    // ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^[ Patchlist Files Download Processing ]^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ //
    #endregion


    // V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V-V- //

    #region mono methods

    private string remoteURL_;
    private string localRoot_;

    public void SetPath(string remoteURL, string localRoot)
    {
        remoteURL_ = remoteURL;
        localRoot_ = localRoot;
    }

    private static RPUMono instance_;
    /// <summary>
    /// The component is found or lazily added on ImmortalMono's object; adding it to an active
    /// object runs OnEnable, which starts the patch-list coroutine.
    /// </summary>
    public static RPUMono Instance
    {
        get
        {
            // instance ready
            if (instance_ != null)
            {
                return instance_;
            }

            // find from immortal mono
            instance_ = ImmortalMono.gameObject.GetComponent<RPUMono>();

            // not found. and try to create.
            if (instance_ == null)
            {
                instance_ = ImmortalMono.gameObject.AddComponent<RPUMono>();
            }

            return instance_;
        }
    }

    void OnEnable()
    {
        // The coroutine is started by name so that the same string can stop it in OnDisable.
        StartCoroutine("PatchlistDownloadProcess");
    }

    void OnDisable()
    {
        StopCoroutine("PatchlistDownloadProcess");
    }

    #endregion


}//end of class
