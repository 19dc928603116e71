/*
 * Traces a heart as six strokes, one sixth of f each. Every stroke continues from the last value
 * stored for the previous stroke, so points must be requested in increasing f. It runs roughly
 * from the origin up to (w/3, h/3), then (2w/3, 0), down to the tip (0, -2h/3), up to (-2w/3, 0),
 * then (-w/3, h/3), and back to the origin.
 */
using UnityEngine;

public class GestureShapeHeart:GestureShape {
	static int segments = 6;
	private bool mirrored;
	public float width;
	public float height;
	Vector2[] part = new Vector2[segments];

	public GestureShapeHeart(int pointCount, float w, float h) : base(pointCount, true) {
		width = w;
		height = h;
		// Raises the shape 20 units before the points are generated, so every point carries this
		// offset.
		center += new Vector3(0, 20, 0);
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		int p = 0;
		if (f < 1.0f / segments) {
			part[0].x = f * 2 * width;
			part[0].y = f * 2 * height;
			p = 0;
		} else if (f < 2.0f / segments) {
			part[1].x = part[0].x + (f - 1.0f / segments) * 2 * width;
			part[1].y = part[0].y - (f - 1.0f / segments) * 2 * height;
			p = 1;
		} else if (f < 3.0f / segments) {
			part[2].x = part[1].x - (f - 2.0f / segments) * 4 * width;
			part[2].y = part[1].y - (f - 2.0f / segments) * 4 * height;
			p = 2;
		} else if (f < 4.0f / segments) {
			part[3].x = part[2].x - (f - 3.0f / segments) * 4 * width;
			part[3].y = part[2].y + (f - 3.0f / segments) * 4 * height;
			p = 3;
		} else if (f < 5.0f/ segments - 0.001f) {
			part[4].x = part[3].x + (f - 4.0f / segments) * 2 * width;
			part[4].y = part[3].y + (f - 4.0f / segments) * 2 * height;
			p = 4;
		} else {
			part[5].x = part[4].x + (f - 5.0f / segments) * 2 * width;
			part[5].y = part[4].y - (f - 5.0f / segments) * 2 * height;
			p = 5;
		}
		return center + new Vector3(part[p].x, part[p].y, 0);
	}
}
