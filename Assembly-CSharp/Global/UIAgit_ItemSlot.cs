/*
 * A slot does nothing until Init binds its button, lock sprite and item label under the given
 * transform and hooks the tap. After that, SetItemSlot or SetItemSlotLock fills it, and the tap
 * handler reads SlotIndex, IsLock and clAgitItemMake from the slot it receives.
 */
using UnityEngine;

// One slot of the agit forge (UIAgit_ItemMakeMain): the item being made in it, or its lock; a tap hands the slot
// to the form's handler.
public class UIAgit_ItemSlot : MonoBehaviour
{
    public delegate void ClickDelegate(UIAgit_ItemSlot slot);

    private UIForm _form = null;
    private UIButton _btnSlot = null;
    private Transform _trLock = null;
    private UILabel _lbItem = null;
    private byte _bySlotIndex = 0;
    private bool _bLock = false;
    /// <summary>
    /// Starts as an empty record, so clAgitItemMake is not null before the first fill.
    /// </summary>
    private Agit_Item_Make _clAgitItemMake = new Agit_Item_Make();

    public ClickDelegate OnClick = null;

    public byte SlotIndex { get { return _bySlotIndex; } }
    public bool IsLock { get { return _bLock; } }
    public Agit_Item_Make clAgitItemMake { get { return _clAgitItemMake; } }

    public void Init(UIForm form, Transform trSlot, byte bySlotIndex)
    {
        _form = form;
        _bySlotIndex = bySlotIndex;
        _btnSlot = trSlot.GetComponent<UIButton>();
        form.BindControl(trSlot, ref _trLock, "Sprite_Lock");
        form.BindControl(trSlot, ref _lbItem, "Label_Item");
        form.BindEvent(_btnSlot, _onClick);
    }

    public void SetItemSlot(Agit_Item_Make itemMake)
    {
        _bLock = false;
        _clAgitItemMake = itemMake;
        if (_trLock != null)
            _trLock.gameObject.SetActive(false);
        if (_lbItem != null)
            _lbItem.text = itemMake.i32ItemUnique > 0 ? itemMake.i32ItemUnique + " x" + itemMake.i64ItemNum : string.Empty;
    }

    public void SetItemSlotLock()
    {
        _bLock = true;
        // A locked slot gets a fresh record that carries only its own slot index, so a tap on the
        // lock still tells the handler which slot was tapped.
        _clAgitItemMake = new Agit_Item_Make();
        _clAgitItemMake.bySlotIndex = _bySlotIndex;
        if (_trLock != null)
            _trLock.gameObject.SetActive(true);
        if (_lbItem != null)
            _lbItem.text = string.Empty;
    }

    private void _onClick()
    {
        if (OnClick != null)
            OnClick(this);
    }
}
