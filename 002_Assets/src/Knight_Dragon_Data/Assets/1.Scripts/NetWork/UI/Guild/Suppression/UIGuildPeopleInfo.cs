/*
 * Shows one guild raid party slot: a user name label and two soldier cards. Init binds the slot's
 * controls by team index and puts a hidden card prefab under each card parent. InitPeopleInfo
 * resets the slot to empty. SetSolCard fills the slot from a server user record. isBattleMember
 * reports whether the slot holds a positive user ID.
 */
using UnityEngine;
using MelreLix;
using Teldetec.COMMON;
using Protocol;

public class UIGuildPeopleInfo
{
	private Transform _trDLG = null;
	private UILabel _UserName = null;
	/// <summary>
	/// Holds -1 after InitPeopleInfo and the server's UserID after SetSolCard; isBattleMember
	/// treats any value of 0 or less as an empty slot.
	/// </summary>
	private long _i64UserID = 0;
    public int siTeamIndex;

	public long i64UserID
	{
		get
		{
            return _i64UserID;
		}
	}

	private Transform[] tf_SolCardParent = new Transform[2];
	public UISoldierCard[] solCard = new UISoldierCard[2];

	/// <summary>
	/// Run this before InitPeopleInfo or SetSolCard, because they use solCard and _UserName, which
	/// are bound here. siTeamIndex is set first because the control names are built from it.
	/// </summary>
	public void Init( UIForm form, int teamIndex)
	{
        siTeamIndex = teamIndex;
		_bindUIControls(form);
		_bindUIEvents(form);

		InitPeopleInfo();
	}
	
	void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trDLG, "Left_Window");

		// For teamIndex 2, the label found under Left_Window is "Label_User2" and the card parents
		// are "SolCard_2_0" and "SolCard_2_1".
		form.BindControl(_trDLG, ref _UserName, StringBuilder.StringFormat("Label_User{0}", siTeamIndex), 0);

		for (int i = 0; i < 2; i ++)
		{
            form.BindControl(_trDLG, ref tf_SolCardParent[i], StringBuilder.StringFormat("SolCard_{0}_{1}", siTeamIndex, i), 0);
			if (tf_SolCardParent[i] != null)
			{
				GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", tf_SolCardParent[i], false);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				solCard[i] = go.GetComponent<UISoldierCard>();
				solCard[i].Initialize();
				go.SetActive(false);
			}
		}
	}

	void _bindUIEvents(UIForm form)
	{

	}

	public void InitPeopleInfo()
	{
		for (int i = 0; i < 2; i ++)
		{
			solCard[i].Initialize();
			solCard[i].gameObject.SetActive(false);
		}
		_i64UserID = -1;
		_UserName.text = "-";
	}

	public void SetSolCard(GUILD_BATTLE_USER_INFO userInfo, eElementType eStageElementType)
	{
        _i64UserID = userInfo.UserID;

		for (int i = 0; i < 2; i ++)
		{
			// A hero card shows only when both the hero ID and Kind are positive; otherwise the
			// card is reset and hidden.
			if (userInfo._AI_HERO_DATA._Hero[i].i64HeroID > 0 && userInfo._AI_HERO_DATA._Hero[i].Kind > 0)
			{
				solCard[i].Setcharacter_Other(userInfo._AI_HERO_DATA._Hero[i].Kind, userInfo._AI_HERO_DATA._Hero[i].GetLevel(), userInfo._AI_HERO_DATA._Hero[i].GetGrade(), userInfo._AI_HERO_DATA._Hero[i].byRarity);
				solCard[i].gameObject.SetActive(true);

				NrTableCharInfo _pTable_CharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(userInfo._AI_HERO_DATA._Hero[i].Kind);
				// Leader kinds, and kinds not found in the table, get the default element, so the
				// compare with the stage element uses that default.
				if (_pTable_CharInfo != null && !_pTable_CharInfo.IsLeader())
				{
					solCard[i].SetHeroElement(_pTable_CharInfo.ElementType);
					solCard[i].SetCompareElement(eStageElementType);

                    solCard[i].SetHeroElement(_pTable_CharInfo.ElementType);
                    solCard[i].SetCompareElement(eStageElementType);
				}
				else
				{
                    solCard[i].SetHeroElement(default(eElementType));
                    solCard[i].SetCompareElement(eStageElementType);
				}
			}
			else
			{
				solCard[i].Initialize();
				solCard[i].gameObject.SetActive(false);
			}
		}

		// A non-positive UserID shows "-", the same as the empty state that InitPeopleInfo sets.
		if (userInfo.UserID <= 0)
		{
			_UserName.text = "-";
		}
		else
		{
            _UserName.text = TKString.NEWString(userInfo.name);
		}
	}

	public bool isBattleMember()
	{
		if (_i64UserID <= 0)
			return false;

		return true;
	}
}
