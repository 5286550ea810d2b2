using UnityEngine;

/// <summary>
/// Draws the guide lines of an actor on the ground: the line to the point it is ordered to move to
/// (LineTo / LineHide) and the direction towards a target (DrawDirectionGrid).
/// </summary>
public class Actor_Controller : MonoBehaviour
{
	private LineRenderer _line = null;

	private LineRenderer Line
	{
		get
		{
			if (_line == null)
			{
				GameObject go = new GameObject("ActorLine");
				go.transform.parent = transform;
				_line = go.AddComponent<LineRenderer>();
			}
			return _line;
		}
	}

	public void LineTo(Vector3 target, float height)
	{
		Vector3 from = transform.position;
		from.y += height;
		Vector3 to = target;
		to.y += height;

		Line.positionCount = 2;
		Line.SetPosition(0, from);
		Line.SetPosition(1, to);
		Line.enabled = true;
	}

	public void LineHide()
	{
		if (_line != null)
			_line.enabled = false;
	}

	public void DrawDirectionGrid(Vector3 target)
	{
		Vector3 dir = target - transform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude < 0.0001f)
		{
			LineHide();
			return;
		}
		LineTo(transform.position + dir.normalized * 2f, 0.1f);
	}
}
