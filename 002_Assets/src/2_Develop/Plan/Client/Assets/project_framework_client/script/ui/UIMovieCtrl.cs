/*
 * Wraps a MediaPlayerCtrl video player in a UI form that stays hidden until the video is ready. On
 * first use, PlayMovie creates the player from a Resources prefab, resolves the file location for
 * the platform and loads it. The player's ready callback shows the form and starts playback. The
 * end and error callbacks run the stored finish callback, destroy the player and close the form.
 * The global TsPlatform.IsPlayMovie flag is raised when playback starts and cleared on end or
 * error.
 */
using UnityEngine;
using System.IO;

public class UIMovieCtrl : UIForm
{
    public delegate void DelegateMovieFinish();

    private MediaPlayerCtrl _MovieCtrl;
    private Transform _Background;

    public DelegateMovieFinish OnFinish;

    public UIMovieCtrl()
    {
    }

    public override void BindUIControls()
    {
        base.BindUIControls();
        BindControl(ref _Background, "Background");
    }

    public override void Open()
    {
        base.Open();

        // The form stays hidden until _onVideoReady calls Show.
        Hide();
    }

    public override void Close()
    {
        base.Close();

        if (_MovieCtrl != null)
        {
            Destroy(_MovieCtrl.gameObject);
            _MovieCtrl                  = null;
        }
    }

    /// <summary>
    /// In the editor the callback runs at once. If the player cannot be created, the method returns
    /// without storing or calling onfinish.
    /// </summary>
    public void PlayMovie(string filename, DelegateMovieFinish onfinish, bool UseSDCard = false)
    {
        if (TsPlatform.IsEditor == true)
        {
            onfinish();
            return;
        }

        if (_MovieCtrl == null)
        {
            if (_createVideoManager() == false)
                return;
        }

        if (UseSDCard == true)
        {
            // On Android the name becomes an absolute file URL under the app's external files
            // Movie folder, built from the bundle identifier. On iPhone the file is first checked
            // on disk; if it is missing, onfinish runs immediately instead of loading.
            if (TsPlatform.IsAndroid == true)
                filename = MelreLix.StringBuilder.StringFormat("file:///storage/emulated/0/Android/data/{0}/files/Movie/{1}.mp4", Application.bundleIdentifier, filename);

            if (UseSDCard == true)
            {
                if (TsPlatform.IsIPhone == true)
                {
                    string pathForFile = TsBundle.Option.GetRootPathWithoutProtocol();
                    pathForFile = MelreLix.StringBuilder.StringFormat("{0}/movie/{1}.mp4", pathForFile, filename);
                    if (File.Exists(pathForFile) == true)
                    {
                        string pathforURL = TsBundle.Option.GetProtocolRootPath();
                        filename = MelreLix.StringBuilder.StringFormat("{0}/movie/{1}.mp4", pathforURL, filename);
                    }
                    else
                    {
                        onfinish();
                        return;
                    }
                }
            }
        }

        _MovieCtrl.Load(filename);

        // OnFinish is stored after Load and is what the end and error handlers invoke.
        OnFinish = onfinish;
    }

    private bool _createVideoManager()
    {
        GameObject create = Instantiate(Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/VideoManager") as GameObject) as GameObject;

        create.transform.parent = transform;
        DontDestroyOnLoad(create);

        _MovieCtrl = create.GetComponent<MediaPlayerCtrl>();
        if (_MovieCtrl == null)
        {
            Debug.LogError("MediaPlayerCtrl Create Fail!!!! ");
            return false;
        }

        _MovieCtrl.OnReady = new MediaPlayerCtrl.VideoReady(_onVideoReady);
        _MovieCtrl.OnEnd = new MediaPlayerCtrl.VideoEnd(_onVideoEnd);
        _MovieCtrl.OnVideoError = new MediaPlayerCtrl.VideoError(_onVideoError);

        // The player quad is scaled to 1280 by 800 units and centred on this form.
        Vector3 scale = _MovieCtrl.transform.localScale;
        scale.x = 1280;
        scale.y = 800;
        scale.z = 1.0f;

        _MovieCtrl.transform.localScale = scale;
        _MovieCtrl.transform.localPosition = Vector3.zero;


        return true;
    }

    private void _onVideoReady()
    {
        Debug.LogError("_onVideoReady");

        Show();

        _MovieCtrl.Play();

        _Background.gameObject.SetActive(true);

        TsPlatform.IsPlayMovie      = true;
    }

    private void _onVideoEnd()
    {
        Debug.LogError(string.Format("_onVideoEnd - {0}", _Background.gameObject.activeInHierarchy.ToString()));

        // The flag guard makes the end handling run once per playback: an end event arriving after
        // the flag is cleared returns here.
        if (TsPlatform.IsPlayMovie == false)
        {
            return;
        }

        TsPlatform.IsPlayMovie = false;

        if (OnFinish != null)
        {
            OnFinish();
        }

        _Background.gameObject.SetActive(false);
        Destroy(_MovieCtrl.gameObject);
        _MovieCtrl = null;

        UIFormManager.Instance.CloseUIForm<UIMovieCtrl>("MovieCtrl");
    }

    private void _onVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {
        Debug.LogError(string.Format("VideoError = {0}, {1}", errorCode.ToString(), errorCodeExtra.ToString()));

        // Unlike the end handler, this one does not check the flag, and it null-checks the player
        // before destroying it.
        TsPlatform.IsPlayMovie = false;

        if (OnFinish != null)
        {
            OnFinish();
        }

        _Background.gameObject.SetActive(false);
        if (_MovieCtrl != null)
        {
            Destroy(_MovieCtrl.gameObject);
            _MovieCtrl = null;
        }

        UIFormManager.Instance.CloseUIForm<UIMovieCtrl>("MovieCtrl");
    }
}
