using UnityEngine;
using Core.NavMeshPlus;

/// <summary>
/// Makes the grid cell under a standing actor an obstacle for the path search of the others
/// (EnableObstacle(true) when it stops, false when it moves on), and tells whether a place is free.
/// </summary>
public class NavGridWideObstacle : MonoBehaviour
{
    public string contextName;

    private bool _enable = false;
    private Vector3 _obstaclePos;

    public void EnableObstacle(bool onOff)
    {
        if (onOff == _enable)
            return;

        if (onOff)
        {
            _obstaclePos = transform.position;
            NavGridMain.SetMovigObstacleGridNavigable(_obstaclePos, contextName, false);
        }
        else
        {
            NavGridMain.SetMovigObstacleGridNavigable(_obstaclePos, contextName, true);
        }
        _enable = onOff;
    }

    /// <summary>Moves the obstacle to where its object stands now (a character that was put elsewhere).</summary>
    public void RenewObstacle()
    {
        if (!_enable)
            return;
        NavGridMain.SetMovigObstacleGridNavigable(_obstaclePos, contextName, true);
        _obstaclePos = transform.position;
        NavGridMain.SetMovigObstacleGridNavigable(_obstaclePos, contextName, false);
    }

    /// <summary>True when the cell at pos can be walked on (no wall and no standing actor).</summary>
    public bool GetEnableObstacle(Vector3 pos)
    {
        Point pnt;
        if (!NavGridMain.GetCridCoord(pos, out pnt))
            return false;

        return NavGridMain.GetNavigable(pnt, contextName);
    }
}
