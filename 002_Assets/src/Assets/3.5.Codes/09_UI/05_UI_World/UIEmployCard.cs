/*
 * Card view for one hero in the employ list. Set looks the character up, puts its face image and
 * grade icon on the child sprites matched by name, and stores the id. NGUI's OnClick on the now
 * enabled collider then passes that id to the CardClick delegate.
 */
using UnityEngine;
using Teldetec.Memory;
using Teldetec.Framework.Stage.MobileP31;

public class UIEmployCard : CEmploySlot
{
	#region CTRLs
	public	delegate void			DelegateClick( int iHeroKind );
	private	DelegateClick			_onClick;
	#endregion

	private int						_iHeroId;

	public DelegateClick	CardClick
	{
		set
		{
			_onClick	= value;
		}
	}

	public override void Set(int iCharKind, int i32Level)
	{
		NrTableCharBase tCharBase;
		if(null != TableCharBase.Instance.GetCharBase(iCharKind, out tCharBase))
		{
			UISprite[] _tSprList = GetComponentsInChildren<UISprite>();
			for(int i=0; i<_tSprList.Length; i++)
			{
				if(null == _tSprList[i]) continue;

				if(_tSprList[i].name == "emloyHero_card_img")
				{
					_tSprList[i].SetImageAtlas(TableCharInfo.Instance.GetFaceBoxPathByCharKind((int)tCharBase.i16CharKind));
				}
				else if(_tSprList[i].name == "frm_hero_grade")
				{
					_tSprList[i].SpriteName	= MelreLix.StringBuilder.StringFormat("icon_img_grade{0}", (int)tCharBase.eGrade);
				}
			}
		}

		// Stored even when the lookup fails, so a click still reports the id.
		_iHeroId	= iCharKind;
		gameObject.GetComponent<BoxCollider>().enabled	= true;
	}

	void OnClick()
	{
		if(null != _onClick)
			_onClick(_iHeroId);
	}
}
