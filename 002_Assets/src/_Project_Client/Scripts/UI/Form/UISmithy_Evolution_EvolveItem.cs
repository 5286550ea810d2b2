/*
 * One row of the evolution list, together with the record that fills it. The grid calls
 * SetGridData with that record, and the row copies its click callback, fills the labels through
 * SetEvolveItemInfo when the group id is positive, shows itself and hooks its button to
 * _onSelectItem. _onSelectItem reports the row, its group and its evolvability to the callback.
 * The list panel builds each EvolveItemInfo, resets it with Init, then sets its fields.
 */
using UnityEngine;
using Core.Memory;

using MelreLix;

public class UISmithy_Evolution_EvolveItem : MonoBehaviour
{
    public delegate void DelegateClick(UISmithy_Evolution_EvolveItem uiGo, short i16EvolveGroup, bool isEvolvable);
    /// <summary>
    /// Set from the record in SetGridData or through OnClick; _onSelectItem does nothing while it
    /// is null.
    /// </summary>
    DelegateClick _onClick;


    //Info;
    [SerializeField] UIButton _btnSelect;    
    [SerializeField] UILabel _lbItemName;
    [SerializeField] UILabel _lbEvolveState;

    [SerializeField] UISprite _spSelect;

    short _i16EvolveGroup;
    bool _isEvolvable;
    bool _isEvolveList_MinValue;

    public DelegateClick OnClick
    {
        set { _onClick = value; }
    }

    public void SetGridData(params object[] obj)
    {
        // The record is read from index 1 of the arguments; if that entry is not an
        // EvolveItemInfo, the row is left untouched.
        EvolveItemInfo _EvolveItemInfo = obj[1] as EvolveItemInfo;
        if (_EvolveItemInfo == null)
            return;
        
        // The callback is copied before SetEvolveItemInfo runs, which the automatic selection
        // there relies on.
        _onClick = _EvolveItemInfo.OnClick;

        // A group of 0 is the value Init leaves, so such a record does not overwrite the labels.
        if(_EvolveItemInfo.i16EvolveGroup > 0)
            SetEvolveItemInfo(_EvolveItemInfo);

        gameObject.SetActive(true);

        if (_btnSelect != null)
        {
            _btnSelect.onClick.Add(new EventDelegate(_onSelectItem));
        }
    }

    public void SetEvolveItemInfo(EvolveItemInfo clEvolveItemInfo)
    {
        _i16EvolveGroup = clEvolveItemInfo.i16EvolveGroup;

        _lbItemName.text = clEvolveItemInfo.strItemName;

        _lbEvolveState.text = clEvolveItemInfo.strItemInfo;

        _isEvolvable = clEvolveItemInfo.isEvolvable;
        _isEvolveList_MinValue = clEvolveItemInfo.isEvolveList_MinValue;

        // The highlight is hidden on every fill; the parent turns it back on through SetSelect for
        // the chosen row.
        _spSelect.gameObject.SetActive(false);

        // The evolvable row at the start of the range fires its own click as soon as it is filled,
        // so the parent selects it without user input.
        if (_isEvolvable && _isEvolveList_MinValue)
        {
            _onSelectItem();            
        }
    }

    void _onSelectItem()
    {        
        if (_onClick != null)
        {
            _onClick(this, _i16EvolveGroup, _isEvolvable);
        }        
    }

    public void SetSelect(bool isSelect)
    {
        _spSelect.gameObject.SetActive(isSelect);
    }
}

public class EvolveItemInfo : IPoolable
{
    public short i16EvolveGroup;    
    public string strItemName = string.Empty;
    public string strItemInfo = string.Empty;
    public bool isEvolvable;
    public bool isEvolveList_MinValue;
    public UISmithy_Evolution_EvolveItem.DelegateClick OnClick;


    public void OnAcquire()
    {

    }

    public void OnRelease()
    {

    }

    /// <summary>
    /// Puts every field back to its default, including clearing the callback.
    /// </summary>
    public void Init()
    {
        i16EvolveGroup = 0;
        isEvolveList_MinValue = false;
        isEvolvable = false;

        strItemName = string.Empty;
        strItemInfo = string.Empty;
        OnClick = null;
    }

}
