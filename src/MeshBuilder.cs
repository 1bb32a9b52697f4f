using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects vertices, normals, UVs and triangles, then writes them into a mesh.
/// </summary>
public class MeshBuilder
{
    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector3> normals = new List<Vector3>();
    private List<Vector2> uvs = new List<Vector2>();
    private List<int> indices = new List<int>();

    public List<Vector3> Vertices { get { return vertices; } }
    public List<Vector3> Normals { get { return normals; } }
    public List<Vector2> UVs { get { return uvs; } }

    public void AddTriangle(int index0, int index1, int index2)
    {
        indices.Add(index0);
        indices.Add(index1);
        indices.Add(index2);
    }

    /// <summary>
    /// Replaces the mesh's data. Normals and UVs are written only when there is one per vertex, as
    /// Unity requires.
    /// </summary>
    public void CreateMesh(Mesh mesh)
    {
        mesh.Clear();
        mesh.vertices = vertices.ToArray();
        if (normals.Count == vertices.Count)
        {
            mesh.normals = normals.ToArray();
        }
        if (uvs.Count == vertices.Count)
        {
            mesh.uv = uvs.ToArray();
        }
        mesh.triangles = indices.ToArray();
        mesh.RecalculateBounds();
    }
}
