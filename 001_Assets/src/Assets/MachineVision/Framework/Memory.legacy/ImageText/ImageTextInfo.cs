/*
 * Pooled record for one image placed inside text: it holds an atlas name, an image name, a 2D
 * position, a line index and an active flag. The pool attribute registers the type with its sizing
 * numbers. Each acquire from the pool calls Initialize, so a reused instance starts inactive with
 * empty names and a zero position until SetInfo and one of the SetPosition overloads fill it
 * again.
 */
using Teldetec.Memory;
using UnityEngine;

/// <summary>
/// 정보
/// </summary>
[ObjectPool(typeof(ImageTextInfo), 8, 8, 64)]
public class ImageTextInfo : IPoolObject
{
    /// <summary>
    /// Becomes true only through a SetPosition overload; Initialize clears it.
    /// </summary>
    public bool _Active;
    string _AtlasName;
    string _ImgName;
    Vector2 _vec2Pos = Vector2.zero;
    int _lineNumber;
    //생성자
    public ImageTextInfo()
    {
        Initialize();
    }

    /// 프로퍼티(Property)------------------------------------------------------
    public bool Active { get { return _Active; } }
    public string AtlasName { get { return _AtlasName; } }
    public string ImgName { get { return _ImgName; } }
    public float PosX { get { return _vec2Pos.x; } }
    public float PosY { get { return _vec2Pos.y; } }
    public int LineNumber { get { return _lineNumber; } }
    //생성-------------------------------------      
    private static object CreateInstanceStaicPrivate()
    {
        return new ImageTextInfo();
    }
    //해제-------------------------------------
    public void OnCreate(object param)
    {

    }

    public void OnDelete()
    {

    }

    public void Initialize()
    {
        _Active = false;

        _AtlasName = string.Empty;
        _ImgName = string.Empty;
        _vec2Pos.x = 0;
        _vec2Pos.y = 0;
    }

    public void SetInfo(string atlas, string img)
    {
        _AtlasName = atlas;
        _ImgName = img;
    }

    /// <summary>
    /// Only this overload stores the line index; the two-argument overload keeps the line value
    /// already held.
    /// </summary>
    public void SetPosition(float posx, float posy, int line)
    {
        _vec2Pos.x = posx;
        _vec2Pos.y = posy;
        _lineNumber = line;
        _Active = true;
    }

    public void SetPosition(float posx, float posy)
    {
        _vec2Pos.x = posx;
        _vec2Pos.y = posy;
        _Active = true;
    }

    /// 풀링.
    public void OnAcquire()
    {
        Initialize();
    }

    /// 풀링이 해제될때 호출.
    public void OnRelease()
    {

    }
}
