/*
 * Drives the base (agit) screen: it shows each building's scene model to match its level, and it
 * moves the main camera to a chosen building and back. BindUIControls creates one
 * UIAgitBuildingInfo per building type, and Open, Close and UpdateForm pass their calls on to each
 * of them. InitBuildingObj caches the scene objects by building type and model level, and
 * _SetBuildingObj and _BuildingUpgrade later read that cache. SelectBuilding and BtnClick_BackMenu
 * start camera tweens; when the position tween ends it calls, by name, the method that opens or
 * closes the building menu.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using foundation;
using Teldetec.Framework.Stage;
using MelreLix;
using Teldetec.COMMON;

public class UIMyAgitMain : UIForm
{
    UnityEngine.Vector3 _v3OriginCamPos = UnityEngine.Vector3.zero; // 카메라 원래 위치: 이 값으로 들어왔다가 이 값으로 돌아옴.
    UnityEngine.Vector3 _v3OriginCamRot = UnityEngine.Vector3.zero; // 카메라 원래 회전 값: 이 값으로 들어왔다가 이 값으로 돌아옴.
    public UnityEngine.Vector3 v3OriginCamPos { get { return _v3OriginCamPos; } }
    public UnityEngine.Vector3 v3OriginCamRot { get { return _v3OriginCamRot; } }

    /// <summary>
    /// Cache of scene models: the outer key is the building type value and the inner key is the
    /// model level, from 1 to the table's max level. Only InitBuildingObj fills it.
    /// </summary>
    Dictionary<int, Dictionary<int, GameObject>> _buildingGameObject = new Dictionary<int, Dictionary<int, GameObject>>();
    /// <summary>
    /// Indexed by building type value; the NONE slot stays null, so every loop and lookup checks
    /// for null before use.
    /// </summary>
    UIAgitBuildingInfo[] _AgitBuildingInfo = new UIAgitBuildingInfo[(int)eAGIT_BUILDING_TYPE.MAX];
    /// <summary>
    /// MAX after Open, the chosen type after SelectBuilding, and NONE after
    /// _RevertSelectBuildingMenu; the camera tweens look up their target in the table by this
    /// value.
    /// </summary>
    eAGIT_BUILDING_TYPE _eCurrentBuilding = eAGIT_BUILDING_TYPE.MAX;

    // 카메라 타겟 건물로 이동: 이 다음에 해당 건물 메뉴가 활성화.
    TweenPosition _twPosition;

    // 카메라 타겟 건물에 따라 카메라가 회전해야 함.
    TweenRotation _twRotation;

    /// <summary>
    /// Holds the left and right menu lists; it is hidden while the camera is on a building and
    /// shown again on revert.
    /// </summary>
    Transform _tfOpenMenuList;
    UIButton _btnBackground;

    /// <summary>
    /// Every type from 0 up to MAX gets its own info object bound to this form, except NONE.
    /// </summary>
    public override void BindUIControls()
    {
        this.BindControl(ref _btnBackground, "Btn_Background");
        this.BindControl(ref _tfOpenMenuList, "OpenMenu");

        for (byte i = 0; i < (byte)eAGIT_BUILDING_TYPE.MAX; i++)
        {
            if (i == (byte)eAGIT_BUILDING_TYPE.NONE)
                continue;                       // 최초 건설 멘트는 사용하지 않는다.

            _AgitBuildingInfo[i] = new UIAgitBuildingInfo();
            _AgitBuildingInfo[i].Init(this, (eAGIT_BUILDING_TYPE)i);
        }
    }

    public override void BindUIEvents()
    {
        this.BindEvent(_btnBackground, BtnClick_Background);
    }

    /// <summary>
    /// Both camera tweens start from and end at these fixed values, so changing them moves the
    /// overview shot for both directions.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _v3OriginCamPos = new Vector3(156.88f, 84.35f, 115f);
        _v3OriginCamRot = new Vector3(33.5f, 189.585f, 0f);
    }

    public override void Open()
    {
        base.Open();

        // Clears any building that was still selected, so the form opens on the overview rather
        // than a building menu.
        _eCurrentBuilding = eAGIT_BUILDING_TYPE.MAX;

        // Refreshes only models already in the cache; if InitBuildingObj has not run yet, the
        // ContainsKey check skips every building.
        _SetBuildingObj();

        _tfOpenMenuList.gameObject.SetActive(true);
        UILobbyUserInfo lobbyUserInfo = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (lobbyUserInfo != null)
        {
            lobbyUserInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Iron, true);
            lobbyUserInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Wood, true);
        }

        User.Instance.ShowQuestComplete();
        _OpenUIAgitInfo();
    }
    /// <summary>
    /// The building info UIs are closed before base.Close, and the manager's menus are closed after
    /// it.
    /// </summary>
    public override void Close()
    {
        _CloseUIAgitInfo();

        base.Close();

        NrTSingleton<UIAgit_Manager>.Instance.CloseAllMenu();
    }

    #region UI
    // 메뉴 오픈시 각 건물별 UI에 오픈한다.
    void _OpenUIAgitInfo()
    {
        for (byte i = 0; i < (byte)eAGIT_BUILDING_TYPE.MAX; i++)
        {
            // This skips the NONE slot and any type left without an info object.
            if (_AgitBuildingInfo[i] == null)
                continue;

            _AgitBuildingInfo[i].Open();
        }
    }
    // 마을에서 나올 시 건물 UI에 닫는다.
    void _CloseUIAgitInfo()
    {
        for (byte i = 0; i < (byte)eAGIT_BUILDING_TYPE.MAX; i++)
        {
            if (_AgitBuildingInfo[i] == null)
                continue;

            _AgitBuildingInfo[i].Close();
        }
    }

    /// <summary>
    /// Runs the per-frame update of each building info UI that exists.
    /// </summary>
    public override void UpdateForm()
    {
        for (byte i = 0; i < (byte)eAGIT_BUILDING_TYPE.MAX; i++)
        {
            if (_AgitBuildingInfo[i] == null)
                continue;

            _AgitBuildingInfo[i].Update();
        }
    }

    #endregion

    #region 3D Building
    /// <summary>
    /// Builds the cache again from scratch; the Clear first avoids duplicate-key exceptions from
    /// Dictionary.Add when this is called more than once.
    /// </summary>
    public void InitBuildingObj()
    {
        _buildingGameObject.Clear();

        for (int i = (byte)eAGIT_BUILDING_TYPE.IRON; i < (int)eAGIT_BUILDING_TYPE.MAX; i++)
        {
            Agit_Building agitBuilding = User.Instance.GetAgitBuilding((byte)i);
            if (agitBuilding == null)
                continue;

            NrTableAgit_Building_Info buildingInfo = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info(agitBuilding.byBuildingType);
            if (buildingInfo != null)
            {
                int maxLevel = buildingInfo.byMaxLevel;
                var dic = new Dictionary<int, GameObject>();

                for (int j = 0; j < maxLevel; j++)
                {
                    int objLevel = j + 1;
                    // Model objects are found by the name "{bundle}_{level}"; for example, bundle
                    // "X" with max level 3 gives X_1, X_2 and X_3.
                    string objName = StringBuilder.StringFormat("{0}_{1}", buildingInfo.strBundleName, objLevel);

                    // GameObject.Find returns only active objects, so a model that is already
                    // inactive is not found and is left out of the cache.
                    GameObject building = GameObject.Find(objName);
                    if (building == null)
                        continue;

                    if (_CheckBuildingObj(agitBuilding.byLevel, objLevel) == true)
                        building.SetActive(true);
                    else
                        building.SetActive(false);
                    // Each model is cached whether it is shown or hidden, so _SetBuildingObj can
                    // toggle it later without searching again.
                    dic.Add(objLevel, building);
                }
                _buildingGameObject.Add(i, dic);
            }
        }
    }

    // 건물 레벨에 맞는 건물 오브젝트를 보여줌.
    void _SetBuildingObj()
    {
        for (int i = (byte)eAGIT_BUILDING_TYPE.IRON; i < (int)eAGIT_BUILDING_TYPE.MAX; i++)
        {
            Agit_Building agitBuilding = User.Instance.GetAgitBuilding((byte)i);
            if (agitBuilding == null)
                continue;

            // Types that the user owns but that have no cache entry are skipped rather than
            // searched for again.
            if (_buildingGameObject.ContainsKey(i) == false)
                continue;

            NrTableAgit_Building_Info buildingInfo = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info(agitBuilding.byBuildingType);
            if (buildingInfo != null)
            {
                int maxLevel = buildingInfo.byMaxLevel;
                for (int j = 0; j < maxLevel; j++)
                {
                    int objLevel = j + 1;
                    if (_buildingGameObject[i].ContainsKey(objLevel) == false)
                        continue;

                    GameObject building = _buildingGameObject[i][objLevel];
                    if (building == null)
                        continue;

                    if (_CheckBuildingObj(agitBuilding.byLevel, objLevel) == true)
                        building.SetActive(true);
                    else
                        building.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Converts building level to the highest model level shown, ceil((agitLv+1)/2): level 1 gives
    /// 1, level 2 gives 2, level 3 gives 2, and level 4 gives 3. Every model at or below that level
    /// is active, so several can be visible together.
    /// </summary>
    private bool _CheckBuildingObj(int agitLv, int objLv)
    {
        int timesToUpgrade_BaseLevel = 0;
        // An even level adds one after halving, for example 4/2+1=3, while an odd level rounds up,
        // for example (5+1)/2=3. Level 0 gives 1.
        if (agitLv % 2 == 0)
            timesToUpgrade_BaseLevel = (agitLv / 2) + 1;
        else
            timesToUpgrade_BaseLevel = (agitLv + 1) / 2;

        if (timesToUpgrade_BaseLevel >= objLv)
            return true;

        return false;
    }
    #endregion

    #region Cam
    // 건물 선택 시 카메라가 이동해야 한다.
    public void SelectBuilding(eAGIT_BUILDING_TYPE type)
    {
        // This has to be set first, because _ExpandCam reads it to pick the camera target and to
        // check for null.
        _eCurrentBuilding = type;
        _tfOpenMenuList.gameObject.SetActive(false);    // 좌 메뉴, 우 메뉴를 닫고

        // 메인 로비가 올라와 있다면 닫아줌.
        UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
        // 채팅 창이 올라와 있다면 닫아줌.
        UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");

        _CloseUIAgitInfo();                             // 메뉴에 따른 건물 정보 UI를 닫고
        _ExpandCam("_OpenSelectBuildingMenu", 0f, 1f);  // 카메라 이동 후 해당 메뉴를 여는 콜백 실행
    }

    /// <summary>
    /// Called by name through the position tween's callWhenFinished, so renaming it breaks the menu
    /// opening.
    /// </summary>
    void _OpenSelectBuildingMenu()
    {
        NrTSingleton<UIAgit_Manager>.Instance.SetAgitMenu(_eCurrentBuilding);
    }

    /// <summary>
    /// Disabling puts the marker prefix in front of the label only once, because of the Contains
    /// check. Enabling removes every copy of the marker with Replace.
    /// </summary>
    void _SetActiveMenu(UIButton uiButton, UILabel uiLabel, bool isActive)
    {
        string strCheckString = "[5F5F5F]";

        if (isActive == true)
        {
            uiLabel.text = uiLabel.text.Replace(strCheckString, string.Empty);
            uiButton.isEnabled = true;
        }
        else
        {
            if (uiLabel.text.Contains(strCheckString) == false)
            {
                uiLabel.text = StringBuilder.StringFormat("{0}{1}", strCheckString, uiLabel.text);
            }

            uiButton.isEnabled = false;
        }
    }

    // 건물 메뉴 닫기 시 카메라가 원래대로 돌아와야 한다.
    void _RevertSelectBuildingMenu()
    {
        // NONE has no info entry, so a later _ExpandCam or _RevertCam with this value only sets
        // the panel alpha and starts no tween.
        _eCurrentBuilding = eAGIT_BUILDING_TYPE.NONE;

        _tfOpenMenuList.gameObject.SetActive(true); // 좌 메뉴, 우 메뉴를 열고

        // 메인 로비를 오픈 시.
        UILobbyMain lobbyMain = UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3", TsLoadRequest.LoadType.None, "UI Root (2D)");
        lobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_Lobby);

        // 채팅 화면 오픈.
        UIChattingWindow uiChatting = UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting", TsLoadRequest.LoadType.None, "UI Root (2D)");

        // Called by name when the reverting position tween finishes; it restores the lobby, the
        // chat and the exit back button.
        NrTSingleton<UIAgit_Manager>.Instance.SetBackButtonForExitAgit();
    }

    #endregion
    // tween 사용하지 않고 보이고 싶을 때가 있어요:-)
    private void _HidePanel(bool isVisible)
    {
        // Despite the method's name, true sets alpha to 1 and false sets it to 0. It changes the
        // panel instantly and does nothing if this object has no UIPanel.
        float alpha = 1f;
        if (!isVisible)
            alpha = 0f;

        UIPanel uiPanel = this.gameObject.GetComponent<UIPanel>();
        if (uiPanel != null)
            uiPanel.alpha = alpha;
    }

    #region Production

    /// <summary>
    /// Looks up the building's UI by the numeric value of type. It shows the product amount, which
    /// defaults to 0, before it ends mining, and does nothing when the slot is null.
    /// </summary>
    public void CompleteMining(eAGIT_BUILDING_TYPE type, long i64Product = 0)
    {
        if (_AgitBuildingInfo[(int)type] == null)
            return;

        _AgitBuildingInfo[(int)type].ShowProduct(i64Product);
        _AgitBuildingInfo[(int)type].EndMining();
    }

    #endregion

    #region RecieveMessage
    public void BtnClick_Background()
    {

    }
    #endregion

    #region BtnClick
    // 좌 하단의 뒤로가기 버튼을 누를 시
    public void BtnClick_BackMenu()
    {
        _RevertCam("_RevertSelectBuildingMenu", 0f, 1f);    // 카메라 이동 후 해당 메뉴를 닫는 콜백 실행
    }
    #endregion

    #region Public
    /// <summary>
    /// Returns the info object's IsWork_ALL result, or false when no info object exists for that
    /// type.
    /// </summary>
    public bool GetAgitWorkType(eAGIT_BUILDING_TYPE eAgitBuildingType)
    {
        if (_AgitBuildingInfo[(byte)eAgitBuildingType] == null)
            return false;

        if (_AgitBuildingInfo[(byte)eAgitBuildingType].IsWork_ALL() == true)
            return true;

        return false;
    }
    /// <summary>
    /// Returns 0 when the type has no info object.
    /// </summary>
    public short GetMakingItemCount(eAGIT_BUILDING_TYPE eAgitBuildingType)
    {
        if (_AgitBuildingInfo[(byte)eAgitBuildingType] == null)
            return 0;

        return _AgitBuildingInfo[(byte)eAgitBuildingType].GetMakingItemCount();
    }

    /// <summary>
    /// Shows the models for the building's new level and plays an effect, then refreshes the
    /// building's name label. The name refresh happens even when the level is above the table
    /// maximum.
    /// </summary>
    public void BuildingUpgradeExpandSceneStart(byte buildingType)
    {
        Agit_Building agitBuilding = User.Instance.GetAgitBuilding(buildingType);

        // 바꾼 아지트가 없을 때 돌아감
        if (agitBuilding == null)
            return;

        NrTableAgit_Building_Info tableInfo = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info(agitBuilding.byBuildingType);

        // If the level is above the table's max level, the model swap and effect are skipped.
        if (tableInfo == null || agitBuilding.byLevel <= tableInfo.byMaxLevel)
            _BuildingUpgrade(agitBuilding.byLevel, buildingType);

        _AgitBuildingInfo[agitBuilding.byBuildingType].SetBuildingName();
    }
    #endregion

    #region Private
    /// <summary>
    /// Toggles the cached models of one building type with the same level rule as
    /// _CheckBuildingObj.
    /// </summary>
    void _BuildingUpgrade(int level, byte buildingType)
    {
        UnityEngine.Vector3 position = UnityEngine.Vector3.zero;

        int byMaxLevel = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info(buildingType).byMaxLevel;
        for (byte i = 1; i < byMaxLevel; i++)
        {
            GameObject building = null;
            if (_buildingGameObject[buildingType].ContainsKey(i) == true)
                building = _buildingGameObject[buildingType][i];

            if (building != null)
            {
                // The effect position ends up at the parent of the last model found; if none is
                // found, it stays at the world origin.
                position = building.transform.parent.position;

                if (_CheckBuildingObj(level, i) == true)
                    building.SetActive(true);
                else
                    building.SetActive(false);
            }
        }

        // The upgrade effect is created only after the models have been toggled.
        SFXEffect.BaseData tBaseData = EffectUtility.MakeEffectBaseData(position, "FX_VILLAGE_UPGRADE");
        EffectManager.Instance.CreateEffect(tBaseData, EffectUtility.OnCallbak);
    }
    #endregion

    #region Cam
    // 건물 선택 시 카메라 클로우즈(줌인)
    void _ExpandCam(string callbackName, float delay, float duration)
    {
        // Adds the tweens to the main camera if they are missing and keeps references to them,
        // which _RevertCam reuses.
        if (_AgitBuildingInfo[(byte)_eCurrentBuilding] == null)
        {
            _HidePanel(true);
            return;
        }

        _twRotation = Camera.main.gameObject.GetComponent<TweenRotation>();
        if (_twRotation == null)
            _twRotation = Camera.main.gameObject.AddComponent<TweenRotation>();

        _twPosition = Camera.main.gameObject.GetComponent<TweenPosition>();
        if (_twPosition == null)
            _twPosition = Camera.main.gameObject.AddComponent<TweenPosition>();

        if (_twRotation != null)
        {
            _twRotation.from = _v3OriginCamRot;
            _twRotation.to = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info((byte)_eCurrentBuilding).v3UpgradeCamRot;
            // Angles above 180 are lowered by 360 before the euler lerp, so a table y of 350
            // becomes -10.
            if (_twRotation.to.y > 180f)
                _twRotation.to.y -= 360f;
            if (_twRotation.to.z > 180f)
                _twRotation.to.z -= 360f;
            _twRotation.delay = delay;
            _twRotation.duration = duration;
            _twRotation.method = UITweener.Method.EaseOut;
            _twRotation.ResetToBeginning();
            _twRotation.PlayForward();
        }
        if (_twPosition != null)
        {
            _twPosition.from = _v3OriginCamPos;
            _twPosition.to = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info((byte)_eCurrentBuilding).v3UpgradeCamPos;
            _twPosition.delay = delay;
            _twPosition.duration = duration;
            _twPosition.method = UITweener.Method.EaseOut;

            // The position tween calls callbackName on this object when it finishes. The rotation
            // tween has the same delay and duration, so both finish together.
            _twPosition.eventReceiver = this.gameObject;
            _twPosition.callWhenFinished = callbackName;
            _twPosition.ResetToBeginning();
            _twPosition.PlayForward();
        }
    }


    /// <summary>
    /// Plays the reverse of _ExpandCam from the current building's table pose back to the original
    /// pose. It does not apply the angle wrap that _ExpandCam uses.
    /// </summary>
    void _RevertCam(string callBackName, float delay, float duration)
    {
        if (_AgitBuildingInfo[(byte)_eCurrentBuilding] == null)
        {
            _HidePanel(true);
            return;
        }

        // The tweens come from an earlier _ExpandCam; if they are still null, nothing plays and
        // the callback never runs.
        if (_twRotation != null)
        {
            _twRotation.from = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info((byte)_eCurrentBuilding).v3UpgradeCamRot;
            _twRotation.to = _v3OriginCamRot;
            _twRotation.delay = delay;
            _twRotation.duration = duration;
            _twRotation.method = UITweener.Method.EaseOut;
            _twRotation.ResetToBeginning();
            _twRotation.PlayForward();
        }
        if (_twPosition != null)
        {
            _twPosition.from = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info((byte)_eCurrentBuilding).v3UpgradeCamPos;
            _twPosition.to = _v3OriginCamPos;
            _twPosition.delay = delay;
            _twPosition.duration = duration;
            _twPosition.method = UITweener.Method.EaseOut;
            _twPosition.eventReceiver = this.gameObject;
            _twPosition.callWhenFinished = callBackName;
            _twPosition.ResetToBeginning();
            _twPosition.PlayForward();
        }
    }
    #endregion
}
