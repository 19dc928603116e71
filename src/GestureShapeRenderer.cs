/*
 * Turns a shape's point list into a flat ribbon mesh on this object's MeshFilter, with two
 * vertices per point and a quad between neighbouring points. Closed shapes get one extra quad
 * joining the last point back to the first. Clear empties whatever mesh is currently assigned.
 */
using System;
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
[AddComponentMenu("CYVATRA/Gesture/GestureShapeRenderer")]
public class GestureShapeRenderer:MonoBehaviour {
	public float LineWidth = 6f;
	public Color LineColor = new Color(1,1,1,0.5f);

	public void CreateGesture(GestureShape shape) {
		int vcount = shape.numPoints * 2;
		Vector3[] vertices = new Vector3[vcount];
		Vector2[] uv = new Vector2[vcount];
		Color[] colors = new Color[vcount];

		for (int i = 0; i < shape.numPoints; i ++) {
			Vector3 last = shape.points[i != 0?i - 1: (!shape.closedShape? i: shape.numPoints - 1)];
			Vector3 point = shape.points[i];
			Vector3 next = shape.points[i != (shape.numPoints - 1)?i + 1: (!shape.closedShape? i: 0)];

			// The side direction is perpendicular to the line from the next point to the previous
			// one. Open ends use themselves as the missing neighbour. For example, neighbours
			// (0,0) and (10,0) give a side direction of (0,-1), so LineWidth 6 yields a ribbon 12
			// units wide.
			Vector3 dir = last - next;
			dir = new Vector3(-dir.y, dir.x, 0);
			dir.Normalize();
			Vector3 anchor = point;
			vertices[i * 2] = anchor + dir * LineWidth;
			vertices[i * 2 + 1] = anchor - dir * LineWidth;
			// UVs repeat the vertices' x and y in world units rather than a 0 to 1 range.
			uv[i * 2] = anchor + dir * LineWidth;
			uv[i * 2 + 1] = anchor - dir * LineWidth;
			colors[i * 2] = LineColor;
			colors[i * 2 + 1] = LineColor;
		}
		// Each quad needs 6 indices, so an open shape of n points uses 6(n-1) and a closed one
		// uses 6n.
		int[] t = new int[shape.closedShape? shape.numPoints * 6: (shape.numPoints - 1) * 6];
		for (int i = 0; i < shape.numPoints - 1; i ++) {
			t[i * 6] = i * 2;
			t[i * 6 + 1] = i * 2 + 1;
			t[i * 6 + 2] = i * 2 + 2;
			t[i * 6 + 3] = i * 2 + 1;
			t[i * 6 + 4] = i * 2 + 3;
			t[i * 6 + 5] = i * 2 + 2;
		}
		if (shape.closedShape) {
			t[(shape.numPoints - 1) * 6] = (shape.numPoints - 1) * 2;
			t[(shape.numPoints - 1) * 6 + 1] = (shape.numPoints - 1) * 2 + 1;
			t[(shape.numPoints - 1) * 6 + 2] = 0;
			t[(shape.numPoints - 1) * 6 + 3] = (shape.numPoints - 1) * 2 + 1;
			t[(shape.numPoints - 1) * 6 + 4] = 1;
			t[(shape.numPoints - 1) * 6 + 5] = 0;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = t;
		mesh.uv = uv;
		mesh.colors = colors;
		mesh.RecalculateNormals();
		// A new Mesh is built on every call and assigned as the shared mesh.
		GetComponent<MeshFilter>().sharedMesh = mesh;
	}

	public void Clear(){
		GetComponent<MeshFilter>().sharedMesh.Clear();
	}
}
