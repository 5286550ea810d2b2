/*
 * Draws a speech bubble over a character and hides it five seconds after each SetText.
 * SetCharacterTransfrom or SetCharacterTransfromEx picks the followed transform and the side.
 * SetText formats the text by side, sizes the label against a width cap, starts the timer and
 * shows the widgets. Update then projects the followed point from the main camera into UI space
 * every frame and hides the bubble when the timer ends.
 */
using System.Text;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;
using UnityEngine;

public class UITalkText : MonoBehaviour
{
  [SerializeField] private UISprite _uiSpriteBG;

  [SerializeField] private UILabel _uiLabelText;

  [SerializeField] private UISprite _uiSpriteTail;

  private readonly CDelayTime _talkTime = new CDelayTime();

  public Transform Anchor;

  private float _addValue;

  private bool _bUseCapsuleCollider;
  private eAllyType _allyType;
  private int MAX_SIZE_TEXT = 210;

  private string _strActorName = string.Empty;
  private Transform _transfrom;
  private Vector3 _v3Change3Dto2DPos = Vector3.zero;

  private void Start()
  {
    _uiLabelText.overflowMethod = UILabel.Overflow.ResizeFreely;
    _talkTime.Set(5f);
    SetActive(false);
  }

  private void Update()
  {
    if (null != _transfrom)
      _CalcPosition();

    if (_talkTime.isPlay() && _talkTime.CheckTime())
    {
      _talkTime.Stop();
      SetActive(false);
    }
  }

  /// <summary>
  /// Follows the child named dmname unless a capsule collider is present and dmname is missing or
  /// higher than the collider top; in that case the collider's object is followed with _addValue
  /// added. The top is centre y plus height times the parent's y scale: centre 1, height 2 and
  /// scale 1.5 give 4 above the root position.
  /// </summary>
  public void SetCharacterTransfromEx(Transform parent, eAllyType allyType)
  {
    if (parent == null) return;
    var transform = parent.FindChild("dmname");

    var component = parent.GetComponent<CapsuleCollider>();
    if (component != null)
    {
      var center = component.transform.position;
      _addValue = component.center.y + component.height * parent.localScale.y;
      center.y += _addValue;
      _bUseCapsuleCollider = false;

      if (transform == null || transform.position.y > center.y)
      {
        _bUseCapsuleCollider = true;
        transform = component.transform;
      }
    }

    SetCharacterTransfrom(transform, allyType);
  }

  public void SetCharacterTransfrom(Transform transform, eAllyType allytype)
  {
    _transfrom = transform;
    _allyType = allytype;

    // Own side wraps at width 210, any other side at 420.
    if (_allyType == User.Instance.MyAllyType)
      MAX_SIZE_TEXT = 210;
    else
      MAX_SIZE_TEXT = 420;
  }

  public void SetActorName(string strActorName)
  {
    if (strActorName.Length > 0)
      _strActorName = strActorName;
  }

  public void SetText(string str, Define.eChattingTabType chatType = Define.eChattingTabType.eNormal_Tab)
  {
    var strResult = string.Empty;
    if (_allyType == User.Instance.MyAllyType)
      strResult = _SetText_Player(str, chatType);
    else
      strResult = _SetText_Boss(str);
    _uiLabelText.text = strResult;

    _uiLabelText.MakePixelPerfect();

    // The label is measured at its natural size first; if it is wider than the cap, it is fixed at
    // the cap and grows in height instead, so 300 against 210 becomes 210 wide and wraps.
    _uiLabelText.UpdateNGUIText();
    _uiLabelText.width = (int) _uiLabelText.localSize.x;

    if (_uiLabelText.width > MAX_SIZE_TEXT)
    {
      _uiLabelText.overflowMethod = UILabel.Overflow.ResizeHeight;
      _uiLabelText.width = MAX_SIZE_TEXT;
    }
    else
    {
      _uiLabelText.overflowMethod = UILabel.Overflow.ResizeFreely;
    }

    _talkTime.Play();
    SetActive(true);
  }

