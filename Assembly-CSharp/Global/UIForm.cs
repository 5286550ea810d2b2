using System.Collections.Generic;
using UnityEngine;

// Base of every screen of the client: a form sits on the root object of its prefab. UIFormManager loads it,
// has it bind its controls and events once (SetControl, BindUIControls, BindUIEvents, Init), then opens,
// shows, hides and closes it. CallbackClose is what the back key asks of the top popup.
public partial class UIForm : MonoBehaviour
{
    private string _formName = string.Empty;
    private bool _bCreated = false;

    // Set when the form closes; a CallbackClose that only steps back inside the form sets it to false again.
    public bool Closing = false;

    public string FormName { get { return _formName; } }

    public GameObject UIObject { get { return gameObject; } }

    public bool Visible { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }

    // Open and not closed since.
    public bool IsOpened { get { return _bOpened; } }
    private bool _bOpened = false;

    // Called once by UIFormManager after the prefab is put under its root.
    public void Create(string formName)
    {
        if (_bCreated)
            return;
        _bCreated = true;
        _formName = formName;

        SetControl();
        BindUIControls();
        BindUIEvents();
        Init();
    }

    public virtual void SetControl() { }
    public virtual void BindUIControls() { }
    public virtual void BindUIEvents() { }
    public virtual void Init() { }
    public virtual void OpenInitialize() { }
    public virtual void UpdateForm() { }

    public virtual void Open()
    {
        Closing = false;
        _bOpened = true;
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        Closing = true;
        _bOpened = false;
        gameObject.SetActive(false);
        UIFormManager.Instance.RemoveListUIPopup(this);
    }

    // Closes the form for good: UIFormManager forgets it and its object is destroyed (a stage leaving its screen).
    public void Delete()
    {
        Close();
        UIFormManager.Instance.__uiForm_Delete(this);
    }

    public virtual void CallbackClose()
    {
        Close();
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    // Shows or hides the form's object only, without the open/close work of the form (another form lies over it for a while).
    public void JustShow()
    {
        gameObject.SetActive(true);
    }

    public void JustHide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        UpdateForm();
    }

    // Binds the control named strName under this form (a path or the name of any descendant).
    public void BindControl<T>(ref T control, string strName, int iDepth = 0) where T : class
    {
        BindControl<T>(transform, ref control, strName, iDepth);
    }

    // Binds the control named strName under trParent; iDepth limits how deep the search goes (0: no limit).
    public void BindControl<T>(Transform trParent, ref T control, string strName, int iDepth = 0) where T : class
    {
        if (trParent == null)
        {
            Debug.LogWarning("UIForm.BindControl : parent of " + strName + " is null (" + _formName + ")");
            return;
        }

        Transform tr = FindControl(trParent, strName, iDepth);
        if (tr == null)
        {
            Debug.LogWarning("UIForm.BindControl : " + strName + " not found (" + _formName + ")");
            return;
        }

        if (typeof(T) == typeof(Transform))
            control = tr as T;
        else if (typeof(T) == typeof(GameObject))
            control = tr.gameObject as T;
        else
            control = tr.GetComponent<T>();

        if (control == null)
            Debug.LogWarning("UIForm.BindControl : " + strName + " has no " + typeof(T).Name + " (" + _formName + ")");
    }

    public static Transform FindControl(Transform trParent, string strName, int iDepth = 0)
    {
        Transform tr = trParent.Find(strName);
        if (tr != null)
            return tr;

        Queue<KeyValuePair<Transform, int>> queue = new Queue<KeyValuePair<Transform, int>>();
        queue.Enqueue(new KeyValuePair<Transform, int>(trParent, 0));
        while (queue.Count > 0)
        {
            KeyValuePair<Transform, int> node = queue.Dequeue();
            if (iDepth > 0 && node.Value >= iDepth)
                continue;
            for (int i = 0; i < node.Key.childCount; i++)
            {
                Transform child = node.Key.GetChild(i);
                if (child.name == strName)
                    return child;
                queue.Enqueue(new KeyValuePair<Transform, int>(child, node.Value + 1));
            }
        }
        return null;
    }

    // Joins a button's click (or a toggle's change) to the handler.
    public void BindEvent(MonoBehaviour control, EventDelegate.Callback callback, string strSound = null)
    {
        if (control == null || callback == null)
            return;

        UIButton button = control as UIButton;
        if (button != null)
        {
            EventDelegate.Add(button.onClick, callback);
            return;
        }

        UIToggle toggle = control as UIToggle;
        if (toggle != null)
        {
            EventDelegate.Add(toggle.onChange, callback);
            return;
        }

        UIEventListener.Get(control.gameObject).onClick += delegate (GameObject go) { callback(); };
    }

    public void BindEvent(MonoBehaviour control, EventDelegate.Callback callback, bool bSound)
    {
        BindEvent(control, callback, bSound ? null : string.Empty);
    }
}
