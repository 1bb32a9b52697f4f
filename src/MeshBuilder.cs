using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects vertices, normals, UVs and triangles, then writes them into a mesh.
/// </summary>
public class MeshBuilder
{
    private List<int> indices = new List<int>();

    public List<Vector3> Vertices { get; } = new List<Vector3>();
    public List<Vector3> Normals { get; } = new List<Vector3>();
    public List<Vector2> UVs { get; } = new List<Vector2>();

    public void AddTriangle(int index0, int index1, int index2)
    {
        indices.Add(index0);
        indices.Add(index1);
        indices.Add(index2);
    }

    /// <summary>
    /// Replaces the mesh's data; there is one normal and one UV per vertex.
    /// </summary>
    public void CreateMesh(Mesh mesh)
    {
        mesh.Clear();
        mesh.vertices = Vertices.ToArray();
        mesh.normals = Normals.ToArray();
        mesh.uv = UVs.ToArray();
        mesh.triangles = indices.ToArray();
    }
}
