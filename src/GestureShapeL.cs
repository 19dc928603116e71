/*
 * Traces an open L: first half of f goes down the left side from (-w/2, h/2) to (-w/2, -h/2),
 * second half runs right to (w/2, -h/2).
 */
using UnityEngine;

public class GestureShapeL:GestureShape {
	static int segments = 2;
	private bool mirrored;
	public float width;
	public float height;
	Vector2[] part = new Vector2[segments];

	public GestureShapeL(int pointCount, float w, float h) : base(pointCount, false) {
		width = w;
		height = h;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		int p = 0;
		if (f < 1.0f / segments) {
			part[0].x = width * -0.5f;
			part[0].y = height * 0.5f - f * 2 * height;
			p = 0;
		} else {
			// Continues from the last stored first-stroke point, so earlier f values must have
			// been requested first.
			part[1].x = part[0].x + (f - 1.0f / segments) * 2 * width;
			part[1].y = part[0].y;
			p = 1;
		}
		return center + new Vector3(part[p].x, part[p].y, 0);
	}
}
