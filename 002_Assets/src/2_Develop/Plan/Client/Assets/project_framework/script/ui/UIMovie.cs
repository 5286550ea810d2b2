/*
 * Plays a full-screen movie while hiding the rest of the UI, then puts the UI back. Open records
 * every active panel and closes them. PlayMovie then hands the movie to a UIMovieCtrl form, with
 * _Play_Finish as its finish callback. When playback ends, _Play_Finish fades the screen out over
 * FADE_INOUT seconds. The fade-out callback reopens the recorded panels, runs the caller's
 * callback and fades back in. Open clears the stored callback, so it has to run before PlayMovie.
 */
using System.Collections.Generic;
using MelreLix;
using UnityEngine;

public class UIMovie : UIForm {

    private const float                  FADE_INOUT = 1.5f;

    private UISprite                     _Background;
    private delegateFinish               _onFinish;
    private bool                         _IsPlayMovie;
    /// <summary>
    /// Panels that were active when Open ran; _EnableUI closes and later reopens exactly these
    /// entries.
    /// </summary>
    private List<UIForm>                 _uiLists = new List<UIForm>();


    public UIMovie()
    {
    }

    public bool IsPlayMovie             { get { return _IsPlayMovie; } }

    public delegate void delegateFinish();

    public override void Init()
    {
        base.Init();
    }



    public override void BindUIControls()
    {
        base.BindUIControls();
        BindControl(ref _Background, "Background");
    }


    public override void Open()
    {
        base.Open();

        _uiLists.Clear();
        UIFormManager.Instance.GetAllActivePanel(ref _uiLists);

        _EnableUI(false);
        NGUITools.SetActive(_Background.gameObject, false);

        _onFinish                   = null;
    }



    /// <summary>
    /// In the editor no movie is played and the finish sequence starts at once, so the fade and the
    /// callback still happen.
    /// </summary>
    public void PlayMovie(string moviename, delegateFinish onFinish)
    {
        _onFinish                   = onFinish;

        if (TsPlatform.IsEditor == false)
        {
            // This path under persistentDataPath is only logged; UIMovieCtrl receives the bare
            // name and, with UseSDCard set, builds its own path.
            string filenname            = MelreLix.StringBuilder.StringFormat("{0}/Movie/{1}.mp4", Application.persistentDataPath, moviename);
            Debug.LogError(string.Format("PlayMovie - {0}", filenname));

            UIMovieCtrl movie               = UIFormManager.Instance.OpenUIForm<UIMovieCtrl>("MovieCtrl", TsLoadRequest.LoadType.None, "UI Root (2D)");
            {
                if (movie != null)
                    movie.PlayMovie(moviename, _Play_Finish, true);
            }

            _IsPlayMovie                = true;
        }
        else
        {
            _Play_Finish();
        }
    }


    private void _PlayMovie(bool touchFinish)
    {
        _EnableUI(false);
    }

    private void _EnableUI(bool bEnable)
    {
        if (_uiLists.Count <= 0)
            return;

        int count                   = _uiLists.Count;
        // Types are compared exactly, so the fade, movie, movie control and patch launcher forms
        // are never closed or reopened here; a subclass of any of them would not be skipped.
        for (int i = 0; i < count; ++i)
        {
            if (_uiLists[i].GetType().Equals(typeof(UIFadeIO)) == true)
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UIMovie)) == true)
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UIMovieCtrl)) == true)
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UINPatchLauncher)) == true)
                continue;

            if (bEnable == true)
                _uiLists[i].Open();
            else
                _uiLists[i].Close();
        }
    }

    private void _Play_Finish()
    {
        Debug.LogError("_Play_Finish");
        ScreenUtility.FadeOut(FADE_INOUT, _onFinish_FadeIn);
    }

    private void _onFinish_FadeIn()
    {
        // Runs while the screen is faded out: the panels come back first, then the caller's
        // callback runs, then the fade-in starts.
        _EnableUI(true);

        if (_onFinish != null)
            _onFinish();

        ScreenUtility.FadeIn(FADE_INOUT, 0f);
    }
}
