/*
 * Traces a closed six-sided outline in steps of about 0.167 of f. It starts at the left vertex
 * (-w/2, 0), runs along a bottom edge at -h/2 from about -w/6 to w/6, up to the right vertex (w/2,
 * 0), back along a top edge at h/2, and down to the left vertex.
 */
using UnityEngine;

public class GestureShapeHexagon:GestureShape {
	private bool mirrored;
	public float width;
	public float height;

	public GestureShapeHexagon(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		if (f < 0.167f) {
			return center + new Vector3(width * -0.5f +  f * 2 * width, -f * 3 * height, 0);
		} else if (f < 0.334f){
			return center + new Vector3(width * -0.5f + f * 2 * width, height * -0.5f, 0);
		} else if (f < 0.501f){
			return center + new Vector3(width * -0.5f + f * 2 * width, height * -0.5f + (f - 0.334f) * 3 * height, 0);
		} else if (f < 0.668f){
			return center + new Vector3(width * 0.5f - (f - 0.501f) * 2 * width, height * -0.5f + (f - 0.334f) * 3 * height, 0);
		} else if (f < 0.835f){
			return center + new Vector3(width * 0.5f - (f - 0.501f) * 2 * width, height * 0.5f, 0);
		} 
		return center + new Vector3(width * 0.5f - (f - 0.501f) * 2 * width, height * 0.5f - (f - 0.835f) * 3 * height, 0);
	}
}
