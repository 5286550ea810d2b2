using UnityEngine;

/// <summary>The help pages of the rune screens ("UIHelpPage"): the rune form sets the page of its current screen
/// (1 equip, 2 evolve, 3 compose) and the form shows that page only.</summary>
public class UIHelpPage : UIForm
{
    private const int PAGE_COUNT = 4;

    private Transform[] _trPage = new Transform[PAGE_COUNT];
    private int _helpPageIndex = 0;

    public int HelpPageIndex
    {
        get { return _helpPageIndex; }
        set
        {
            _helpPageIndex = value;
            _showPage();
        }
    }

    public override void BindUIControls()
    {
        for (int i = 0; i < PAGE_COUNT; ++i)
            BindControl(ref _trPage[i], "Page_" + i);
    }

    public override void Open()
    {
        base.Open();
        _showPage();
    }

    private void _showPage()
    {
        for (int i = 0; i < PAGE_COUNT; ++i)
        {
            if (_trPage[i] != null)
                _trPage[i].gameObject.SetActive(i == _helpPageIndex);
        }
    }
}
