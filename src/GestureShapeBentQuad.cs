/*
 * Places points around a slanted four-sided loop through (-s,-s), (0,s), (2s,s) and (s,-s), where
 * s is half the length, with center not applied. Within each quarter of f, x snaps to steps of
 * 1/4; for example f = 0.1 gives 1.6, truncated to 1, so x = 0.25.
 */
using UnityEngine;

public class GestureShapeBentQuad:GestureShape {
	public float length;

	public GestureShapeBentQuad(int pointCount, float l) : base(pointCount, true) {
		length = l;
		UpdatePoints();
	}

	protected override Vector3 GetPoint(float f) {
		float s = length * 0.5f;
		if (f < 0.25f) {
			float x = ((int)(f * 4 * 4)) / 4f;
			return new Vector3(-s + x * s, -s + x * length, 0);
		} else if (f < 0.5f) {
			float x = ((int)((f - 0.25f) * 4 * 4)) / 4f;
			return new Vector3(x * length, s, 0);
		} else if (f < 0.75f) {
			float x = ((int)((f - 0.5f) * 4 * 4)) / 4f;
			return new Vector3(length - x * s, s - x * length, 0);
		}	
		float y = ((int)((f - 0.75f) * 4 * 4)) / 4f;
		return new Vector3(s - y * length, -s,0);
	}
}
