/*
 * Traces a closed diamond in quarters of f, starting at the left vertex (-w/2, 0), then up to (0,
 * h/2), across to (w/2, 0), down to (0, -h/2) and back to the left.
 */
using UnityEngine;

public class GestureShapeRhombus:GestureShape {
	private bool mirrored;
	public float width;
	public float height;

	public GestureShapeRhombus(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		if (f < 0.25f) {
			return center + new Vector3(-width * 0.5f + f * 2 * width, f * 2 * height, 0);
		} else if (f < 0.5f){
			return center + new Vector3(-width * 0.5f + f * 2 * width, height * 0.5f - (f - 0.25f) * 2 * height, 0);
		} else if (f < 0.75f){
			return center + new Vector3(width * 0.5f - (f - 0.5f) * 2 * width, height * 0.5f - (f - 0.25f) * 2 * height, 0);
		} 
		return center + new Vector3(width * 0.5f - (f - 0.5f) * 2 * width, -height * 0.5f + (f - 0.75f) * 2 * height, 0);
	}
}
