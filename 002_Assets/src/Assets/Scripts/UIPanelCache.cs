/*
 * Keeps a static name-to-UIPanel cache that lasts for the life of the app. A panel is loaded and
 * instantiated through UIFormManager the first time its name is asked for, and later calls reuse
 * the same instance. The open helpers switch panels or single children on with NGUITools. The
 * close helpers hand closing to a UIForm on the panel's object. A cached entry is returned as it
 * is, so it stays until DeleteCachePanel removes the name.
 */
using MelreLix;
using System.Collections.Generic;
using UnityEngine;


public static class UIPanelCache
{
    private static Dictionary<string, UIPanel> cachePanels = new Dictionary<string, UIPanel>();

    /// <summary>
    /// Does nothing for a null or inactive panel. A panel without a UIForm on its own object is
    /// left open.
    /// </summary>
    public static void ClosePanel(UIPanel panel, bool bDestroyAssets = false)
    {
        if (panel == null)
        {
            return;
        }

        if (!NGUITools.GetActive(panel.gameObject))
        {
            return;
        }

        var mForm = panel.gameObject.GetComponent<UIForm>();
        if (mForm != null)
        {
            mForm.Close();
        }
    }

    // Panel이 false면 null을 리턴
    public static UIPanel ClosePanel(string name, bool bDestroyAssets = false)
    {
        // Goes through GetPanel, so closing a name that was never opened first loads and caches
        // that panel.
        var panel = GetPanel(name);
        if (panel == null)
        {
            return null;
        }

        ClosePanel(panel, bDestroyAssets);
        return panel;
    }

    public static UIPanel ClosePanel(GameObject sender, bool bDestroyAssets = false)
    {
        // Walks up from the sender to the nearest UIPanel, so a button inside a panel closes that
        // panel.
        UIPanel panel = NGUITools.FindInParents<UIPanel>(sender);

        if (!NGUITools.GetActive(panel.gameObject))
        {
            return panel;
        }

        var mForm = panel.gameObject.GetComponent<UIForm>();
        if (mForm != null)
        {
            mForm.Close();
            return panel;
        }

        return panel;
    }

    public static UIPanel OpenPanel(UIPanel panel)
    {
        if (panel == null)
        {
            return null;
        }

        if (NGUITools.GetActive(panel.gameObject))
        {
            return panel;
        }

        return panel;
    }

    public static UIPanel OpenPanel(string name)
    {
        var panel = GetPanel(name);
        if (panel == null)
        {
            return null;
        }

        if (NGUITools.GetActive(panel.gameObject))
        {
            return panel;
        }

        // The panel is only switched on when it was inactive, and the open panel is returned
        // without other changes.
        NGUITools.SetActive(panel.gameObject, true);
        return panel;
    }

    public static GameObject OpenPanel(string name, string child_name)
    {
        var panel = GetPanel(name);
        if (panel == null)
        {
            return null;
        }

        if (!NGUITools.GetActive(panel.gameObject))
        {
            NGUITools.SetActive(panel.gameObject, true);
        }

        // Turns off every child first, then turns on only the named one. With children A, B and C,
        // asking for B leaves only B active; an unknown name returns null with all children off.
        NGUITools.SetActiveChildren(panel.gameObject, false);

        Transform child = GetChild(panel.gameObject, child_name);
        if (child == null)
        {
            return null;
        }

        NGUITools.SetActive(child.gameObject, true);
        return child.gameObject;
    }

    /// <summary>
    /// The UIRoot value only matters for the first load of a name. Later calls return the cached
    /// panel, whatever root is passed.
    /// </summary>
    public static UIPanel GetPanel(string name, string UIRoot = "UI Root (2D)")
    {
        if (cachePanels.ContainsKey(name))
        {
            return cachePanels[name];
        }

        GameObject panel = UIFormManager.Instance.__uiForm_Load_Instantiate(name,UIRoot, TsLoadRequest.LoadType.None);
        if (panel == null)
        {
            return null;
        }

        var uipanel = panel.GetComponent<UIPanel>();

        // An instantiated object without a UIPanel is not cached and null is returned, so the next
        // call for that name loads it again.
        if (uipanel != null)
        {
            cachePanels.Add(name, uipanel);
        }

        return uipanel;
    }

    public static UIPanel GetPanel(GameObject obj, string name)
    {
        // Searches under obj only and never reads or fills the cache.
        var panel = ScreenUtility.GetChild(obj.transform, name);
        if (panel == null)
        {
            return null;
        }

        var uipanel = panel.gameObject.GetComponent<UIPanel>();
        if (uipanel == null)
        {
            return null;
        }

        return uipanel;
    }

    public static Transform GetChild(UIPanel panel, string name)
    {
        // A panel whose own name matches is returned first. Otherwise FindChild looks only at
        // direct children unless the name is a slash-separated path.
        if (panel.name.Equals(name))
        {
            return panel.transform;
        }

        Transform child = panel.transform.FindChild(name);


        return child;
    }

    public static Transform GetChild(GameObject obj, string name)
    {
        if (obj.name.Equals(name))
        {
            return obj.transform;
        }

        Transform child = obj.transform.FindChild(name);


        return child;
    }

    /// <summary>
    /// Removes only the mapping and leaves the panel object as it is. The next GetPanel for that
    /// name loads a fresh instance.
    /// </summary>
    public static bool DeleteCachePanel(string name)
    {
        if (cachePanels.ContainsKey(name))
        {
            cachePanels.Remove(name);
            return true;
        }

        return false;
    }

    //! 화면의 각종 UI 사이즈를 다시 세팅시킨다
    public static void RefreshAllPanel()
    {
        // FindObjectsOfType returns only active loaded panels, so inactive panels are not
        // refreshed.
        UIPanel[] panels = (UIPanel[])GameObject.FindObjectsOfType(typeof(UIPanel));

        foreach (UIPanel panel in panels)
        {
            panel.Refresh();
        }
    }
}
