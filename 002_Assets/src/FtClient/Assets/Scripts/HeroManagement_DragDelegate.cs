/*
 * Relays each OnDrag message this component receives, with its delta, to the assigned OnTouchDrag
 * handler; with no handler assigned, drags are ignored.
 */
using UnityEngine;
using Teldetec.Framework.Stage;

public class UIHeroManagement_DragDelegate : MonoBehaviour
{
    public delegate void DelegateTouchDrag(Vector2 delta);
    public DelegateTouchDrag OnTouchDrag;

	void Start()
	{
			
	}
	
	void Update()
	{
		
	}

	void OnDrag(Vector2 delta)
	{
        if (OnTouchDrag != null)
        {
            OnTouchDrag(delta);
        }
	}
}
