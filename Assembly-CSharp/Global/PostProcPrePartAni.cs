using UnityEngine;

/// <summary>Called by PartSystem once a character's animation controller is loaded.</summary>
public delegate void PostProcPrePartAni(RuntimeAnimatorController aniController);
