/*
 * Traces a closed thick chevron pointing right in sixths of f. The outline runs (-w/2,-h/2),
 * (0,-h/2), the tip (w/2,0), (0,h/2), (-w/2,h/2), then the inner corner (0,0), and returns to the
 * start. The last stroke scales by -width, so x falls from 0 toward -w/2 as f approaches 1.
 */
using UnityEngine;

public class GestureShapeThickArrowRight:GestureShape {
	private bool mirrored;
	public float width;
	public float height;

	public GestureShapeThickArrowRight(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		if (f < 0.167f) {
			return center + new Vector3(-width * 0.5f + f * 3 * width, -height * 0.5f, 0);
		} else if (f < 0.334f){
			return center + new Vector3(-width * 0.5f + f * 3 * width, -height * 0.5f + (f - 0.167f) * 3 * height, 0);
		} else if (f < 0.501f){
			return center + new Vector3(width * 0.5f - (f - 0.334f) * 3 * width, -height * 0.5f + (f - 0.167f) * 3 * height, 0);
		} else if (f < 0.668f){
			return center + new Vector3(width * 0.5f - (f - 0.334f) * 3 * width, height * 0.5f, 0);
		} else if (f < 0.835f){
			return center + new Vector3(-width * 0.5f + (f - 0.668f) * 3 * width, height * 0.5f - (f - 0.668f) * 3 * height, 0);
		} 
		return center + new Vector3((f - 0.835f) * 3 * -width, height * 0.5f - (f - 0.668f) * 3 * height, 0);
	}
}
