/*
 * Shows one guild PVP participant, a hero card and a name label, in the team slot chosen by Init's
 * index. Init binds the slot's controls and resets them; SetSolCard then fills them, and
 * isBattleMember reports whether a positive user ID is set.
 */
using UnityEngine;
using System;
using MelreLix;

public class UIGuildPVP_PeopleInfo
{
	private Transform _trDLG;
	private Transform _trSolCardParent;
	public UISoldierCard _uiSolCard = new UISoldierCard();
	private UILabel _uiUserName;
	private System.Int64 _i64UserID;
	public long i64UserID { get { return _i64UserID; } }

	public int siTeamIndex;

	/// <summary>
	/// Must run first; siTeamIndex is set before binding because control names are built from it.
	/// </summary>
	public void Init( UIForm form, int teamIndex )
	{
		siTeamIndex = teamIndex;

		_bindUIControls( form );
		_bindUIEvents( form );

		InitPeopleInfo();
	}

	private void _bindUIControls(UIForm form)
	{
		form.BindControl( ref _trDLG, "Right_Window");

		/// 영웅카드 초기화
		form.BindControl(_trDLG, ref _trSolCardParent, StringBuilder.StringFormat( "SolCard_Slot{0}", siTeamIndex + 1), 0 );
		if(_trSolCardParent != null)
		{
			GameObject objModel = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _trSolCardParent, false);
			objModel.transform.localPosition = Vector3.zero;
			objModel.transform.localScale = Vector3.one;
			_uiSolCard = objModel.GetComponent<UISoldierCard>();
			_uiSolCard.Initialize();
			objModel.SetActive( false );
		}

		/// 명찰
		form.BindControl( _trDLG, ref _uiUserName, StringBuilder.StringFormat("Label_User{0}", siTeamIndex + 1), 0);
	}

	private void _bindUIEvents( UIForm form )
	{
	}

	
	public void InitPeopleInfo()
	{
		//인물초기화
		_uiSolCard.Initialize();
		_uiSolCard.gameObject.SetActive(false);

		_uiUserName.text = "-";
		// -1 marks the slot empty, so isBattleMember returns false.
		_i64UserID = -1;
	}

	public void SetSolCard(Teldetec.COMMON.GUILD_BATTLE_USER_INFO userInfo)
	{
		_i64UserID = userInfo.UserID;
		// Only slot 1 reaches the check; a hero shows only when both its ID and kind are positive.
		for(int slot = 0; slot < 2; ++slot)
		{
			if(slot<1) continue; //선봉장만 보임
			if(userInfo._AI_HERO_DATA._Hero[slot].i64HeroID > 0 && userInfo._AI_HERO_DATA._Hero[slot].Kind > 0)
			{
				
				_uiSolCard.Setcharacter_Other(userInfo._AI_HERO_DATA._Hero[slot].Kind, userInfo._AI_HERO_DATA._Hero[slot].GetLevel(), userInfo._AI_HERO_DATA._Hero[slot].GetGrade(), userInfo._AI_HERO_DATA._Hero[slot].byRarity);
				_uiSolCard.gameObject.SetActive(true);
			}
			else
			{
				_uiSolCard.Initialize();
				_uiSolCard.gameObject.SetActive(false);
			}
		}

		//이름
		if(userInfo.UserID <= 0)
		{
			_uiUserName.text = "-";
		}
		else
		{
			_uiUserName.text = TKString.NEWString(userInfo.name);
		}
	}

	public bool isBattleMember()
	{
		// Zero, negative and the -1 reset value all mean no member.
		if(_i64UserID <= 0)
		{
			return false;
		}

		return true;
	}

}
