using UnityEngine;

// The "Intro_Login" screen: the title picture shown from the auth server's answer until the game
// server's login is through (then NrAttemptLogin, the loading page and the first battle close it).
// ChangeTextureBG shows the title picture; StartTime starts the intro's movie clock.
public class UIIntroLogin : UIForm
{
	private UITexture _textureBG;
	private float _fStartTime = -1f;

	public float StartedAt { get { return _fStartTime; } }

	public override void BindUIControls()
	{
		BindControl(ref _textureBG, "Texture_BG");
	}

	public void ChangeTextureBG()
	{
		if (_textureBG == null)
			return;
		NGUITools.SetActive(_textureBG.gameObject, true);
	}

	public void StartTime()
	{
		_fStartTime = Time.realtimeSinceStartup;
	}
}