  private string _SetText_Boss(string str)
  {
    // 보스 챗팅 내용 생성
    var strText = string.Empty;
    // The limit counts bytes in the platform's default encoding, not characters, so multi-byte
    // text is cut sooner.
    if (Encoding.Default.GetByteCount(str) > 142)
    {
      // 문장 제한에 걸림
      strText = MelreLix.StringUtility.CutString(str, 142);
    }
    else
    {
      strText = str;
    }

    // 최종 문장 구성                
    strText = MelreLix.StringBuilder.StringFormat("[ffffff]{0}"
      , strText);

    return strText;
  }

  private string _SetText_Player(string str)
  {
    var strText = string.Empty;

    // The name line is cut at 20 bytes and the chat at 38, each ending with an ellipsis when cut.
    if (Encoding.Default.GetByteCount(_strActorName) > 20)
    {
      var strTmp = MelreLix.StringUtility.CutString(_strActorName, 20);
      strText = MelreLix.StringUtility.AddEllipsis(strTmp);
    }
    else
    {
      strText = _strActorName;
    }

    var strChat = string.Empty;

    if (Encoding.Default.GetByteCount(str) > 38)
    {
      var strTmp = MelreLix.StringUtility.CutString(str, 38);
      strTmp = MelreLix.StringUtility.AddEllipsis(strTmp);
      strChat = MelreLix.StringBuilder.StringFormat("[ffc360]{0}\n[ffffff]{1}"
        , strText, strTmp);
    }
    else
    {
      strChat = MelreLix.StringBuilder.StringFormat("[ffc360]{0}\n[ffffff]{1}"
        , strText, str);
    }

    return strChat;
  }

  private string _SetText_Player(string str, Define.eChattingTabType chatType)
  {
    var strText = string.Empty;
    var strColor = "[FFC09A]";
    // Normal-tab chat uses one colour and every other tab the other; text over 38 bytes is cut and
    // ends with an ellipsis.
    if (chatType == Define.eChattingTabType.eNormal_Tab) strColor = "[E9DFBF]";

    if (Encoding.Default.GetByteCount(str) > 38)
    {
      var strTmp = MelreLix.StringUtility.CutString(str, 38);
      strTmp = MelreLix.StringUtility.AddEllipsis(strTmp);
      strText = MelreLix.StringBuilder.StringFormat("{0}{1}"
        , strColor, strTmp);
    }
    else
    {
      strText = MelreLix.StringBuilder.StringFormat("{0}{1}"
        , strColor, str);
    }

    return strText;
  }

  public void SetActive(bool bShow)
  {
    // Only the three widgets are toggled, so this component keeps running Update while hidden.
    NGUITools.SetActive(_uiSpriteBG.gameObject, bShow);
    NGUITools.SetActive(_uiLabelText.gameObject, bShow);
    NGUITools.SetActive(_uiSpriteTail.gameObject, bShow);
  }

  private void SetLabelPosition(UILabel uiLabel)
  {
    var pos = uiLabel.transform.localPosition;
    // A label 200 wide is moved to x -100.
    pos.x = -(uiLabel.localSize.x / 2f);
    uiLabel.transform.localPosition = pos;
  }

  private void _CalcPosition()
  {
    // Both cameras are needed; without either, the bubble stays where it was.
    if (null == Camera.main || null == UICamera.currentCamera)
      return;

    var v3 = _transfrom.position;

    if (_bUseCapsuleCollider)
      v3.y += _addValue;

    // The world point goes to a main-camera viewport point, then to a UI-camera world point with z
    // zeroed; other sides sit 0.27 lower.
    _v3Change3Dto2DPos = Camera.main.WorldToViewportPoint(v3);
    _v3Change3Dto2DPos = UICamera.currentCamera.ViewportToWorldPoint(_v3Change3Dto2DPos);
    _v3Change3Dto2DPos.z = 0f;

    if(_allyType != User.Instance.MyAllyType)
    {
      _v3Change3Dto2DPos.y -= 0.27f;
    }
    transform.position = _v3Change3Dto2DPos;
  }
}
