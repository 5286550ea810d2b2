/*
 * Shows a speaker portrait panel that slides in from a side chosen by its MoveableType. SetContorl
 * binds the panel named after that type and offsets its base position, ShowPortrait fills texture
 * and name and plays a sound before showing, and HidePortrait hides it. _Show tracks visibility,
 * and ACTIVE reports it only once a panel is bound. _currentCharCode together with the label text
 * lets a repeated call for the same speaker skip reloading.
 */
using static Char_Define;
using UnityEngine;
using foundation;



internal class HeroMessagePortrait : CMovePanel
{
	private MoveableType _Type;

	private UITexture _texturePortrait;
	private UITexture _texturePortrait_Down;
	public Texture TextureBase;
	private UILabel _labelName;

	int _currentCharCode = 0;

	bool _Show;

	Transform m_Name;
	public HeroMessagePortrait(MoveableType type, float movespeed)
	{
		_Type = type;
		_fMoveSpeed = movespeed;
	}

	public Transform MoveMain
	{
		get
		{
			return _trMovePanel;
		}
	}

	public bool ACTIVE
	{
		get
		{
			if (_trMovePanel == null)
				return false;

			return _Show;
		}
	}

	public void SetContorl(UIForm form)
	{
		// The panel is looked up by the enum value's name; if none is found nothing else binds and
		// ACTIVE stays false.
		form.BindControl(ref _trMovePanel, _Type.ToString());
		if (_trMovePanel != null)
		{
			form.BindControl(_trMovePanel, ref _texturePortrait, "Texture");
			form.BindControl(_trMovePanel, ref _labelName,	 "Label_Name");

			_vTargerPos = _trMovePanel.localPosition;
			// _vBasePos starts at the bound position and is moved sideways, e.g. with Screen.width
			// 1280 a left portrait's x becomes target x minus 640, an NPC one target x plus 1152.
			_vBasePos = _vTargerPos;

			if (_Type == MoveableType.Message_Portrait_Left)
				_vBasePos.x = _vBasePos.x - (Screen.width * 0.5f);
			else if (MoveableType.Message_Portrait_Right == _Type)
				_vBasePos.x = _vBasePos.x + (Screen.width * 0.5f);
			else if (_Type == MoveableType.Message_Portrait_Npc)
			{
				// Only the two NPC types bind the lower texture, so _texturePortrait_Down stays
				// null for left and right portraits.
				form.BindControl(_trMovePanel, ref _texturePortrait_Down, "Texture_Down");

				_vBasePos.x = _vBasePos.x + (Screen.width * 0.9f);
			}
			else if (_Type == MoveableType.Message_Portrait_Npc_Left)
			{
				form.BindControl(_trMovePanel, ref _texturePortrait_Down, "Texture_Down");

				_vBasePos.x = _vBasePos.x - (Screen.width * 0.9f);
			}

			form.BindControl(_trMovePanel, ref m_Name, "Name");

			base.HideDirect();
		}
	}

    public void ShowPortrait(string name, int charcode, ePortraitExpression expression = ePortraitExpression.none)
	{
		// The name object is re-enabled before the null checks, undoing HideNPCName even when the
		// method returns early.
		NGUITools.SetActive(m_Name.gameObject, true);

		if (_texturePortrait == null)
			return;

		if (_labelName == null)
			return;

		NrTableCharInfo charinfotable = null;
		// Char code 0 uses the externally assigned TextureBase; a code with no table entry or no
		// loadable texture leaves the current texture in place.
		if (charcode == 0)
		{
			if (_texturePortrait.mainTexture != TextureBase)
			{
				_texturePortrait.mainTexture = TextureBase;
			}
		}
		else
		{
			charinfotable = NrTSingleton<TableCharInfo>.Instance.Get(charcode);
			if (charinfotable != null)
			{
				//  캐릭터 초상화
                string strFilePath = charinfotable.GetillustTextrurePath(expression);

                Texture2D texture = MelreLix.ScreenUtility.GetTextureAtFile(strFilePath, _texturePortrait);
				if (texture != null)
				{
					_texturePortrait.mainTexture = texture;
				}
			}
		}

        if (string.IsNullOrEmpty(name))
        {
            if (charinfotable != null)
            {
                name = charinfotable.strName;
            }
        }

        // An empty name falls back to the table name; a null result becomes empty before
        // $USERNAME$ is replaced with the user's name.
        name = (name ?? string.Empty).Replace("$USERNAME$", User.Instance.Name);

		// Same name, same char code and already showing only plays the talk sound, skipping the
		// lower texture, the appear sound and Show.
		if (_labelName.text == name && _currentCharCode == charcode && ACTIVE)
		{
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "TEXT", "TALK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

			return;
		}

		_currentCharCode = charcode;

		// NPC portraits also load a second texture whose path is the illustration path with _under
		// and the platform postfix appended.
		if (_Type == MoveableType.Message_Portrait_Npc ||
			_Type == MoveableType.Message_Portrait_Npc_Left)
		{
			if (charinfotable != null)
			{
				string strFilePath_right = MelreLix.StringBuilder.StringFormat("{0}_under{1}.assetbundle", charinfotable.szillustpath, TsPlatform.GetPlatformPostfix());
				Texture2D texture_right = MelreLix.ScreenUtility.GetTextureAtFile(strFilePath_right, 
																				  _texturePortrait_Down);
				if (texture_right != null)
				{
					_texturePortrait_Down.mainTexture = texture_right;
				}
			}
		}
		
		if (_labelName != null)
		{
			_labelName.text = name;
		}

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "TEXT", "PERSON-APPEAR", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

		_Show = true;

		Show();
	}

	public void HidePortrait(bool bDirect)
	{
		if (_texturePortrait == null)
			return;
		
		if (ACTIVE == false)
			return;

		// Clearing _Show first makes later calls return early at the ACTIVE check.
		_Show = false;

		if (bDirect)
			HideDirect();
		else
			Hide();
	}

    public void SetScale(bool bActive)
    {
        if (false == ACTIVE)
            return;

		// Only left and right portraits are scaled; NPC types return unchanged.
		if (MoveableType.Message_Portrait_Left != _Type && MoveableType.Message_Portrait_Right != _Type)
			return;

        Vector3 scale = _texturePortrait.transform.localScale;

        // Active portraits tween to scale 1 at full colour over 0.3 seconds, inactive ones to 0.9
        // and 0.6 grey; z scale is kept.
        if (true == bActive)
        {
            scale.x = scale.y = 1f;

            TweenScale tween = TweenScale.Begin(_texturePortrait.gameObject, 0.3f, scale);

            tween.style = UITweener.Style.Once;

            _texturePortrait.color = new Color(1f, 1f, 1f);
        }
        else
        {
            scale.x = scale.y = 0.9f;

            TweenScale tween = TweenScale.Begin(_texturePortrait.gameObject, 0.3f, scale);

            tween.style = UITweener.Style.Once;

            _texturePortrait.color = new Color(0.6f, 0.6f, 0.6f);
        }
    }

	protected override void _Callback_MoveShow()
	{
	}

	protected override void _Callback_MoveHide()
	{
		Close();
	}

	public void HideNPCName()
	{
		NGUITools.SetActive(m_Name.gameObject, false);
	}
}
