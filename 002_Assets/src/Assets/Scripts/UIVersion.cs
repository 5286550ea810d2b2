/*
 * Finds or creates the scene object named "@UIVersion" that holds the version strings, an index
 * and a version number.
 */
using UnityEngine;

public class UIVersion : MonoBehaviour {

    public string[] ver_str;
    public int ver_index;
    public float ver_num = 1.0f;

    #region static 으로 따로 필요한 함수들을 넣어준다
    public  static UIVersion Get_UIVersion()
    {
        GameObject mob = GameObject.Find("@UIVersion");
        if (mob == null)
        {
            return null;
        }

        UIVersion mui = mob.GetComponent<UIVersion>();
        if (mui == null)
        {
            Debug.LogWarning(" UIVersion 컴포넌트가 없습니다 ");
            return null;
        }

        return mui;
    }

    public static GameObject Create_UIVersion()
    {
        // Without the prefab, it builds an empty object with a default UIVersion; otherwise it
        // instantiates the prefab.
        if(!Resources.Load("Prefabs/UI/@UIVersion"))
        {
            GameObject obj_ver = new GameObject("@UIVersion");
            obj_ver.AddComponent<UIVersion>();
            return obj_ver;
        }

        GameObject mObj = Instantiate(Resources.Load("Prefabs/UI/@UIVersion")) as GameObject;
        // Instantiate appends "(Clone)", which is seven characters. Cutting them restores
        // "@UIVersion", so Get_UIVersion's name lookup finds the object.
        mObj.name = mObj.name.Substring(0, mObj.name.Length - 7);//마지막에 (Clone)이 붙어있으면 떼어낸다 
        return mObj;
    }
    #endregion

}
