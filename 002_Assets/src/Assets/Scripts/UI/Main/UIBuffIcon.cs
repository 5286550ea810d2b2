/*
 * Keeps buff sprite names in the order they were pushed. Push and pop edit that list and then call
 * CheckIcon, which hides every sprite slot and fills slots again from the start of the list. At
 * most four icons show, so a removed name lets the next hidden one move forward.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBuffIcon : MonoBehaviour
{
    [SerializeField]
    private List<UISprite> _spriteBuffIcon = new List<UISprite>();

    private List<string> _buffList = new List<string>();
    void Start()
    {
        Initialize();
    }


    void Initialize()
    {
        for (int j = 0; j < _spriteBuffIcon.Count; j++)
        {
            UISprite DotIcon = _spriteBuffIcon[j];
            NGUITools.SetActive(DotIcon.gameObject, false);
        }
    }

    public void CheckIcon()
    {
        Initialize();

        if (_buffList.Count <= 0)
            return;

        int j = 0;
        for (int i = 0; i < _buffList.Count; i++)
        {
            string strIconName = _buffList[i];
           
            // Names past the fourth stay in _buffList but are not drawn until earlier entries are
            // popped.
            if (j >= 4)
                break;

            NGUITools.SetActive(_spriteBuffIcon[j].gameObject, true);
            _spriteBuffIcon[j].spriteName = strIconName;

            j++;
        }
    }

    public void Push(string IconName)
    {
        _buffList.Add(IconName);

        CheckIcon();
    }

    public void pop(string IconName)
    {
        // List.Remove drops only the first matching name, so a name pushed twice needs two pops to
        // disappear.
        _buffList.Remove(IconName);
        CheckIcon();
    }
}
