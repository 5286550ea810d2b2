/*
 * Shows the battle-failure popup and lets the player go straight from a lost battle to a town
 * building. Init fills three parallel arrays, indexed by eEnterLobbyState, with a building type, a
 * title and a body text. Open then picks one entry and sets the labels, the background bundle and
 * the go-direct handler from it. Each go-direct handler stores its building type on User, asks
 * UIBattle to return to town, and closes the popup.
 */
using System;
using System.Text;
using UnityEngine;
using Teldetec.Framework.Stage;
using UnityEngine.Rendering;
using foundation;
using MelreLix;

/// <summary>
/// 전투 실패시
/// 후퇴하고 정비 및 재료, 장비 만들기 파밍을 바로 갈 수 있는 팝업
/// </summary>
public class UIBattleFinishFailPopup : UIForm
{
    /// <summary>
    /// Values index the parallel arrays below, and eMax sets their length, so any new entry needs a
    /// value before eMax and a slot in every array.
    /// </summary>
    public enum eEnterLobbyState
    {
        eEnterSmithy = 0,
        eEnterEquip,
        eEnterCompose,
        eMax
    }
    private UIButton _btnClose;
    private UIButton _btnGoDirect;
    private UIButton _btnOk;
    private UITexture _texBG;
    private UILabel _labelTitle;
    private UILabel _labelMain;

    /// <summary>
    /// Background image names in enum order: smithy, equip, compose.
    /// </summary>
    private readonly string[] _strImaneName = new string[] { "texture_popup_smithy", "texture_popup_equip", "texture_popup_compose" };
    private readonly string[] _strLabelTitle = new string[(int)eEnterLobbyState.eMax];
    private readonly string[] _strLabelMain = new string[(int)eEnterLobbyState.eMax];
    /// <summary>
    /// Left empty until Init fills it. Open and the go-direct handlers read it, so Init must run
    /// before either.
    /// </summary>
    private global::Define.eBuildingType[] _buildingType = new global::Define.eBuildingType[(int)eEnterLobbyState.eMax];


    public UIBattleFinishFailPopup() { }

