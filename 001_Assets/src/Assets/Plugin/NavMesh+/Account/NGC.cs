/*
 * Stores a display name and color for one cell attribute slot as Unity-serialized fields, and
 * fills in defaults from a slot index. Indices 0 to 15 become "FLAG 1" to "FLAG 16" in white, 16
 * becomes "WALKABLE" in green, 17 becomes "BORDER" in blue, and any other index, negative ones
 * included, becomes "NONE" in white.
 */
using UnityEngine;
using System;

[Serializable]
public class UserFlagInfo
{
    [SerializeField]
    public string cellName  = string.Empty;   //1~16 : flag index sign, 17:walkable, 18:border
    [SerializeField]
    public Color  cellColor = Color.white;

    /// <summary>
    /// Equals the 18 indices, 0 through 17, that ATBInit maps to a named default; nothing in this
    /// class checks indices against it.
    /// </summary>
    public const int CELLATB_MAX = 18;
    public UserFlagInfo(int index)
    {
        ATBInit(index);
    }

    /// <summary>
    /// Overwrites both fields each time, so calling it on an edited instance resets the name and
    /// color to the defaults for that index.
    /// </summary>
    public void ATBInit(int index)
    {
        if(index == (0))
        {
            SetCellATBInfo("FLAG 1", Color.white);
        }
        else if(index == (1))
        {
            SetCellATBInfo("FLAG 2", Color.white);
        }
        else if(index == (2))
        {
            SetCellATBInfo("FLAG 3", Color.white);
        }
        else if(index == (3))
        {
            SetCellATBInfo("FLAG 4", Color.white);
        }
        else if(index == (4))
        {
            SetCellATBInfo("FLAG 5", Color.white);
        }
        else if(index == (5))
        {
            SetCellATBInfo("FLAG 6", Color.white);
        }
        else if(index == (6))
        {
            SetCellATBInfo("FLAG 7", Color.white);
        }
        else if(index == (7))
        {
            SetCellATBInfo("FLAG 8", Color.white);
        }
        else if(index == (8))
        {
            SetCellATBInfo("FLAG 9", Color.white);
        }
        else if(index == (9))
        {
            SetCellATBInfo("FLAG 10", Color.white);
        }
        else if(index == (10))
        {
            SetCellATBInfo("FLAG 11", Color.white);
        }
        else if(index == (11))
        {
            SetCellATBInfo("FLAG 12", Color.white);
        }
        else if(index == (12))
        {
            SetCellATBInfo("FLAG 13", Color.white);
        }
        else if(index == (13))
        {
            SetCellATBInfo("FLAG 14", Color.white);
        }
        else if(index == (14))
        {
            SetCellATBInfo("FLAG 15", Color.white);
        }
        else if(index == (15))
        {
            SetCellATBInfo("FLAG 16", Color.white);
        }
        else if(index == (16))
        {
            SetCellATBInfo("WALKABLE", Color.green);
        }
        else if(index == (17))
        {
            SetCellATBInfo("BORDER", Color.blue);
        }
        else
        {
            SetCellATBInfo("NONE", Color.white);
        }
    }

    /// <summary>
    /// Assigns both fields as given, with no checks, so an empty name or any color is stored
    /// unchanged.
    /// </summary>
    public void SetCellATBInfo(string szName, Color cellColor)
    {
        this.cellName   = szName;
        this.cellColor  = cellColor;
    }
}
