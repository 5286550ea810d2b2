using System.Collections.Generic;
using System.Text;

/// <summary>
/// The guild notice board ("Guild_Board", opened from the guild camp): the members' notices, oldest first.
/// When a notice is written or deleted the answer has it sort the guild's notices again (NoticeSort) and
/// show them (SetNoticeMessage).
/// </summary>
public class UIGuild_Board : UIForm
{
	private UILabel _lbNotice;
	private UIButton _btnClose;

	private readonly List<cl_Guild_Notice_Board_Info> _listNotice = new List<cl_Guild_Notice_Board_Info>();

	public override void BindUIControls()
	{
		BindControl(ref _lbNotice, "Label_Notice");
		BindControl(ref _btnClose, "Button_Close");
	}

	public override void BindUIEvents()
	{
		if (_btnClose != null)
			BindEvent(_btnClose, new EventDelegate.Callback(Close));
	}

	public override void Open()
	{
		base.Open();
		NoticeSort();
		SetNoticeMessage();
	}

	public void NoticeSort()
	{
		User.Instance.GuildInfo.SortNoticeBoard();
		_listNotice.Clear();
		_listNotice.AddRange(User.Instance.GuildInfo.GetNoticeBoardAll());
	}

	public void SetNoticeMessage()
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _listNotice.Count; i++)
			sb.AppendLine(string.Format("[{0}] : {1}", TKString.NEWString(_listNotice[i].strName), TKString.NEWString(_listNotice[i].strText)));
		if (_lbNotice != null)
			_lbNotice.text = sb.ToString();
	}
}
