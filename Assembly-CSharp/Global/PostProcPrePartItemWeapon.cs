using UnityEngine;

/// <summary>Called by PartSystem once a weapon model is loaded.</summary>
public delegate void PostProcPrePartItemWeapon(GameObject weapon);
