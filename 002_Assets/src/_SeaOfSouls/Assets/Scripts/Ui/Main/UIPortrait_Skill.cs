/*
 * Holds a skill icon sprite and a line object. Start shows an error message box when _goSkillIcon
 * is unassigned, and SetActiveLine toggles the line.
 */
using UnityEngine;

public class UIPortrait_Skill : MonoBehaviour
{
    [SerializeField]
    private GameObject _goSkillIcon;

    public UISprite m_uiSpriteSkillIcon;

    public GameObject m_objectline;

    void Start()
    {
        if (null == _goSkillIcon)
        {
            UIFormManager.Instance.OpenMsgBox("UI Error", "UIPortrait_Skill GameObject Load Error");
        }
    }

    void Update()
    {
    }

    public void SetActiveLine(bool use)
    {
        m_objectline.gameObject.SetActive(use);
    }
}
