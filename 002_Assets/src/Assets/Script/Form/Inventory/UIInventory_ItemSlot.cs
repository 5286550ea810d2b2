/*
 * Caches the first ten children's UISprite on Awake and hides them all, so the object needs at
 * least ten children; SetInfo then shows the first countWidth sprites, which must not exceed ten.
 */
using UnityEngine;

public class UIInventory_ItemSlot : MonoBehaviour
{
    UISprite[] _uiSprite = new UISprite[10];

    void Awake()
    {
        for (int i = 0; i < _uiSprite.Length; i++)
        {
            _uiSprite[i] = this.transform.GetChild(i).GetComponent<UISprite>();
            _uiSprite[i].gameObject.SetActive(false);
        }
    }

    public void SetInfo(int countWidth)
    {
        for (int i = 0; i < countWidth; i++)
        {
            _uiSprite[i].gameObject.SetActive(true);
        }
    }
}
