using UnityEngine;

/// <summary>Called by PartSystem once a character's skeleton bundle is loaded.</summary>
public delegate void PostProcPrePartSkeleton(GameObject skeleton);
