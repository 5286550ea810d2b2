/*
 * Forms come from Resources under FORM_PATH plus their name, are put under a root object found or
 * made by name, and are kept in a dictionary keyed by that name so later calls reuse the same
 * instance. Opening always goes through GetUIForm, then OpenInitialize and Open, while
 * UIForm.Close takes a form off the popup list again. Message boxes and the notice form are opened
 * by class name and reached through SendMessage or reflection, so their classes need not be known
 * here. The back key closes the last popup by CallbackClose and falls back to the title stack's
 * back handler when no popup is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Loads the forms of the client by name, keeps one of each, and opens, shows, hides and closes them.
// Also holds the message boxes, the notices, the title bar stack and the list of popups that the back key closes.
public partial class UIFormManager
{
    /// <summary>
    /// GetUIForm and CloseUIForm use a member's ToString as the form name, so each name must match
    /// a prefab under FORM_PATH; UIType.Agit_Menu_Forge_Make loads
    /// "Mobile/UI/Form/Agit_Menu_Forge_Make".
    /// </summary>
    public enum UIType
    {
        Agit_Main_MyAgit,
        Agit_Menu_Forge_Make,
    }

    /// <summary>
    /// _RootName maps every member to ROOT_2D.
    /// </summary>
    public enum UIRootType
    {
        UI_Root_2D,
    }

    public const string ROOT_2D = "UI Root (2D)";
    public const string FORM_PATH = "Mobile/UI/Form/";
    /// <summary>
    /// These are form names, so they serve both as dictionary keys and as prefab names; the two box
    /// names differ so a normal and a system box can be up at once.
    /// </summary>
    public const string MESSAGEBOX = "MESSAGEBOX";
    public const string SYSTEMMESSAGEBOX = "SYSTEMMESSAGEBOX";
    public const string NOTIFY = "NOTIFY";
    public const string PANELTITLE = "Lobby_EquipChange_2_MainTitle2";

    /// <summary>
    /// One entry of the title stack: _ShowTitle shows only the last entry, and BtnClick_Back runs
    /// its back handler.
    /// </summary>
    private class TitleData
    {
        public string title;
        public UIPanelTitle.ClickDelegateBack back;
        public string gameObjectName;
        public string notifyMessage;
        public UIPanelTitle.eNotifyTransformePosition notifyPosition;
    }

    /// <summary>
    /// Made with new on first use, so every caller shares the one dictionary, popup list and title
    /// stack.
    /// </summary>
    private static UIFormManager _instance = null;
    public static UIFormManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UIFormManager();
            return _instance;
        }
    }

    /// <summary>
    /// A destroyed Unity object compares equal to null, so FindUIForm drops such stale entries when
    /// it meets them.
    /// </summary>
    private Dictionary<string, UIForm> _dicForm = new Dictionary<string, UIForm>();
    /// <summary>
    /// Kept in back-key order: the last entry is the top popup.
    /// </summary>
    private List<UIForm> _listPopup = new List<UIForm>();
    private List<TitleData> _listTitle = new List<TitleData>();
    private bool _bEnableUITouch = true;
    private bool _bKeyDownEscape = true;
    /// <summary>
    /// Counts notices to take the three notice lines in turn.
    /// </summary>
    private int _iNotifyIndex = 0;

    #region load, find
    public GameObject GetUIRoot(string strRoot)
    {
        // A null or empty root name falls back to ROOT_2D. GameObject.Find sees only active
        // objects, so an inactive root leads to a new one, which is kept across scene loads.
        if (string.IsNullOrEmpty(strRoot))
            strRoot = ROOT_2D;
        GameObject goRoot = GameObject.Find(strRoot);
        if (goRoot == null)
        {
            goRoot = new GameObject(strRoot);
            UnityEngine.Object.DontDestroyOnLoad(goRoot);
        }
        return goRoot;
    }

    /// <summary>
    /// The object is returned bare: it is not entered in the dictionary and gets no UIForm, so a
    /// second call makes another copy.
    /// </summary>
    public GameObject __uiForm_Load_Instantiate(string strName, string strRoot, TsLoadRequest.LoadType loadType)
    {
        GameObject goPrefab = Resources.Load(FORM_PATH + strName) as GameObject;
        if (goPrefab == null)
        {
            Debug.LogError("UIFormManager : form " + strName + " not found");
            return null;
        }
        return _Instantiate(goPrefab, strName, GetUIRoot(strRoot));
    }

    private GameObject _Instantiate(GameObject goPrefab, string strName, GameObject goParent)
    {
        GameObject go = UnityEngine.Object.Instantiate(goPrefab);
        go.name = strName;
        // Setting parent keeps the world position, so position and scale are reset afterwards to
        // put the form at the root's origin at unit scale.
        go.transform.parent = goParent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public T FindUIForm<T>(string strName) where T : UIForm
    {
        UIForm form = null;
        // The null check comes first because Dictionary throws on a null key.
        if (strName == null || _dicForm.TryGetValue(strName, out form) == false)
            return null;
        if (form == null)
        {
            _dicForm.Remove(strName);
            return null;
        }
        // A form of another class gives null here, but its entry stays.
        return form as T;
    }

    // The form of that name, loaded (closed) if it is not there yet.
    public T GetUIForm<T>(string strName, string strRoot = ROOT_2D, TsLoadRequest.LoadType loadType = TsLoadRequest.LoadType.None, GameObject goParent = null, GameObject goPrefab = null) where T : UIForm
    {
        return GetUIForm(strName, typeof(T), strRoot, goParent, goPrefab) as T;
    }

    // The same by the form's class; the form is made with that class on its root object.
    public UIForm GetUIForm(string strName, Type formType, string strRoot = ROOT_2D, GameObject goParent = null, GameObject goPrefab = null)
    {
        UIForm form = FindUIForm<UIForm>(strName);
        if (form != null)
            return formType.IsInstanceOfType(form) ? form : null;

        // A prefab passed in skips Resources.Load, but the form is still keyed by strName.
        if (goPrefab == null)
            goPrefab = Resources.Load(FORM_PATH + strName) as GameObject;
        if (goPrefab == null)
        {
            Debug.LogError("UIFormManager : form " + strName + " not found");
            return null;
        }

        GameObject go = _Instantiate(goPrefab, strName, goParent != null ? goParent : GetUIRoot(strRoot));
        // GetComponent(Type) also finds a subclass already on the prefab; the class is added only
        // when none is there.
        form = go.GetComponent(formType) as UIForm;
        if (form == null)
            form = go.AddComponent(formType) as UIForm;
        // Registered before Create, so an Init that asks the manager for this name gets this form
        // instead of loading another.
        _dicForm[strName] = form;

        form.Create(strName);
        // Create does not open the form, so a new form starts inactive unless its Init opened it;
        // OpenUIForm then opens it.
        if (form.IsOpened == false)
            go.SetActive(false);
        return form;
    }

    // The form of that name made with the class of that name (UIForm itself where the class is not in the build).
    public UIForm OpenUIForm(string strName, string strClassName)
    {
        // The name is looked up in this assembly, where a class in the global namespace is found
        // by its plain name such as "UIMessageBox".
        Type formType = typeof(UIFormManager).Assembly.GetType(strClassName);
        if (formType == null || typeof(UIForm).IsAssignableFrom(formType) == false)
            formType = typeof(UIForm);
        UIForm form = GetUIForm(strName, formType);
        if (form == null)
            return null;
        // Unlike OpenUIForm<T>, this reruns OpenInitialize and Open on every call, even on an open
        // form, so each new message box or notice sets the form up again.
        form.OpenInitialize();
        form.Open();
        return form;
    }

    public T GetUIForm<T>(UIType type, UIRootType rootType = UIRootType.UI_Root_2D) where T : UIForm
    {
        return GetUIForm<T>(type.ToString(), _RootName(rootType), TsLoadRequest.LoadType.None);
    }

    private string _RootName(UIRootType rootType)
    {
        return ROOT_2D;
    }

    public void GetAllActivePanel(ref List<UIForm> listForm)
    {
        if (listForm == null)
            listForm = new List<UIForm>();
        // Only activeSelf counts: a form shown with JustShow counts though not opened, and an
        // opened form hidden with JustHide does not.
        listForm.Clear();
        foreach (UIForm form in _dicForm.Values)
        {
            if (form != null && form.gameObject.activeSelf)
                listForm.Add(form);
        }
    }
    #endregion

    #region open, close
    // A form already open and shown is left as it is (a boss intro opens its form again while the boss's name shows on it).
    public T OpenUIForm<T>(string strName, TsLoadRequest.LoadType loadType = TsLoadRequest.LoadType.None, string strRoot = ROOT_2D) where T : UIForm
    {
        T form = GetUIForm<T>(strName, strRoot, loadType);
        // An opened form hidden by JustHide has Visible false, so it is initialized and opened
        // again and shows once more.
        if (form == null || (form.IsOpened && form.Visible))
            return form;
        form.OpenInitialize();
        form.Open();
        return form;
    }

    public T CloseUIForm<T>(string strName) where T : UIForm
    {
        T form = FindUIForm<T>(strName);
        if (form == null)
            return null;
        // Close takes the form off the popup list itself; the Remove below also covers a form that
        // is neither active nor opened but still listed.
        if (form.gameObject.activeSelf || form.IsOpened)
            form.Close();
        _listPopup.Remove(form);
        return form;
    }

    public void CloseUIForm<T>(UIType type) where T : UIForm
    {
        CloseUIForm<T>(type.ToString());
    }

    public T ShowUIForm<T>(string strName) where T : UIForm
    {
        // Show and Hide act only on forms already loaded; neither loads one.
        T form = FindUIForm<T>(strName);
        if (form != null)
            form.Show();
        return form;
    }

    public void HideUIForm<T>(string strName) where T : UIForm
    {
        T form = FindUIForm<T>(strName);
        if (form != null)
            form.Hide();
    }

    public void CloseUIFormAll()
    {
        // The active forms are collected first so the loop does not walk the dictionary while the
        // forms close. The title stack is left as it is.
        List<UIForm> listForm = new List<UIForm>();
        GetAllActivePanel(ref listForm);
        for (int i = 0; i < listForm.Count; i++)
            listForm[i].Close();
        _listPopup.Clear();
    }

    public void __uiForm_Delete(UIForm form)
    {
        if (form == null)
            return;
        _listPopup.Remove(form);
        // The entry is removed only when it holds this very instance, so a newer form loaded under
        // the same name stays registered.
        if (_dicForm.ContainsKey(form.FormName) && _dicForm[form.FormName] == form)
            _dicForm.Remove(form.FormName);
        UnityEngine.Object.Destroy(form.gameObject);
    }

    public void DestroyUIFormAll()
    {
        // The values are copied before Clear; Close is never called, so the forms' Close overrides
        // do not run, and Destroy takes effect at the end of the frame.
        List<UIForm> listForm = new List<UIForm>(_dicForm.Values);
        _dicForm.Clear();
        _listPopup.Clear();
        _listTitle.Clear();
        for (int i = 0; i < listForm.Count; i++)
        {
            if (listForm[i] != null)
                UnityEngine.Object.Destroy(listForm[i].gameObject);
        }
    }
    #endregion

    #region popups and the back key
    public void AddUIPopupList(UIForm form, bool bTop = false)
    {
        if (form == null)
            return;
        // Remove then Add moves a form that is already listed to the top instead of listing it
        // twice.
        _listPopup.Remove(form);
        _listPopup.Add(form);
    }

    public void RemoveListUIPopup(UIForm form)
    {
        _listPopup.Remove(form);
    }

    public void RemoveListUIPopupAll()
    {
        _listPopup.Clear();
    }

    public int GetPopupCount()
    {
        return _listPopup.Count;
    }

    // The back key: the last popup gets CallbackClose; it leaves the list unless it set Closing back to false.
    public bool CallbackCloseTop()
    {
        if (_listPopup.Count == 0)
            return false;
        UIForm form = _listPopup[_listPopup.Count - 1];
        // Closing is set first so a CallbackClose that never touches it counts as closed; a plain
        // Close has already removed the form, so the Remove below then finds nothing.
        form.Closing = true;
        form.CallbackClose();
        if (form.Closing)
            _listPopup.Remove(form);
        return true;
    }

    public void CloseCallBackAll()
    {
        // Each pass takes one popup off before its CallbackClose, but that call may open new
        // popups; the guard caps the passes, e.g. two popups give at most five.
        int iGuard = _listPopup.Count * 2 + 1;
        while (_listPopup.Count > 0 && iGuard-- > 0)
        {
            UIForm form = _listPopup[_listPopup.Count - 1];
            _listPopup.RemoveAt(_listPopup.Count - 1);
            if (form != null)
                form.CallbackClose();
        }
    }

    public void GetKeyDownEscape(bool bEnable)
    {
        // Read by UpdateKeyDownEscape to turn escape handling on or off.
        _bKeyDownEscape = bEnable;
    }

    public void UpdateKeyDownEscape()
    {
        // Input.GetKeyDown is true only in the frame of the press, so this must be called every
        // frame; popups come first and the title's back comes only when none is listed.
        if (_bKeyDownEscape && Input.GetKeyDown(KeyCode.Escape))
        {
            if (CallbackCloseTop() == false)
                BtnClick_Back();
        }
    }

    public void EnableUITouch(bool enable)
    {
        _bEnableUITouch = enable;
    }

    public bool IsEnableUITouch()
    {
        return _bEnableUITouch;
    }
    #endregion

    #region message boxes and notices
    public CMessageBox OpenMsgBox(string title, string note, Action<GameObject> ok = null, Action<GameObject> cancel = null, string okText = "", string cancelText = "")
    {
        CMessageBox msg = new CMessageBox();
        msg.title = title;
        msg.note = note;
        msg.ok = ok;
        msg.cancel = cancel;
        // okCancel is set when either callback is given, and okText fills both the Enter and the
        // OK texts.
        msg.okCancel = (ok != null || cancel != null);
        msg.system = false;
        msg.close = true;
        msg.btEnterText = okText;
        msg.btOkText = okText;
        msg.btCancelText = cancelText;

        _OpenMsgBox(MESSAGEBOX, "UIMessageBox", msg);
        return msg;
    }

    public CMessageBox OpenSystemMsgBox(string title, string note, Action<GameObject> ok = null, bool okCancel = true)
    {
        return OpenSystemMsgBox(title, note, ok, null, string.Empty, string.Empty, okCancel);
    }

    public CMessageBox OpenSystemMsgBox(string title, string note, Action<GameObject> ok, Action<GameObject> cancel, bool okCancel = true)
    {
        return OpenSystemMsgBox(title, note, ok, cancel, string.Empty, string.Empty, okCancel);
    }

    public CMessageBox OpenSystemMsgBox(string title, string note, Action<GameObject> ok, string okText, string cancelText, bool okCancel)
    {
        return OpenSystemMsgBox(title, note, ok, null, okText, cancelText, okCancel);
    }

    private CMessageBox OpenSystemMsgBox(string title, string note, Action<GameObject> ok, Action<GameObject> cancel, string okText, string cancelText, bool okCancel)
    {
        CMessageBox msg = new CMessageBox();
        msg.title = title;
        msg.note = note;
        msg.ok = ok;
        msg.cancel = cancel;
        // Unlike OpenMsgBox, the caller chooses okCancel, and the box opens under its own form
        // name.
        msg.okCancel = okCancel;
        msg.system = true;
        msg.close = true;
        msg.btEnterText = okText;
        msg.btOkText = okText;
        msg.btCancelText = cancelText;

        _OpenMsgBox(SYSTEMMESSAGEBOX, "UISystemMessageBox", msg);
        return msg;
    }

    private UIForm _OpenMsgBox(string strName, string strClassName, CMessageBox msg)
    {
        UIForm box = OpenUIForm(strName, strClassName);
        if (box != null)
        {
            // SendMessage reaches whichever component has SetMessageBox, and DontRequireReceiver
            // keeps a bare UIForm fallback from logging an error; the box then becomes the top
            // popup.
            box.gameObject.SendMessage("SetMessageBox", msg, SendMessageOptions.DontRequireReceiver);
            AddUIPopupList(box, true);
        }
        return box;
    }

    public void CloseMsgBox(bool bSystem)
    {
        if (bSystem)
            CloseUIForm<UIForm>(SYSTEMMESSAGEBOX);
        else
            CloseUIForm<UIForm>(MESSAGEBOX);
    }

    // The confirmation before spending art (the paid currency): the price, what the player holds, and the OK button.
    public CMessageBox OpenUseArtPopup(long i64Price, string title, string note, Action<GameObject> ok, long i64HaveCost, string okText, string strIconName = "")
    {
        // With a price of 300 and 1200 held, the note gets a new line reading "300 / 1200".
        return OpenMsgBox(title, note + "\n" + i64Price + " / " + i64HaveCost, ok, null, okText, string.Empty);
    }

    public CMessageBox OpenUseArtPopup(long i64Price, string title, string note, Action<GameObject> ok, string okText)
    {
        return OpenMsgBox(title, note + "\n" + i64Price, ok, null, okText, string.Empty);
    }

    // A line of text at the top of the screen for fShowTime seconds; the notice form has three lines, used in turn.
    public void OpenNotify(string text, float fShowTime = 2.5f, float fPosY = 0f)
    {
        UIForm notify = OpenUIForm(NOTIFY, "UINotifyMessage");
        if (notify == null)
            return;
        // Index 0 picks NotifyMessage1, 1 picks NotifyMessage2, 2 picks NotifyMessage3 and 3 picks
        // NotifyMessage1 again. The index moves on before the null check, so a missing line still
        // passes the turn on.
        Transform trNotice = UIForm.FindControl(notify.transform, "NotifyMessage" + (_iNotifyIndex % 3 + 1));
        _iNotifyIndex++;
        if (trNotice == null)
            return;
        UINoticeMessage notice = trNotice.GetComponent<UINoticeMessage>();
        if (notice == null)
            notice = trNotice.gameObject.AddComponent<UINoticeMessage>();
        notice.SetNotice(text, fShowTime, fPosY);
    }

    public void OpenPvpDieNotify(int notifyIdx, long killUnique, long deathUnique)
    {
        UIForm notify = OpenUIForm(NOTIFY, "UINotifyMessage");
        if (notify == null)
            return;
        // Called only when the form's class has a public SetPvpDieNoti; Invoke throws if the three
        // arguments do not fit its parameters.
        System.Reflection.MethodInfo method = notify.GetType().GetMethod("SetPvpDieNoti");
        if (method != null)
            method.Invoke(notify, new object[] { notifyIdx, killUnique, deathUnique });
    }
    #endregion

    #region title bar
    public void OpenNewTitle(string title = "", UIPanelTitle.ClickDelegateBack back = null, string gameObjectName = "", string notifyMessage = "", UIPanelTitle.eNotifyTransformePosition notifyPosition = UIPanelTitle.eNotifyTransformePosition.eLeft)
    {
        TitleData data = new TitleData();
        data.title = title;
        data.back = back;
        data.gameObjectName = gameObjectName;
        data.notifyMessage = notifyMessage;
        data.notifyPosition = notifyPosition;
        // Every call pushes a new entry, even with the same title, so each push needs a matching
        // MoveBackTitle or RemoveTitleData.
        _listTitle.Add(data);
        _ShowTitle();
    }

    private void _ShowTitle()
    {
        // GetUIForm loads the bar if needed; an empty stack closes it, otherwise it is opened and
        // shows the last entry.
        UIPanelTitle panelTitle = GetUIForm<UIPanelTitle>(PANELTITLE);
        if (panelTitle == null)
            return;
        if (_listTitle.Count == 0)
        {
            panelTitle.Close();
            return;
        }
        TitleData data = _listTitle[_listTitle.Count - 1];
        panelTitle.Open();
        panelTitle.SetTitle(data.title, data.back);
        panelTitle.SetNotifyMessage(data.notifyMessage, data.notifyPosition);
    }

    // Leaves the current title and goes back to the one under it.
    public void MoveBackTitle()
    {
        if (_listTitle.Count > 0)
            _listTitle.RemoveAt(_listTitle.Count - 1);
        _ShowTitle();
    }

    public void RemoveTitleData()
    {
        // Unlike MoveBackTitle, the bar is not refreshed, so it keeps showing the removed title
        // until the next _ShowTitle.
        if (_listTitle.Count > 0)
            _listTitle.RemoveAt(_listTitle.Count - 1);
    }

    public void RemoveAllTitleData()
    {
        _listTitle.Clear();
        // FindUIForm rather than GetUIForm, so the bar is not loaded just to be closed.
        UIPanelTitle panelTitle = FindUIForm<UIPanelTitle>(PANELTITLE);
        if (panelTitle != null)
            panelTitle.Close();
    }

    public bool IsTitleData(string title)
    {
        // Every entry is checked, not only the top one.
        for (int i = 0; i < _listTitle.Count; i++)
        {
            if (_listTitle[i].title == title)
                return true;
        }
        return false;
    }

    public bool IsTitleGameObjectData(string gameObjectName)
    {
        for (int i = 0; i < _listTitle.Count; i++)
        {
            if (_listTitle[i].gameObjectName == gameObjectName)
                return true;
        }
        return false;
    }

    public int GetTitleStackCount()
    {
        return _listTitle.Count;
    }

    public string GetCurrentTitle()
    {
        return _listTitle.Count > 0 ? _listTitle[_listTitle.Count - 1].title : string.Empty;
    }

    // The back button of the title bar: the current title's handler.
    public void BtnClick_Back()
    {
        if (_listTitle.Count == 0)
            return;
        TitleData data = _listTitle[_listTitle.Count - 1];
        // A handler replaces MoveBackTitle entirely, so the stack shrinks only if the handler
        // itself pops it.
        if (data.back != null)
            data.back();
        else
            MoveBackTitle();
    }
    #endregion
}
