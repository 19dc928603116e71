/*
 * Traces a closed hourglass in quarters of f: top edge from (-w/2, h/2) to (w/2, h/2), diagonal to
 * (-w/2, -h/2), bottom edge to (w/2, -h/2), and diagonal back to the start.
 */
using UnityEngine;

public class GestureShapeHourglass:GestureShape {
	private bool mirrored;
	public float width;
	public float height;

	public GestureShapeHourglass(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		if (f < 0.25f) {
			return center + new Vector3(-width * 0.5f + f * 4 * width, height * 0.5f, 0);
		} else if (f < 0.5f){
			return center + new Vector3(width * 0.5f - (f - 0.25f) * 4 * width, height * 0.5f - (f - 0.25f) * 4 * height, 0);
		} else if (f < 0.75f){
			return center + new Vector3(-width * 0.5f + (f - 0.5f) * 4 * width, -height * 0.5f, 0);
		} 
		return center + new Vector3(width * 0.5f - (f - 0.75f) * 4 * width, -height * 0.5f + (f - 0.75f) * 4 * height, 0);
	}
}
