using System.Collections.Generic;
using UnityEngine;

// The lobby character's part meshes, once all loaded and put under the skeleton, get the skeleton's bones.
public partial class ActorPartLoad
{
	private void _LinkMeshs()
	{
		for (int i = 0; i < (int)PartSystem.ePartType.total; i++)
		{
			if (_modelMesh[i] != null && _boneName[i] != null)
				_LinkBones(i);
		}
		_loadProcessStep = eProcessStep.ITEMWEAPON;
	}

	// Each skinned mesh of the part gets the skeleton bones that its bone names name (its fake shadow the shadow bones) and the root bone.
	private void _LinkBones(int partIndex)
	{
		List<Transform> boneTransListFake = new List<Transform>();
		List<Transform> boneTransListShadow = new List<Transform>();
		Transform[] boneTransform = _skeletonModel.transform.GetComponentsInChildren<Transform>();
		Transform rootBone = null;
		NrHolderStrings boneNames = _boneName[partIndex];

		foreach (string nameBone in boneNames.GetContent())
		{
			foreach (Transform trans in boneTransform)
			{
				if (trans.name.Equals(nameBone))
					boneTransListFake.Add(trans);
				if (rootBone == null && trans.name.Equals(boneNames.m_kRootBoneName))
					rootBone = trans;
			}
		}
		foreach (string nameBone in boneNames.GetShadowContent())
		{
			foreach (Transform trans in boneTransform)
			{
				if (trans.name.Equals(nameBone))
					boneTransListShadow.Add(trans);
			}
		}

		foreach (SkinnedMeshRenderer skinnedMeshRenderer in _modelMesh[partIndex].GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			skinnedMeshRenderer.rootBone = rootBone;
			FakeShadowMesh shadowMesh = skinnedMeshRenderer.gameObject.GetComponent<FakeShadowMesh>();
			if (shadowMesh != null)
			{
				skinnedMeshRenderer.bones = boneTransListShadow.ToArray();
				shadowMesh.pivotObject = this.transform;
			}
			else
			{
				skinnedMeshRenderer.bones = boneTransListFake.ToArray();
			}
		}
	}
}
