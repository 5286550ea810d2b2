using System.Collections.Generic;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>Abuse found in play (a hero moved, hit or cast farther than the rules allow) is kept until the next
/// search; SearchAbuse, asked before a battle content is entered, hands each kept finding to the abuse log and
/// forgets it. Nothing is searched while the server has closed the abuse check (eCONTENTLIMIT.ABUSE).</summary>
public class AbuseManager : NrTSingleton<AbuseManager>
{
    public class AbuseFinding
    {
        public COMMON_Type.eABUSESEARCHTYPE eType;
        public float fFinalDistance;
        public string strMessage;
    }

    private List<AbuseFinding> m_listFinding = new List<AbuseFinding>();
    private List<AbuseFinding> m_listLogged = new List<AbuseFinding>();

    private AbuseManager()
    {
    }

    public List<AbuseFinding> Logged { get { return m_listLogged; } }

    public void AddFinding(COMMON_Type.eABUSESEARCHTYPE eType, float fFinalDistance, string strMessage)
    {
        AbuseFinding kFinding = new AbuseFinding();
        kFinding.eType = eType;
        kFinding.fFinalDistance = fFinalDistance;
        kFinding.strMessage = strMessage;
        m_listFinding.Add(kFinding);
    }

    public void SearchAbuse()
    {
        if (m_listFinding.Count == 0)
            return;
        if (NrTSingleton<ContentLimit>.Instance.IsAbuseLimit())
            return;
        for (int i = 0; i < m_listFinding.Count; ++i)
        {
            AbuseFinding kFinding = m_listFinding[i];
            Debug.LogWarning(string.Format("Abuse {0}: distance {1} {2}", kFinding.eType, kFinding.fFinalDistance, kFinding.strMessage));
            m_listLogged.Add(kFinding);
        }
        m_listFinding.Clear();
    }
}
