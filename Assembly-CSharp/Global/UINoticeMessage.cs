using UnityEngine;

// One line of the notice form (UINotifyMessage): shows a text for a while, then hides itself.
public class UINoticeMessage : MonoBehaviour
{
    private UILabel _label = null;
    private float _fHideTime = 0f;

    public string Text { get { return _label != null ? _label.text : string.Empty; } }

    // a line shows only while it holds a notice
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void SetNotice(string text, float showTime, float fPosY)
    {
        if (_label == null)
            _label = GetComponentInChildren<UILabel>();
        if (_label != null)
            _label.text = text;
        if (fPosY != 0f)
            transform.localPosition = new Vector3(transform.localPosition.x, fPosY, transform.localPosition.z);
        _fHideTime = Time.realtimeSinceStartup + showTime;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (_fHideTime > 0f && Time.realtimeSinceStartup >= _fHideTime)
        {
            _fHideTime = 0f;
            gameObject.SetActive(false);
        }
    }
}
