/*
 * Makes its GameObject a trigger drop zone for dragged item controls. InitDropZone adds a trigger
 * BoxCollider sized to the sibling UISprite and stores two background sprite names. When a
 * collider with UISmithy_ItemSlot or UIInventory_Item enters, IsTriggerState becomes true and the
 * highlight sprite is shown. Any exit clears the flag and restores the empty sprite. InitDropZone
 * must run before triggers fire or ResetSpriteBG is called, because they use the sprite it finds.
 */
using UnityEngine;
using Teldetec.Framework.Stage;

/// <summary>
/// 아이템 강화 UI의 드롭존
/// </summary>
public class UISmithy_ItemDropZoneForStrength : MonoBehaviour
{
    #region Private 변수

    private BoxCollider _boxCollider;
    private bool _bIsTrigger;
    private UISprite _spriteBG;
    private string _strSpriteNameForTriggerEnter;
    private string _strSpriteNameForTriggerExit;
    #endregion

    public bool IsTriggerState
    { get { return _bIsTrigger; } set { _bIsTrigger = value; } }

    public void InitDropZone()
    {
        _boxCollider = gameObject.AddComponent<BoxCollider>();
        _boxCollider.transform.parent = transform;

        _spriteBG = gameObject.GetComponent<UISprite>();

        if( _spriteBG != null)
        {
            // The collider takes the sprite's width and height with a depth of 1, so drops
            // register over the visible area.
            _boxCollider.size = new Vector3(_spriteBG.localSize.x, _spriteBG.localSize.y, 1.0f);
            _boxCollider.isTrigger = true;
        }
        else
        {
            Debug.LogError("InitDropZone Failed");
        }

        _strSpriteNameForTriggerEnter = "Win_T_ItemSelected";
        _strSpriteNameForTriggerExit = "Win_T_Empty";
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<UISmithy_ItemSlot>() != null || collider.GetComponent<UIInventory_Item>() != null)
        {
            _bIsTrigger = true;
            _spriteBG.spriteName = _strSpriteNameForTriggerEnter;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Exit does not check what left, so any collider leaving resets the zone.
        _bIsTrigger = false;
        _spriteBG.spriteName = _strSpriteNameForTriggerExit;
    }

    public void ResetSpriteBG()
    {
        _spriteBG.spriteName = _strSpriteNameForTriggerExit;
    }
}
