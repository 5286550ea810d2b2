/*
 * Spawns prefabs and walks GameObject hierarchies. CreatePrefab and AddChildPrefab load a prefab
 * by name through ResourceCache, clone it and, unless isAddList is false, record the clone in one
 * shared static list. ClearInstantiateObject later destroys everything in that list and empties
 * it, so a tracked clone lives until that call or until something else destroys it. The other
 * methods recurse over child transforms to set layers, deactivate objects or find components, and
 * reset a scroll view.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using System;

namespace MelreLix
{
    public class ResourcesUtility
    {
        /// <summary>
        /// Shared by every caller. It holds only clones made by the name-based CreatePrefab with
        /// isAddList true. An entry compares equal to null once Unity has destroyed its object
        /// elsewhere, and ClearInstantiateObject skips such entries.
        /// </summary>
        static List<GameObject> _listGameObj = new List<GameObject>();       

        public static void ClearInstantiateObject()
        {
            int length = _listGameObj.Count;
            for (int i = 0; i < length; i++)
            {
                if (_listGameObj[i] != null)
                {
                    // Unity defers Destroy to the end of the frame, so these objects still exist
                    // until then, although the list is emptied right away.
                    UnityEngine.Object.Destroy(_listGameObj[i]);
                    _listGameObj[i] = null;
                }
            }
            _listGameObj.Clear();
        }

        public static GameObject CreatePrefab(string name, bool isAddList = true)
        {
            GameObject go = MonoBehaviour.Instantiate(Teldetec.Memory.ResourceCache.LoadFromResources(name) as GameObject) as GameObject;
            if (isAddList)
                _listGameObj.Add(go);
            return go;
        }

        /// <summary>
        /// Clones made here are not added to the tracked list, so ClearInstantiateObject never
        /// destroys them and the caller owns them.
        /// </summary>
        public static GameObject CreatePrefab(GameObject _prefab)
        {
            GameObject clone = MonoBehaviour.Instantiate(_prefab) as GameObject;
            return clone;
        }

        public static GameObject AddChildPrefab(string name, Transform _parent, bool isAddList = true)
        {
            GameObject go = CreatePrefab(name, isAddList);
            if (go != null)
                go.transform.parent = _parent;
            return go;
        }

        public static void GCCollect()
        {
            // Runs eight full collections back to back, so objects freed only after finalizers run
            // in one pass can be reclaimed in a later pass.
            for (int i = 0; i < 8; i++)
            {
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Pre-order walk: the object takes the layer before its children, down through the whole
        /// subtree.
        /// </summary>
        public static void SetLayerRecursively(GameObject obj, int newLayer)
        {
            if (null == obj)
                return;

            obj.layer = newLayer;

            int iChildCount = obj.transform.childCount;
            Transform childTransform = null;

            for (int i = 0; i < iChildCount; ++i)
            {
                childTransform = obj.transform.GetChild(i);
                if (null == childTransform)
                    continue;

                SetLayerRecursively(childTransform.gameObject, newLayer);
            }
        }

        /// <summary>
        /// Post-order walk: children are deactivated before their parent, so every object in the
        /// subtree ends with activeSelf false, not just the root.
        /// </summary>
        public static void SetActiveFalseRecursively( GameObject obj )
        {
            if (null == obj)
                return;

            int iChildCount = obj.transform.childCount;
            Transform childTransform = null;

            for (int i = 0; i < iChildCount; ++i)
            {
                childTransform = obj.transform.GetChild(i);
                if (null == childTransform)
                    continue;

                SetActiveFalseRecursively(childTransform.gameObject);
            }

            obj.SetActive(false);
        }

        /// <summary>
        /// Depth-first search that checks the object itself, then each child subtree in index
        /// order, and returns the first match, or null when there is none. It walks transforms
        /// directly, so components on inactive children are found too.
        /// </summary>
        public static T GetChildComponent<T>(GameObject goCurrent) where T : Component
        {
            T component = goCurrent.GetComponent<T>();
            if (component != null)
                return component;

            for (int i = 0; i < goCurrent.transform.childCount; i++)
            {
                T genComponent = GetChildComponent<T>(goCurrent.transform.GetChild(i).gameObject);
                if (genComponent != null)
                    return genComponent;
            }
            return (T)(object)null;
        }

        public static void GetControl<T> (GameObject goParent, ref T control ,string name) where T : Component
        {
            // The child is looked up by name through ScreenUtility.GetChild, and a missing child
            // is reported with Debug.LogError.
            Transform tr = ScreenUtility.GetChild(goParent.transform, name);
            if ( tr == null )
                Debug.LogError("Not Find Child Name :" + name);

            control = tr.gameObject.GetComponent<T>();
        }

        public static void InitScrollView(UIScrollViewEx uiScrollViewEx)
        {
            if (uiScrollViewEx != null)
            {
				uiScrollViewEx.ResetPosition();
                uiScrollViewEx.UpdateScrollbars(true);
                // Only the vertical bar is forced fully visible and moved to 0. Any horizontal bar
                // is left as UpdateScrollbars set it.
                if (uiScrollViewEx.verticalScrollBar != null)
                {
                    uiScrollViewEx.verticalScrollBar.alpha = 1.0f;
                    uiScrollViewEx.verticalScrollBar.value = 0.0f;
                }
            }
        }
    }
}
