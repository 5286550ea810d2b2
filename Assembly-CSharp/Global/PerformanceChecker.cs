using UnityEngine;

/// <summary>Measures how a battle runs: the lobby creates the checker once (PerformanceCheck), each battle stage
/// starts a measure for its kind of content and ends it when the battle is over; the path finder counts its A*
/// searches meanwhile. The end of a measure writes frames, seconds, frames a second and A* searches to the log.</summary>
public class PerformanceChecker : MonoBehaviour
{
    public enum eContentType
    {
        NONE = 0,
        SCENARIO,
        Maze,
        HeroBattle,
        WeekRaid,
        WorldRaid,
    }

    public static PerformanceChecker _check = null;

    private eContentType m_eContentType = eContentType.NONE;
    private bool m_bChecking = false;
    private float m_fStartTime = 0f;
    private int m_i32StartFrame = 0;
    private int m_i32AStarCount = 0;

    public eContentType ContentType { get { return m_eContentType; } }
    public bool IsChecking { get { return m_bChecking; } }
    public int AStarCount { get { return m_i32AStarCount; } }

    public static void PerformanceCheck()
    {
        if (_check != null)
            return;
        GameObject go = new GameObject("PerformanceChecker");
        DontDestroyOnLoad(go);
        _check = go.AddComponent<PerformanceChecker>();
    }

    public void PerformanceCheckStart(eContentType eType)
    {
        m_eContentType = eType;
        m_bChecking = true;
        m_fStartTime = Time.realtimeSinceStartup;
        m_i32StartFrame = Time.frameCount;
        m_i32AStarCount = 0;
    }

    public void AStarCounting()
    {
        if (m_bChecking)
            ++m_i32AStarCount;
    }

    public void PerformanceCheckEnd()
    {
        if (!m_bChecking)
            return;
        m_bChecking = false;
        float fSeconds = Time.realtimeSinceStartup - m_fStartTime;
        int i32Frames = Time.frameCount - m_i32StartFrame;
        float fFps = fSeconds > 0f ? i32Frames / fSeconds : 0f;
        Debug.Log(string.Format("PerformanceCheck {0}: {1} frames in {2:0.00}s ({3:0.0} fps), A* {4}", m_eContentType, i32Frames, fSeconds, fFps, m_i32AStarCount));
    }

    private void OnDestroy()
    {
        if (_check == this)
            _check = null;
    }
}
