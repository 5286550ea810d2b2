/*
 * Caches the first four children's UISprite on Awake and hides them all; SetInfo shows the first
 * countWidth of them (at most four) and never hides any sprite already shown.
 */
using UnityEngine;

public class UIInventory_ItemSlotEquip : MonoBehaviour
{
    UISprite[] _uiSprite = new UISprite[4];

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
