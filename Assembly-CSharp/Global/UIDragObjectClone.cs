using UnityEngine;

/// <summary>Put on an item slot that the user may drag: while dragged, the target (the slot itself) follows
/// the finger; the forms turn it off where the slot must stay in place.</summary>
public class UIDragObjectClone : MonoBehaviour
{
    public Transform target;

    void OnDrag(Vector2 delta)
    {
        if (!enabled || target == null)
            return;
        target.localPosition = target.localPosition + new Vector3(delta.x, delta.y, 0f);
    }
}
