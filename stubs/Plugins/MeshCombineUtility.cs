// Working replacement for the mesh-combining helper script the game used and did not ship: one mesh holding every
// instance's vertices moved by its transform, and its triangles re-indexed.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	/// <summary>Triangles are kept as lists whatever generateStrips asks.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			int offset = vertices.Count;
			foreach (Vector3 vertex in combine.mesh.vertices)
			{
				vertices.Add(combine.transform.MultiplyPoint(vertex));
			}
			foreach (int index in combine.mesh.triangles)
			{
				triangles.Add(index + offset);
			}
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
