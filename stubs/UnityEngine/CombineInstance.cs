// Stand-in for Unity's CombineInstance and Mesh.CombineMeshes: meshes joined into one, each source mesh (or one of its sub-meshes) appended.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public partial class Mesh
    {
        /// <summary>
        /// The transform matrices are never applied, even with useMatrices true, unlike Unity,
        /// which moves each mesh's vertices by its matrix.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            int parts = 0;
            foreach (CombineInstance c in combine)
            {
                if (c.mesh == null)
                    continue;
                int offset = verts.Count;
                verts.AddRange(c.mesh.vertices);
                if (c.mesh.uv.Length == c.mesh.vertices.Length)
                    uvs.AddRange(c.mesh.uv);
                foreach (int t in c.mesh.GetTriangles(c.subMeshIndex))
                    tris.Add(t + offset);
                parts++;
            }
            vertices = verts.ToArray();
            uv = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
            triangles = tris.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : System.Math.Max(1, parts);
            RecalculateBounds();
        }
    }
}
