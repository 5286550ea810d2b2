/*
 * Coroutine callbacks that receive a finished WWW download and an error flag. Each one stops
 * without acting when the flag is set. Otherwise it logs, loads every asset, instantiates the main
 * asset, or loads a scene named after the URL's file name.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

namespace RPU
{
    public static class Callback
    {
        public static IEnumerator JustRequest(WWW www, bool error)
        {
            if (error)
            {
                yield break;
            }

            Debug.Log(string.Format("[{0}] Complete WWW - {1}", Time.frameCount, www.url));
            yield break;
        }

        public static IEnumerator JustLoadAll(WWW www, bool error)
        {
            if (error)
            {
                yield break;
            }

            AssetBundle abundle = www.assetBundle;
            if (abundle != null)
            {
                abundle.LoadAllAssets();
            }
        }

        public static IEnumerator CacheLoadMainAsset(WWW www, bool error)
        {
            if (error)
            {
                yield break;
            }
        }

        public static IEnumerator InstantiateMainAsset(WWW www, bool error)
        {
            // Logs before the error check, so failed downloads are logged too.
            Debug.Log(string.Format("[{0}] InstantiateMainAsset WWW - {1}", Time.frameCount, www.url));
            if (error)
            {
                yield break;
            }

            AssetBundle abundle = www.assetBundle;
            if (abundle != null)
            {
                GameObject.Instantiate(abundle.mainAsset);
                // Unload(false) frees the bundle itself but keeps the instantiated object and
                // loaded assets alive.
                abundle.Unload(false);
            }
        }

        public static IEnumerator LoadLevelAsync(WWW www, bool error)
        {
            if (error)
            {
                yield break;
            }

            AssetBundle abundle = www.assetBundle;
            AsyncOperation aop = Application.LoadLevelAsync(Path.GetFileNameWithoutExtension(www.url));
            
            while (!aop.isDone)
            {
                yield return true;
            }

            // Waits one more frame after isDone before unloading the bundle, which keeps the
            // loaded scene's objects.
            yield return true;
            abundle.Unload(false);
        }

        public static IEnumerator LoadLevelAdditiveAsync(WWW www, bool error)
        {
            if (error)
            {
                yield break;
            }

            AssetBundle abundle = www.assetBundle;
            AsyncOperation aop = Application.LoadLevelAdditiveAsync(Path.GetFileNameWithoutExtension(www.url));
            while (!aop.isDone)
            {
                yield return true;
            }

            yield return true;
            abundle.Unload(false);
        }
    }
}
