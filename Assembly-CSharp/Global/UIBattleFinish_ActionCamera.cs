using System.Collections;
using UnityEngine;

/// <summary>
/// The screen over the finishing action camera of a battle and of the hero evolution cut-scene
/// ("Battle_Normal_Finish_ActionCamera"): StartWhiteOut whites the screen out, and once it is white calls the
/// caller back (which changes the model or the scene under it) and fades back in.
/// </summary>
public class UIBattleFinish_ActionCamera : UIForm
{
	public delegate void WhiteOutCallback();

	public const float WHITE_OUT_TIME = 0.5f;

	private UISprite _spWhite;

	public bool IsWhiteOut { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _spWhite, "Sprite_White");
	}

	public void StartWhiteOut(WhiteOutCallback callback)
	{
		Open();
		StartCoroutine(_WhiteOut(callback));
	}

	private IEnumerator _WhiteOut(WhiteOutCallback callback)
	{
		IsWhiteOut = true;
		for (float time = 0f; time < WHITE_OUT_TIME; time += Time.deltaTime)
		{
			_SetAlpha(time / WHITE_OUT_TIME);
			yield return null;
		}
		_SetAlpha(1f);

		if (callback != null)
			callback();

		for (float time = 0f; time < WHITE_OUT_TIME; time += Time.deltaTime)
		{
			_SetAlpha(1f - time / WHITE_OUT_TIME);
			yield return null;
		}
		_SetAlpha(0f);
		IsWhiteOut = false;
	}

	private void _SetAlpha(float alpha)
	{
		if (_spWhite != null)
			_spWhite.alpha = alpha;
	}
}
