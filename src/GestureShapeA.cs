/*
 * Traces a closed A-like path around center, one quarter of f per stroke: from the apex (0, h/2)
 * down to (w/2, -h/2), back up to the centre, down to (-w/2, -h/2), then up to the apex again.
 */
using UnityEngine;

public class GestureShapeA:GestureShape {
	private bool mirrored;
	public float width;
	public float height;

	public GestureShapeA(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		Vector3 point =Vector3.zero;
		if (f < 0.25f) {
			point = center + new Vector3(width * 0 + f * 2 * width, height * 0.5f - f * 4 * height, 0);
		} else if (f < 0.5f){
			point = center + new Vector3(width * 0.5f - (f - 0.25f) * 2 * width, height * -0.5f + (f - 0.25f) * 2 * height, 0);
		} else if (f < 0.75f){
			point = center + new Vector3(width * 0 - (f - 0.5f) * 2 * width, height * 0 - (f - 0.5f) * 2 * height, 0);
		} else {
			point = center + new Vector3(width * -0.5f + (f - 0.75f) * 2 * width, height * -0.5f + (f - 0.75f) * 4 * height, 0);
		}	
		return point;
	}
}
