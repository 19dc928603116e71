/*
 * Traces a closed thick chevron pointing left in sixths of f. The outline runs (0,-h/2),
 * (w/2,-h/2), (0,0), (w/2,h/2), (0,h/2), then the tip (-w/2,0), and returns to the start. The
 * later strokes reuse earlier offsets, e.g. (f - 0.167) in the third stroke, which keeps the
 * corners continuous.
 */
using UnityEngine;

public class GestureShapeThickArrowLeft:GestureShape {
	private bool mirrored;
	public float width;
	public float height;

	public GestureShapeThickArrowLeft(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		if (f < 0.167f) {
			return center + new Vector3(f * 3 * width, -height * 0.5f, 0);
		} else if (f < 0.334f){
			return center + new Vector3(width * 0.5f - (f - 0.167f) * 3 * width, -height * 0.5f + (f - 0.167f) * 3 * height, 0);
		} else if (f < 0.501f){
			return center + new Vector3((f - 0.334f) * 3 * width, -height * 0.5f + (f - 0.167f) * 3 * height, 0);
		} else if (f < 0.668f){
			return center + new Vector3(width * 0.5f - (f - 0.501f) * 3 * width, height * 0.5f, 0);
		} else if (f < 0.835f){
			return center + new Vector3(width * 0.5f - (f - 0.501f) * 3 * width, height * 0.5f - (f - 0.668f) * 3 * height, 0);
		} 
		return center + new Vector3(-width * 0.5f + (f - 0.835f) * 3 * width, height * 0.5f - (f - 0.668f) * 3 * height, 0);
	}
}
