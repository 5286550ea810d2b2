/*
 * Hosts the mail screen as a UIForm. Init creates one UIMail_Dlg and binds it to this form, and
 * the lifecycle and data calls below pass through to it only when it exists. Init must therefore
 * run before Open, because every forwarding path here does nothing while the dialog is null.
 */
using UnityEngine;

public class UIMail : UIForm 
{	
	// BindControl
	UIMail_Dlg _tMail;
		
		UIButton _btnHelpInfo;		// 도움말 정보
		public override void BindUIControls()
		{
			BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");
		}

		public override void BindUIEvents()
		{
			BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
		}
		
		/// <summary>
		/// The dialog is created once and reused. Calling Init again only rebinds its controls to
		/// this form.
		/// </summary>
		public override void Init()
	{
			if(_tMail == null)
				_tMail = new UIMail_Dlg();
			
			if(_tMail != null)
				_tMail.BindControls(this);
	}

	public override void Open()
	{
		base.Open();
		
		if(_tMail != null){
			// The title bar's close action goes to _Close_Mail, the same path that CallbackClose
			// uses.
			UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<global::TableText>.Instance.GetTextByInterface("53"), _Close_Mail, gameObject.name);
			_tMail.Show();
			
			MelreLix.ShaderUtility.EnabledBlur(true);

			if(User.Instance.IsAttendanceRewardShow())
				foundation.NrTSingleton<FiveRocksEventManager>.Instance.Placement("post_open");
		}
	}
	
	public override void UpdateForm()
	{
		if(_tMail != null){
			_tMail.Update();	
		}
	}
	
	////////////////////////////////////////////
	// 데이터 갱신
	////////////////////////////////////////////
	public void SetMail(Teldetec.COMMON.eMailType mailtype)
	{
		if(_tMail != null){
			_tMail.SetMail(mailtype);
		}
	}
	
	public void RemoveMail(Teldetec.COMMON.eMailType mailtype, long mailid, bool result = true)
	{
		if(_tMail != null){
			_tMail.RemoveMail(mailtype, mailid, result);
		}
	}
	
	public void RemoveMail_All(Teldetec.COMMON.eMailType mailtype)
	{
		if(_tMail != null){
			_tMail.RemoveMail_All(mailtype);
		}
	}
	
	public void AddMail(Teldetec.COMMON.eMailType mailtype, long mailid)
	{
		if(_tMail != null){
			_tMail.AddMail(mailtype, mailid);
		}
	}
	
	// 활성화된 mailtype의 모두수령을 다했음
	public void FinishTakeGiftAll()
	{
		UIItemReward_View ItemReward_View = UIFormManager.Instance.GetUIForm<UIItemReward_View>("ItemReward_View", "UI Root (2D)", TsLoadRequest.LoadType.None);
		// The reward view stays open and lists its items only if it is already active and holds at
		// least one item. Otherwise it is closed.
		if(ItemReward_View.isActiveAndEnabled && ItemReward_View.GetItemCount() > 0){
			ItemReward_View.ShowItemList(false);
		}else{
			UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
		}
	}
	
	private void _Close_Mail()
	{
		// IsClose becomes true once the dialog's _click_Close has run, so a second close request
		// from the title bar or CallbackClose is ignored.
		if(_tMail == null)	return;
		if(_tMail.IsClose)	return;
		_tMail._click_Close();
	}
	public override void CallbackClose()
	{
		_Close_Mail();
	}

		// 도움말 버튼 정보
		private void BtnClick_HelpInfo()
		{
			UIHelpInfo helpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if( helpInfo != null )
				helpInfo.OpenHelpInfo( 901, false );
		}
}
