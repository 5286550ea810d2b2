/*
 * Static helpers load game data into an NDataReader, either from the serialized string held by a
 * TsGameDataAdapter component on an asset bundle's main GameObject, or from a .ndt file path built
 * from a root path and a lower-cased name. The two nested loader classes are coroutine bodies that
 * take a finished WWW download, extract the first serialized entry and then unload the bundle with
 * Unload(false). NDTFC builds a platform-specific bundle file name.
 */
using UnityEngine;
using System.Collections;
using ValtaNix;

/// <summary>
/// Mono Patch Class
/// </summary>
public class MonoPatch : MonoBehaviour
{
    #region Field

    #endregion

    #region Method

	/// <summary>
	/// Appends the platform postfix and ".assetbundle" to the name; for example "data" with postfix
	/// "_p" gives "data_p.assetbundle".
	/// </summary>
	public static string NDTFC(string NDTFullName)
    {
        string PlatformString = TsPlatform.GetPlatformPostfix();
        string FullPath = MelreLix.StringBuilder.StringFormat("{0}{1}{2}", NDTFullName, PlatformString, ".assetbundle");

        return FullPath;
    }

	/////////////////////////////////////////////////////////////////////////////////
	public static bool Helper_GameObjectToGameData(Object _ob, ref NDataReader _ndr)
    {
        TsGameData gameData = null;

	    if (null == _ob)
	    {
		    return false;
	    }//if

        GameObject _gob = _ob as GameObject;

        if (_gob != null)
        {
            TsGameDataAdapter gda = _gob.GetComponent<TsGameDataAdapter>();

            if (gda != null)
            {
                gameData = gda.GameData;
            }
        }

        if (gameData == null)
            return false;

	    _ndr.UseFileNameEncryption = true;
	    if (!_ndr.LoadFrom(gameData.serializeGameDatas[0]))
	    {
		    return false;
	    }//if

	    return true;
    }

	public static string GetStrToTxt(string strRootPath, string filepath)
    {
        // Only the file part is lower-cased; the root path is used as given.
        filepath = filepath.ToLower();

        NDataReader ndr = new NDataReader();
        ndr.UseFileNameEncryption = true;

        string strData = string.Empty;
        string path = MelreLix.StringBuilder.StringFormat("{0}{1}.ndt", strRootPath, filepath);
        strData = ndr.GetFileString(path);

        return strData;
	}

	/// <summary>
	/// An empty string from GetStrToTxt counts as failure before the reader is touched.
	/// </summary>
	public static bool Helper_TxtToGameData(string rootPath, string filepath, ref NDataReader _ndr)
    {
        bool bResult = false;

	    string strLoadData = GetStrToTxt(rootPath, filepath);
	    if(strLoadData == string.Empty)
	    {
		    return bResult;
	    }

	    _ndr.UseFileNameEncryption = true;

	    if (!_ndr.LoadFrom(strLoadData))
	    {
            return bResult;
	    }//if

        bResult = true;

        return bResult;
	}

	/// <summary>
	/// Same as the file overload, but with the text supplied directly.
	/// </summary>
	public static bool Helper_TxtToGameData(string text, ref NDataReader _ndr)
    {
		bool bResult = false;

		string strLoadData = text;
		if(strLoadData == string.Empty)
		{
			return bResult;
		}

		_ndr.UseFileNameEncryption = true;

		if (!_ndr.LoadFrom(strLoadData))
		{
			return bResult;
		}//if

		bResult = true;

		return bResult;
	}


    /////////////////////////////////////////////////////////////////////////////////



#endregion

    public class CAssetLoader
    {
        public NDataReader dr = null;

        /// <summary>
        /// The reader is created on first use and reused, and the loaded data stays in dr after the
        /// coroutine ends; on a failed conversion the coroutine stops without unloading the bundle.
        /// </summary>
        public IEnumerator LoadAsset(WWW www, bool error)
        {
            if (null == dr)
            {
                dr = new NDataReader();
            }//if

            bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset, ref dr);
            if (_convertResult == false)
            {
                yield break;
            }

            //load 한정보를 unload
            //메모리에 올라가 있는 에셋 번들이 unload되어도 데이터는 살아 있다.
            //하지만 텍스쳐중 메터리얼이 unload된 텍스쳐는 색이 변했다
            www.assetBundle.Unload(false);
            yield return true;
        }
    }

    public class CAssetLoader_String
    {
        public string _strLoadData = string.Empty;

        /// <summary>
        /// On success the first serialized entry is left in _strLoadData; on any failure the field
        /// keeps its earlier value and the bundle is not unloaded.
        /// </summary>
        public IEnumerator LoadAsset(WWW www, bool error)
        {
            object _ob = www.assetBundle.mainAsset;
            TsGameData gameData = null;

            if (_ob == null)
            {
                yield break;
            }

            GameObject _gob = _ob as GameObject;

            if (_gob != null)
            {
                TsGameDataAdapter gda = _gob.GetComponent<TsGameDataAdapter>();

                if (gda != null)
                {
                    gameData = gda.GameData;
                }
            }

            if (gameData == null)            
                yield break;

            _strLoadData = gameData.serializeGameDatas[0];

            www.assetBundle.Unload(false);
        }
    }
}