    public override void BindUIControls()
    {
        BindControl(ref _btnClose, "Btn_Close");
        BindControl(ref _btnOk, "Btn_Ok");
        BindControl(ref _btnGoDirect, "Btn_GoDirect");
        BindControl(ref _texBG, "TextureBG");
        BindControl(ref _labelTitle, "Label_Title");
        BindControl(ref _labelMain, "Label_Main");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, new EventDelegate.Callback(BtnClick_Close));
        BindEvent(_btnOk, new EventDelegate.Callback(BtnClick_Ok));
        // Open clears this binding and adds a handler that depends on the chosen entry.
        BindEvent(_btnGoDirect, new EventDelegate.Callback(BtnClick_GoDirectSmithy));


    }
    public override void Init()
    {
        base.Init();
        _buildingType[0] = global::Define.eBuildingType.BlackSmith;
        _buildingType[1] = global::Define.eBuildingType.Inventory;
        _buildingType[2] = global::Define.eBuildingType.Pub_HeroCompose;

        // All three titles use the same text key. Only the body texts differ per entry.
        _strLabelTitle[0] = NrTSingleton<TableText>.Instance.GetText("interface", "60");
        _strLabelTitle[1] = NrTSingleton<TableText>.Instance.GetText("interface", "60");
        _strLabelTitle[2] = NrTSingleton<TableText>.Instance.GetText("interface", "60");

        _strLabelMain[0] = NrTSingleton<TableText>.Instance.GetText("interface", "61");
        _strLabelMain[1] = NrTSingleton<TableText>.Instance.GetText("interface", "361");
        _strLabelMain[2] = NrTSingleton<TableText>.Instance.GetText("interface", "362");
    }
    public override void Open()
    {
        base.Open();
        // Cleared first so that reopening the popup does not stack handlers and fire several
        // transitions on one click.
        _btnGoDirect.onClick.Clear();
        // The selected index picks a building type, and the switch maps that type back to its
        // entry.
        int eEnter = (int)eEnterLobbyState.eEnterSmithy;
        string strImageName = String.Empty;

        // A type not listed here leaves strImageName empty, keeps the old label texts and adds no
        // go-direct handler.
        switch (_buildingType[eEnter])
        {
            case global::Define.eBuildingType.BlackSmith:
                strImageName = _strImaneName[(int)eEnterLobbyState.eEnterSmithy];
                _labelTitle.text = _strLabelTitle[(int)eEnterLobbyState.eEnterSmithy];
                _labelMain.text = _strLabelMain[(int)eEnterLobbyState.eEnterSmithy];
                _btnGoDirect.onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick_GoDirectSmithy)));
                break;

            case global::Define.eBuildingType.Inventory:
                strImageName = _strImaneName[(int)eEnterLobbyState.eEnterEquip];
                _labelTitle.text = _strLabelTitle[(int)eEnterLobbyState.eEnterEquip];
                _labelMain.text = _strLabelMain[(int)eEnterLobbyState.eEnterEquip];
                _btnGoDirect.onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick_GoDirectEquip)));
                break;

            case global::Define.eBuildingType.Pub_HeroCompose:
                strImageName = _strImaneName[(int)eEnterLobbyState.eEnterCompose];
                _labelTitle.text = _strLabelTitle[(int)eEnterLobbyState.eEnterCompose];
                _labelMain.text = _strLabelMain[(int)eEnterLobbyState.eEnterCompose];
                _btnGoDirect.onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick_GoDirectCompose)));
                break;
        }
        // For the smithy entry this gives "bundle/ui_image/bg/texture_popup_smithy" + platform
        // postfix + ".assetbundle".
        string strFilename = MelreLix.StringBuilder.StringFormat("{0}{1}{2}.assetbundle", "bundle/ui_image/bg/", strImageName, TsPlatform.GetPlatformPostfix());
        Texture2D tex = MelreLix.ScreenUtility.GetTextureAtFile(strFilename, _texBG, null);
        // If loading fails, the texture already on _texBG stays shown.
        if (tex != null)
        {
            _texBG.mainTexture = tex;
        }

    }

    private void BtnClick_Close()
    {
        UIFormManager.Instance.CloseUIForm<UIBattleFinishFailPopup>("Battle_Fail_Result_Dlg");
    }

    private void BtnClick_Ok()
    {
        UIFormManager.Instance.CloseUIForm<UIBattleFinishFailPopup>("Battle_Fail_Result_Dlg");
        // Only editor battle rooms send the room-out request. Other room types just close the
        // popup.
        if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBRT_EDITOR)
        {
            User.Instance.Send_GS_BATTLE_ROOM_OUT_REQ(false, false);
        }

    }
    private void BtnClick_GoDirectSmithy()
    {
        // Stored before BtnClick_GoToTown runs, so the target building is already set during that
        // transition. The popup closes last.
        User.Instance.EnterLobbyState = _buildingType[(int)eEnterLobbyState.eEnterSmithy];
        UIBattle.Instance.BtnClick_GoToTown();
        UIFormManager.Instance.CloseUIForm<UIBattleFinishFailPopup>("Battle_Fail_Result_Dlg");

    }

    private void BtnClick_GoDirectEquip()
    {
        User.Instance.EnterLobbyState = _buildingType[(int)eEnterLobbyState.eEnterEquip];
        UIBattle.Instance.BtnClick_GoToTown();
        UIFormManager.Instance.CloseUIForm<UIBattleFinishFailPopup>("Battle_Fail_Result_Dlg");

    }

    private void BtnClick_GoDirectCompose()
    {
        User.Instance.EnterLobbyState = _buildingType[(int)eEnterLobbyState.eEnterCompose];
        UIBattle.Instance.BtnClick_GoToTown();
        UIFormManager.Instance.CloseUIForm<UIBattleFinishFailPopup>("Battle_Fail_Result_Dlg");
    }

}
