/*
 * Popup where the player types a name and sends a friend request. Open clears the input and hides
 * the error label. The request button rejects the player's own name; otherwise it sends the
 * request through the friend manager and sets a pending flag that blocks further sends.
 * SetRequestResult handles the server's reply: it clears the flag, then either shows a success
 * notice and closes the popup, or puts the matching error text in the label.
 */
using UnityEngine;
using System;
using Teldetec.COMMON;
using foundation;

public class UIFriendAdd_Popup : UIForm
{
    #region control
    UIInput _inputName;
    UIButton _buttonCancel;
    UIButton _buttonRequest;
    UIButton _buttonClose;
    UILabel _labelErrorMessage;
    #endregion

    string _strPlayerName;
    /// <summary>
    /// True from the moment a request is sent until SetRequestResult runs; while it is set, the
    /// request button does nothing. Open does not reset it.
    /// </summary>
    bool _bSendRequest;

    public UIFriendAdd_Popup()
    {

    }

    public override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();

        // Both the input value and its label text are cleared, because the request handler reads
        // the name from the label text rather than from value.
        _inputName.value = string.Empty;
        _inputName.label.text = string.Empty;
        if (_labelErrorMessage != null)
        {
            _labelErrorMessage.gameObject.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();
    }

    public override void BindUIControls()
    {
        base.BindUIControls();
        BindControl(ref _inputName, "Input_Name");
        BindControl(ref _labelErrorMessage, "Label_ErrorMessage");
        BindControl(ref _buttonCancel, "Btn_Cancel");
        BindControl(ref _buttonRequest, "Btn_Request");
        BindControl(ref _buttonClose, "Btn_Close");
    }

    public override void BindUIEvents()
    {
        base.BindUIEvents();
        BindEvent(_buttonCancel, _BtnClick_Cancel);
        BindEvent(_buttonRequest, _BtnClick_Request);
        BindEvent(_buttonClose, _BtnClick_Close);
    }

    /// <summary>
    /// 패킷 수신처리 부분
    /// </summary>
    /// <param name="result"></param>
    public void SetRequestResult(int result)
    {
        // Cleared first, so that any result, success or error, allows the next request.
        _bSendRequest = false;
        string strMessage = string.Empty;
        switch ((eRESULT)result)
        {
            case eRESULT.R_OK:								                                    //최종 성공 경우..
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("389");            //인터페이스 id 389 ==> 신청자에게 출력되는 메세지..
                UIFormManager.Instance.OpenNotify(strMessage, 2.5f);

                Close();
                // Returning here skips the error label below, so only error results reach it.
                return;
            case eRESULT.ERROR_INVALID_NAME:						                                //대상이PLAYER가 아님
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("390");            //인터페이스 id 390 ==> ?대상이 유저가 아닙니다?
                break;
            case eRESULT.ERROR_NOTFIND:								                                //검색실패
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("404");            //404 검색 실패
                break;
            case eRESULT.ERROR_ALREADY_COMPLETE_RELATION:			                                //이미 친구임
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("576");            //576 이미 친구 관계 입니다.
                break;
            case eRESULT.ERROR_OTHER_ALREADY_RECEIVE_REQUEST:		                                //상대방이 이미 요청받음(친구가 아니거나)
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("391");            //391 이미 상대방에게 요청 보냄
                break;
            case eRESULT.ERROR_OTHER_COUNT_OVER:					                                //상대방 친구자리가 없음
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("393");            //393 상대방의 친구자리가 없음
                break;
            case eRESULT.ERROR_REFUSAL:							                                    //상대방이 거절함
                strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("577");           //577 상대방 거절
                // A result code not listed in this switch leaves strMessage empty, so the label
                // becomes visible with no text.
                break;
			}

        _labelErrorMessage.gameObject.SetActive(true);
        _labelErrorMessage.text = strMessage;
    }

    #region Delegate Function_button Event
    private void _BtnClick_Cancel()
    {
        Close();
    }
    #endregion

    #region prnt_friend_name 보내기 처리 부분
    private void _BtnClick_Request()
    {
        if (_bSendRequest == true)
        {
            return;
        }

        // The name is taken from the label's displayed text, which Open clears together with the
        // input value.
        _strPlayerName = _inputName.label.text;
        ////현재 플레이어의 이름과 _strPlayerName 을 대조 ==> 같으면 보내지 않기.
        if (_strPlayerName.CompareTo(User.Instance.Name) == 0)
        {
            NGUITools.SetActive(_labelErrorMessage.gameObject, true);
            _labelErrorMessage.text = "자기 자신을 친구초대할 수 없습니다.";

            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

            return;
        }

        User.Instance.FriendManager.Send_FriendRequest(_strPlayerName);

        NGUITools.SetActive(_labelErrorMessage.gameObject, false);
		_labelErrorMessage.text = string.Empty;

        // Set only after the send has been issued; the error label is cleared first so that no
        // stale message remains while the reply is pending.
        _bSendRequest = true;
    }
    #endregion

    #region 닫기.
    private void _BtnClick_Close()
    {
        Close();
    }
    #endregion
}
