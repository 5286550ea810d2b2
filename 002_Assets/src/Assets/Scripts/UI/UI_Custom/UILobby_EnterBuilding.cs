/*
 * Shows one building entry in the lobby. SetBuildingInfo looks up the building row by its unique
 * id. It fills the name label, the image sprite and the button sprites from that row, and hides
 * the button when a content limit applies. Start wires the button to _onClick_Select, which stores
 * the shown row as the lobby's current building and passes it to OnClick_BuildingSelect.
 * GetBuildUnique reports the id of the row held, or -1 when none is held.
 */
using UnityEngine;

public class UILobby_EnterBuilding : MonoBehaviour
{
    #region Delegate

    public delegate void delBuildingSelect(NrTableBuildInfo buildinfo);

    #endregion

    #region Public properties

    /// <summary>
    /// Invoked on every click with the held row, even when that row is null; the lobby's building
    /// is only updated for a non-null row.
    /// </summary>
    public delBuildingSelect OnClick_BuildingSelect;

    #endregion

    #region Private serializefield

    [SerializeField] private UIButton _buttonSelect;

    [SerializeField] private UILabel _labelBuildingName;

    [SerializeField] private UISprite _spriteBuildingImg;

    #endregion

    #region Private Variables

    /// <summary>
    /// Set by SetBuildingInfo from the table lookup. It is null until then and after a lookup that
    /// finds nothing; an id of 8 leaves it unchanged.
    /// </summary>
    private NrTableBuildInfo _buildinfo = null;

    #endregion

    #region Unity

    private void Start()
    {
        if (_buttonSelect != null)
        {
            // Clearing first leaves exactly one click handler, even if handlers were already
            // assigned to the button.
            _buttonSelect.onClick.Clear();
            _buttonSelect.onClick.Add(new EventDelegate(_onClick_Select));
        }
    }

    #endregion

    #region Public

    public int GetBuildUnique()
    {
        if (_buildinfo != null)
        {
            return _buildinfo.iUnique;
        }
        // -1 means no building row is held.
        return -1;
    }

    public void SetBuildingInfo(int buildingUnique)
    {
        // Id 8 is ignored entirely, so the previous row, label, sprites and button state stay as
        // they were.
        if (buildingUnique == 8)
        {
            return;
        }

        _buildinfo = foundation.NrTSingleton<TableBuildInfo>.Instance.Get(buildingUnique);

        if (_buildinfo == null)
        {
            return;
        }

        // Only buildings 12 and 5 are gated. 12 keeps LIMIT_MARBLE_CLOSE and 5 switches to
        // LIMIT_TOWER_HARD_MODE_CLOSE; every other building always shows the button.
        if (_buildinfo.iUnique == 12 || _buildinfo.iUnique == 5)
        {
            Teldetec.COMMON.eHEROCONTENTLIMIT contents = Teldetec.COMMON.eHEROCONTENTLIMIT.LIMIT_MARBLE_CLOSE;
            switch (_buildinfo.iUnique)
            {
                case 5:
                    contents = Teldetec.COMMON.eHEROCONTENTLIMIT.LIMIT_TOWER_HARD_MODE_CLOSE;
                    break;
            }
            // The check takes the leader level and the user's current scenario, map, floor and
            // difficulty. A true result deactivates the select button, so it can't be clicked;
            // false shows it.
            if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(contents,
                    (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID,
                    User.Instance.i32NowMapID, User.Instance.i32NowFloorID,
                    User.Instance.i16NowDifficultyLevel) == true)
            {
                _buttonSelect.gameObject.SetActive(false);
            }
            else
            {
                _buttonSelect.gameObject.SetActive(true);
            }
        }
        else
        {
            _buttonSelect.gameObject.SetActive(true);
        }

        if (_labelBuildingName != null)
        {
            string szBuildName =
                foundation.NrTSingleton<TableText>.Instance.GetText("interface", _buildinfo.strBuildingNameTextKey);
            _labelBuildingName.text = szBuildName;
        }

        if (_spriteBuildingImg != null)
        {
            _spriteBuildingImg.spriteName = _buildinfo.strTexture;
        }

        if (_buttonSelect != null)
        {
            // Using the building texture for the normal, hover and pressed states keeps the button
            // looking the same in each state.
            _buttonSelect.normalSprite = _buildinfo.strTexture;
            _buttonSelect.hoverSprite = _buildinfo.strTexture;
            _buttonSelect.pressedSprite = _buildinfo.strTexture;
        }
    }

    #endregion

    #region Button callback

    private void _onClick_Select()
    {
        if (_buildinfo != null)
        {
            UILobby.Instance.BuildingInfo = _buildinfo;
        }

        if (OnClick_BuildingSelect != null)
        {
            OnClick_BuildingSelect(_buildinfo);
        }
    }

    #endregion
}
