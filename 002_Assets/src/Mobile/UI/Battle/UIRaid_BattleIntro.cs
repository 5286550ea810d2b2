/*
 * Shows a dungeon boss name or a chapter boss name after a short delay, then tweens it to
 * invisible. Each setter picks one of the two labels through the _bBoss or _bChapterBoss flag,
 * stores its text and arms a shared 0.3 s timer. UpdateForm polls that timer and, once it elapses,
 * activates the chosen label and starts the alpha tween. When the tween ends, _CallWhenFinished
 * calls both setters with false, which clears both flags and texts.
 */
using MelreLix;
using UnityEngine;

public class UIRaid_BattleIntro : UIForm
{
	private bool _bBoss;

	private bool _bChapterBoss;

	private UILabel _Name;

	private UILabel _Boss;

	private TimesUtility.CDelayTime cTime = new TimesUtility.CDelayTime();

	private Transform _tfBossName;

	public override void BindUIControls()
	{
		BindControl(ref _Name, "Label_Name");
		BindControl(ref _Boss, "Label_Boss_Name");
		BindControl(ref _tfBossName, "goBossName");
	}

	public override void BindUIEvents()
	{
	}

	public override void Open()
	{
		base.Open();
		_Boss.gameObject.SetActive(false);
		_Name.gameObject.SetActive(false);
		_Boss.text = string.Empty;
		_Name.text = string.Empty;
		_Name.color = new Color(1f, 124f / 255f, 0f);
	}

	public void setDungeonBossName(bool enable, string text)
	{
		_Name.gameObject.SetActive(value: false);
		_Name.text = text;
		// Zeroes only the alpha of the chapter-boss label and keeps its RGB; the chapter setter
		// restores alpha to 1.
		_Boss.color = new Color(_Boss.color.r, _Boss.color.g, _Boss.color.b, 0f);
		_bBoss = enable;
		_bChapterBoss = false;
		if (enable)
		{
			// Both setters share this timer, so the later call decides which label UpdateForm
			// reveals.
			cTime.Set(0.3f);
			cTime.Play();
		}
	}

	public void setDungenonChapterBossName(bool enable, string text)
	{
		_Boss.gameObject.SetActive(value: false);
		_Boss.text = text;
		_Boss.color = new Color(_Boss.color.r, _Boss.color.g, _Boss.color.b, 1f);
		_bBoss = false;
		_bChapterBoss = enable;
		if (enable)
		{
			cTime.Set(0.3f);
			cTime.Play();
		}
	}

	public override void UpdateForm()
	{
		if (cTime.CheckTime())
		{
			// Stopping the timer keeps this branch from running again on later frames until a
			// setter re-arms it.
			cTime.Stop();
			_Name.gameObject.SetActive(_bBoss);
			_Boss.gameObject.SetActive(_bChapterBoss);
			FadeIn_Label(1f);
		}
	}

	public Transform GetNameParent()
	{
		return _tfBossName;
	}

	public void Label_AlphaInit()
	{
	}

	public void FadeIn_Label(float fDuration)
	{
		_Name.alpha = 1f;
		TweenAlpha tweenAlpha = null;
		if (_bBoss)
		{
			// Tweens alpha from fully visible down to 0, so the label fades away rather than in.
			tweenAlpha = TweenAlpha.Begin(_Name.gameObject, fDuration, 0f);
		}
		else if (_bChapterBoss)
		{
			tweenAlpha = TweenAlpha.Begin(_Boss.gameObject, fDuration, 0f);
		}
		// The 1.2 s delay holds the label fully visible before the fade over fDuration begins.
		tweenAlpha.delay = 1.2f;
		tweenAlpha.ignoreTimeScale = false;
		// The tween calls back by method name on eventReceiver, which is this form's GameObject.
		tweenAlpha.callWhenFinished = "_CallWhenFinished";
		tweenAlpha.eventReceiver = base.gameObject;
	}

	private void _CallWhenFinished()
	{
		// Passing false clears the flags and texts without re-arming the timer.
		setDungeonBossName(enable: false, string.Empty);
		setDungenonChapterBossName(enable: false, string.Empty);
	}

	public void FadeOut_Label(float fDuration)
	{
		Label_AlphaInit();
		_Name.alpha = 0f;
		// Tweens _Name from alpha 0 up to 1, the reverse of FadeIn_Label.
		TweenAlpha obj = TweenAlpha.Begin(_Name.gameObject, fDuration, 1f);
		obj.ignoreTimeScale = false;
	}
}
