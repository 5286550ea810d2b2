/*
 * Popup that announces an obtained rune with its name and explanation, fades itself in, and runs a
 * callback set by the caller when OK is pressed.
 */
using UnityEngine;
using System;
using Teldetec.Framework;
using Teldetec.Memory;
using Teldetec.COMMON;
using MelreLix;

public class UIRuneGetInfo : UIForm {

	#region UI바인딩
	UIButton		_btnOk;
	UILabel			_labelRuneName;
	UILabel			_labelRuneInfo;
	UISprite		_spriteAttributeUp;

	public delegate void DelegateClick();
	DelegateClick	_onClick			= null;
	#endregion

	/// <summary>
	/// Write-only and may stay null; the compose and evolve helpers set it to their ReturnUI.
	/// </summary>
	public DelegateClick OnClick
	{
		set
		{
			_onClick					= value;
		}
	}

	public UIRuneGetInfo()
	{
	}

	public override void BindUIControls ()
	{
		BindControl(ref _btnOk, "Button_OK");
		BindControl(ref _labelRuneName, "Label_ItemName");
		BindControl(ref _labelRuneInfo, "Label_ItemAttribute");
		BindControl(ref _spriteAttributeUp, "SpriteUp");
	}

	public override void BindUIEvents ()
	{	
		BindEvent (_btnOk, _onClickOK);
	}

	public void OpenAfter1Second()
	{
		// Invoke calls the method by its name, so this string must match OpenTweenAlpha exactly.
		Invoke ("OpenTweenAlpha", 1f);
	}

	public void OpenTweenAlpha()
	{
		TweenAlpha tlax = GetComponent<TweenAlpha>();
		if(tlax == null)
			tlax = gameObject.AddComponent<TweenAlpha>();
		
		tlax.from = 0f;
		tlax.to	= 1f;
		tlax.duration = 0.5f;
		// Resetting first makes a reused tween start again from transparent instead of where it
		// last stopped.
		tlax.ResetToBeginning();
		tlax.PlayForward();

		Open ();
	}

	public void SetRuneInfo(clRUNE_INFO clRuneInfo)
	{
		NrTableRune_Info runeInfo = foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(clRuneInfo.i32RuneUnique);
		if(runeInfo != null)
		{
			string szText = string.Empty;
			szText = foundation.NrTSingleton<TableText>.Instance.GetText(runeInfo.strTextTypeName,
			                                                                     runeInfo.strTextKeyName);
			_labelRuneName.text = StringBuilder.StringFormat("[FFA94D]" + szText);

			string szText1 = foundation.NrTSingleton<TableText>.Instance.GetText(runeInfo.strTextTypeExplain,
			                                                                                   runeInfo.strTextKeyExplain);
			// Puts the rune's first parameter into the @param1@ placeholder. The text is then cut
			// at the first % sign, and the % is added back.
			szText1				= szText1.Replace("@param1@", runeInfo.fParam[0].ToString());

			string szCutString	= szText1.Substring(0, szText1.IndexOf("%"));
			_labelRuneInfo.text	= StringBuilder.StringFormat("[ffc09a]" + szCutString.ToString() + "%");

			// Places the attribute sprite at x = half the label width + 1, so a 120-wide label
			// puts it at x 61, y 2.
			float nTextSizeX	= _labelRuneInfo.localSize.x;
			_spriteAttributeUp.transform.localPosition = new Vector3 (nTextSizeX / 2 + 1, 2, 0);
		}
	}

	void _onClickOK()
	{
		// The callback runs before Close, while the popup is still open.
		if(_onClick != null)
		{
			_onClick ();
		}

		Close ();
	}
}
