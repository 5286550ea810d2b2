using System.Collections.Generic;

/// <summary>
/// The guild production list ("Guild_Produce_List"): the work load each member has put into the item being made.
/// The work-load answers (GS_GUILD_MAKEITEM_WORKLOAD, guild battle finish) hand it the leading member's and the
/// user's new work load (SetGuildMakeItemWorkLoad); the rows are read from the guild's make-item data.
/// </summary>
public class UIGuild_Produce_List : UIForm
{
	private UILabel _lbList;
	private UILabel _lbFirst;
	private UILabel _lbMyWorkLoad;

	private long _i64FirstUserID;
	private long _i64MyWorkLoad;
	private readonly List<cl_GuildMakeItemData> _listItem = new List<cl_GuildMakeItemData>();

	public override void BindUIControls()
	{
		BindControl(ref _lbList, "Label_List");
		BindControl(ref _lbFirst, "Label_First");
		BindControl(ref _lbMyWorkLoad, "Label_MyWorkLoad");
	}

	public override void Open()
	{
		base.Open();
		cl_GuildMakeItemData item = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
		_i64MyWorkLoad = item != null ? item.i64WorkLoad : 0;
		_SetList();
	}

	public void SetGuildMakeItemWorkLoad(cl_GuildMakeItemWorkLoad _FirstWorkLoad, cl_GuildMakeItemWorkLoad _MyWorkLoad, long i64UserID)
	{
		if (_FirstWorkLoad != null && _FirstWorkLoad.i64UserID > 0)
			_i64FirstUserID = _FirstWorkLoad.i64UserID;
		if (_MyWorkLoad != null && _MyWorkLoad.i64UserID == User.Instance.UserID)
			_i64MyWorkLoad = _MyWorkLoad.i64AfterWorkLoad;
		_SetList();
	}

	// Members making an item, most work load first.
	private void _SetList()
	{
		_listItem.Clear();
		cl_GuildMakeItemData[] items = User.Instance.GuildInfo.m_GuildMakeItemData;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] != null && items[i].i64UserID > 0)
				_listItem.Add(items[i]);
		}
		_listItem.Sort((a, b) => b.i64WorkLoad.CompareTo(a.i64WorkLoad));

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < _listItem.Count; i++)
		{
			cl_GuildMemberInfo member = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(_listItem[i].i64UserID);
			string strName = member != null ? TKString.NEWString(member.strName) : _listItem[i].i64UserID.ToString();
			sb.AppendLine(strName + " : " + _listItem[i].i64WorkLoad);
		}
		if (_lbList != null)
			_lbList.text = sb.ToString();
		if (_lbFirst != null)
		{
			cl_GuildMemberInfo first = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(_i64FirstUserID);
			_lbFirst.text = first != null ? TKString.NEWString(first.strName) : string.Empty;
		}
		if (_lbMyWorkLoad != null)
			_lbMyWorkLoad.text = _i64MyWorkLoad.ToString();
	}
}
