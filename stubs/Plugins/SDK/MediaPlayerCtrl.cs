// Stand-in for Easy Movie Texture's MediaPlayerCtrl: no video is shown here, so a loaded movie reports ready on the next frame and, once played, ends on the frame after.
using UnityEngine;

public partial class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_ERROR
	{
		MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
		MEDIA_ERROR_IO = -1004,
		MEDIA_ERROR_MALFORMED = -1007,
		MEDIA_ERROR_TIMED_OUT = -110,
		MEDIA_ERROR_UNSUPPORTED = -1010,
		MEDIA_ERROR_SERVER_DIED = 100,
		MEDIA_ERROR_UNKNOWN = 1,
	}

	public delegate void VideoReady();
	public delegate void VideoEnd();
	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

	public VideoReady OnReady;
	public VideoEnd OnEnd;
	/// <summary>
	/// Never raised here; the plugin raises it on playback errors.
	/// </summary>
	public VideoError OnVideoError;

	string m_strFileName;

	bool mLoaded = false;
	bool mPlaying = false;

	public void Load(string strFileName)
	{
		m_strFileName = strFileName;
		mLoaded = true;
		mPlaying = false;
	}

	public void Play()
	{
		mPlaying = true;
	}

	void Update()
	{
		if (mPlaying)
		{
			mPlaying = false;
			if (OnEnd != null) OnEnd();
		}
		else if (mLoaded)
		{
			mLoaded = false;
			if (OnReady != null) OnReady();
		}
	}
}
