using UnityEngine;

/// <summary>Called by PartSystem once a body part's mesh is loaded: the mesh object, its bone names and the part type.</summary>
public delegate void PostProcPrePartMesh(GameObject meshObj, NrHolderStrings boneNames, int type);
