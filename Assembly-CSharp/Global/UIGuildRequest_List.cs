/*
 * Rows are built by the window's grid, which passes each row's data to SetGridData. SetInfo keeps
 * that data and links it back to this row. It then fills the labels and shows the buttons for a
 * member or an applicant. Each button press calls the matching delegate in the data, passing the
 * shown user's id.
 */
using UnityEngine;

/// <summary>
/// One row of the guild info window's member list and applicant list: a member (name and level, with
/// duty-change and expel buttons) or an applicant (name, level, with accept and refuse buttons).
/// The window's grid hands each row its data through SetGridData({ index, clGuildRequest_List }).
/// </summary>
public class UIGuildRequest_List : MonoBehaviour
{
	public delegate void DelegateClick(long i64UserID);

	/// <summary>
	/// The data for one row. When member info is set, it is used and applicant info is ignored.
	/// </summary>
	public class clGuildRequest_List
	{
		public DelegateClick OnClick_Join;
		public DelegateClick OnClick_Cancel;
		public DelegateClick OnClick_Change;
		public DelegateClick OnClick_Delete;
		public cl_GuildMemberInfo _GuildMemberInfo;
		public cl_GuildApplicantInfo _GuildApplicantInfo;
		public long i64GuildID;
		/// <summary>
		/// Set by SetInfo to the row now showing this data.
		/// </summary>
		public UIGuildRequest_List _UIGuildRequest_List;
	}

	[SerializeField] private UILabel m_lbName;
	[SerializeField] private UILabel m_lbLevel;
	[SerializeField] private UIButton m_btJoin;
	[SerializeField] private UIButton m_btCancel;
	[SerializeField] private UIButton m_btChange;
	[SerializeField] private UIButton m_btDelete;

	/// <summary>
	/// Passed to every click callback. It keeps its old value when the info has neither member nor
	/// applicant data.
	/// </summary>
	public long m_i64UserID;
	private clGuildRequest_List m_Info;

	void Awake()
	{
		AddClick(m_btJoin, Click_Join);
		AddClick(m_btCancel, Click_Cancel);
		AddClick(m_btChange, Click_Change);
		AddClick(m_btDelete, Click_Delete);
	}

	static void AddClick(UIButton button, EventDelegate.Callback callback)
	{
		if (button == null)
			return;
		// Clearing first removes handlers set in the inspector, so a press runs only this row's
		// handler.
		button.onClick.Clear();
		button.onClick.Add(new EventDelegate(callback));
	}

	public void SetGridData(object[] obj)
	{
		// Index 0 (the row index) is not read. If obj[1] is not this type, the row is left as it
		// was.
		clGuildRequest_List info = obj[1] as clGuildRequest_List;
		if (info == null)
			return;
		SetInfo(info);
	}

	public void SetInfo(clGuildRequest_List info)
	{
		m_Info = info;
		info._UIGuildRequest_List = this;

		bool isMember = info._GuildMemberInfo != null;
		if (isMember)
		{
			m_i64UserID = info._GuildMemberInfo.i64UserID;
			SetText(m_lbName, info._GuildMemberInfo.GetName());
			SetText(m_lbLevel, info._GuildMemberInfo.i16Level.ToString());
		}
		else if (info._GuildApplicantInfo != null)
		{
			m_i64UserID = info._GuildApplicantInfo.i64UserID;
			SetText(m_lbName, TKString.NEWString(info._GuildApplicantInfo.strName));
			SetText(m_lbLevel, info._GuildApplicantInfo.i16Level.ToString());
		}

		// With neither info set, the applicant buttons show.
		SetShow(m_btJoin, !isMember);
		SetShow(m_btCancel, !isMember);
		SetShow(m_btChange, isMember);
		SetShow(m_btDelete, isMember);
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}

	static void SetShow(UIButton button, bool show)
	{
		if (button != null)
			button.gameObject.SetActive(show);
	}

	/// <summary>
	/// Nothing runs before SetInfo or when the window left that delegate null.
	/// </summary>
	void Click(DelegateClick callback)
	{
		if (m_Info != null && callback != null)
			callback(m_i64UserID);
	}

	public void Click_Join() { Click(m_Info == null ? null : m_Info.OnClick_Join); }
	public void Click_Cancel() { Click(m_Info == null ? null : m_Info.OnClick_Cancel); }
	public void Click_Change() { Click(m_Info == null ? null : m_Info.OnClick_Change); }
	public void Click_Delete() { Click(m_Info == null ? null : m_Info.OnClick_Delete); }
}
