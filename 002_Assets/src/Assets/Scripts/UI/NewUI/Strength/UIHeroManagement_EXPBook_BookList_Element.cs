/*
 * Drives one entry in the EXP-book grid: it shows an item's name, icon and the count the player
 * holds, and forwards a click to the parent form as a book selection. The grid supplies data
 * through SetGridData, the parent form is looked up by name in Awake, and the parent's selected
 * book decides whether this entry's highlight is on.
 */
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;
using UnityEngine;

public class UIHeroManagement_ExpBookList : MonoBehaviour
{
    [SerializeField]
    private UIButton m_EXPBookBtn;

    [SerializeField]
    private UILabel m_EXPBookName;

    [SerializeField]
    private UILabel m_EXPBookNumber;

    [SerializeField]
    private GameObject m_SelectToggle;

    [SerializeField]
    private GameObject m_NoneItemToggle;

    [SerializeField]
    private UISprite m_ItemSprite;

    private UIHeroManagement_ExpBook m_UIHeroManagement_ExpBook;

    private int m_nItemUniqueIdx;

    public int ItemUnique
    {
        get
        {
            return this.m_nItemUniqueIdx;
        }
    }

    private void Awake()
    {
        if (this.m_EXPBookBtn != null)
        {
            this.m_EXPBookBtn.onClick.Clear();
            this.m_EXPBookBtn.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.Click_Select)));
        }
        this.m_UIHeroManagement_ExpBook = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>("HeroManagement_EXPBook");
    }

    public void Click_Select()
    {
        this.SelectEXPBook();
    }

    /// <summary>
    /// The grid passes an object array whose second slot holds the ITEM_INFO; any other type in
    /// that slot makes the cast throw.
    /// </summary>
    public void SetGridData(object[] obj)
    {
        ITEM_INFO eXPBookItem = (ITEM_INFO)obj[1];
        this.SetEXPBook(ref eXPBookItem);
    }

    /// <summary>
    /// Returns without touching the display if the form, the item or any bound widget is null, so a
    /// reused entry can keep showing older data. With a held count of zero or less the button is
    /// disabled, the empty marker shown and "0" written; otherwise the real count is shown. The
    /// unique index is stored before either branch, so later clicks and highlight checks use the
    /// new item.
    /// </summary>
    private void SetEXPBook(ref ITEM_INFO _EXPBookItem)
    {
        if (this.m_UIHeroManagement_ExpBook == null || _EXPBookItem == null)
        {
            return;
        }
        if (this.m_EXPBookName == null || this.m_EXPBookBtn == null || this.m_NoneItemToggle == null || this.m_EXPBookNumber == null || this.m_ItemSprite == null)
        {
            return;
        }
        this.m_nItemUniqueIdx = _EXPBookItem.i32ItemUnique;
        this.m_EXPBookName.text = _EXPBookItem.strName;
        this.m_ItemSprite.spriteName = _EXPBookItem.strIconFile_F;
        long num = User.Instance.ItemInventory.GetItemNumByItemUnique(this.m_nItemUniqueIdx);
        if (num <= 0L)
        {
            this.m_EXPBookBtn.enabled = false;
            this.m_NoneItemToggle.SetActive(true);
            this.m_EXPBookNumber.text = "0";
        }
        else
        {
            this.m_EXPBookBtn.enabled = true;
            this.m_NoneItemToggle.SetActive(false);
            this.m_EXPBookNumber.text = num.ToString();
        }
        this.SetEXPBookToggle(this.m_UIHeroManagement_ExpBook.SelectedEXPBookUniqueIdx);
    }

    /// <summary>
    /// Ignored until the parent form has a hero selected (SelectedHeroID non-zero); the unique
    /// index sent is the one stored by the last SetEXPBook.
    /// </summary>
    private void SelectEXPBook()
    {
        if (this.m_UIHeroManagement_ExpBook == null || this.m_UIHeroManagement_ExpBook.SelectedHeroID == 0L)
        {
            return;
        }
        this.m_UIHeroManagement_ExpBook.SelectEXPBookItem(this.m_nItemUniqueIdx, true);
    }

    public void SetEXPBookToggle(int nItemUniqueIdx)
    {
        if (this.m_SelectToggle == null)
        {
            return;
        }
        if (this.m_nItemUniqueIdx == nItemUniqueIdx)
        {
            this.m_SelectToggle.SetActive(true);
        }
        else
        {
            this.m_SelectToggle.SetActive(false);
        }
    }
}
