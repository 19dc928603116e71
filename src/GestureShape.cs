/*
 * Computes the points a gesture is traced through. The base constructor allocates the array and
 * fills it by sampling the virtual GetPoint at evenly spaced parameters from 0 to 1, and each
 * subclass maps that parameter to a position around center. Subclass constructors set their own
 * size fields only after the base constructor has run, so each one calls UpdatePoints a second
 * time to replace points computed with those fields still at their defaults.
 */
using UnityEngine;

public class GestureShape
{
	public Vector3 center = Vector3.zero;
	
	protected GestureShape(int pointCount, bool closed)
	{
		numPoints = pointCount;
		lastTimePlayed = float.MinValue;

		closedShape = closed;
		points = new Vector3[numPoints];

		// Runs before any subclass constructor body, so subclass fields such as radius are still
		// zero on this pass.
		UpdatePoints();
	}
	
	protected virtual void UpdatePoints()
	{
		for (int i = 0; i < numPoints; i ++)
		{
			// Open shapes divide by n - 1 so the last point lands on f = 1. Closed shapes divide
			// by n so the last point stops short of f = 1 and does not repeat the first: a
			// 16-point circle steps 1/16 of a turn, while a 10-point line steps 1/9 of its length.
			points[i] = GetPoint((float) i / (numPoints - (closedShape ? 0 : 1)));
		}
	}
	
	public int numPoints { get; private set; }
	public bool closedShape { get; private set; }

	/// <summary>
	/// Starts at float.MinValue and is not read or written anywhere else in this class.
	/// </summary>
	public float lastTimePlayed { get; set; }

	public Vector3[] points { get; private set; }

	protected virtual Vector3 GetPoint(float f) { return center; }
}

// Shapes
// Vertical Wave
public class GestureShapeVerticalWave : GestureShape
{
	public float waveLenght;
	public float waveHeight;

	public GestureShapeVerticalWave(int pointCount, float length, float height) : base(pointCount, false)
	{
		waveLenght = length;
		waveHeight = height;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// x makes one cosine cycle of amplitude waveLenght while y climbs evenly from
		// -waveHeight/2 to +waveHeight/2.
		return center + new Vector3(Mathf.Cos(f * 2.0f * Mathf.PI) * waveLenght, f * waveHeight - waveHeight * 0.5f, 0.0f);
	}
}
// Infinity
public class GestureShapeInfinity : GestureShape
{
	public float radius { get; private set; }

	public GestureShapeInfinity(int pointCount, float r) : base(pointCount, true)
	{
		radius = r;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// Both halves pass through the origin. The first half traces a full circle centered at
		// (-radius, 0) starting at (0, 0). At f = 0.5 the second branch gives t = 0.5, cos(pi) =
		// -1, x = -radius + radius = 0, so it starts at the origin on a circle centered at
		// (+radius, 0).
		if (f < 0.5f)
		{
			float t = f * 2.0f;
		
			return center + new Vector3(Mathf.Cos(t * 2.0f * Mathf.PI) * radius - radius, Mathf.Sin(t * 2.0f * Mathf.PI) * radius, 0.0f);
		}
		else
		{
			float t = (f - 0.25f) * 2.0f;
			
			return center + new Vector3(Mathf.Cos(t * 2.0f * Mathf.PI) * radius + radius, Mathf.Sin(t * 2.0f * Mathf.PI) * radius, 0.0f);
		}
	}
}

// Double half circle
public class GestureShapeDoubleHalfCircle : GestureShape
{
	public float radius { get; private set; }
	public bool mirrored { get; private set; }
	
	public GestureShapeDoubleHalfCircle(int pointCount, float r, bool mirror) : base(pointCount, false)
	{
		radius = r;
		mirrored = mirror;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// Two half-circle arcs centered at (-radius, -radius/2) and (+radius, -radius/2). The left
		// arc runs from x = -2 * radius to x = 0 and the right arc from x = 0 to x = 2 * radius.
		// Mirroring flips y about zero.
		if (!mirrored)
		{
			if (f < 0.5f)
			{
				float t = f * 2.0f;
				return center + new Vector3(-Mathf.Cos(t * 2.0f * Mathf.PI * 0.5f) * radius - radius, Mathf.Sin(t * 2.0f * Mathf.PI * 0.5f) * radius - radius * 0.5f, 0.0f);
			}
			else
			{
				float t = (f - 0.5f) * 2.0f;
				return center + new Vector3(-Mathf.Cos(t * 2.0f * Mathf.PI * 0.5f) * radius + radius, Mathf.Sin(t * 2.0f * Mathf.PI * 0.5f) * radius - radius * 0.5f, 0.0f);
			}
		}
		else
		{
			if (f < 0.5f)
			{
				float t = f * 2.0f;
				return center + new Vector3(-Mathf.Cos(t * 2.0f * Mathf.PI * 0.5f) * radius - radius, radius * 0.5f - Mathf.Sin(t * 2.0f * Mathf.PI * 0.5f) * radius, 0.0f);
			}
			else
			{
				float t = (f - 0.5f) * 2.0f;
				return center + new Vector3(-Mathf.Cos(t * 2.0f * Mathf.PI * 0.5f) * radius + radius, radius * 0.5f - Mathf.Sin(t * 2.0f * Mathf.PI * 0.5f) * radius, 0.0f);
			}
		}
	}
}
// Diagonal and half circle

public class GestureShapeDiagonalAndHalfCircle : GestureShape
{
	public float radius { get; private set; }
	public float width;
	public float height;

	public GestureShapeDiagonalAndHalfCircle(int pointCount, float r, float w, float h) : base(pointCount, false)
	{
		radius = r;
		width = w;
		height = h;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// The first half follows the falling diagonal from (-width/2, height/2) toward (0, 0). The
		// second half is an arc that starts at (0, -radius/2), and with radius 50 it ends at (100,
		// -25).
		if (f < 0.5f)
		{
			return center + new Vector3(f * width - width * 0.5f, height * 0.5f - f * height, 0.0f);
		}
		else
		{
			float t = (f - 0.5f) * 2.0f;

			return center + new Vector3(-Mathf.Cos(t * 2.0f * Mathf.PI * 0.5f) * radius + radius, Mathf.Sin(t * 2.0f * Mathf.PI * 0.5f) * radius - radius * 0.5f, 0.0f);
		}
	}
}

// Quarter circle
public class GestureShapeQuarterCircle : GestureShape
{
	public float radius { get; private set; }
	
	public GestureShapeQuarterCircle(int pointCount, float r) : base(pointCount, false)
	{
		radius = r;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// The angle sweeps 0 to 90 degrees: with radius 100 the arc runs from (-50, 50) at f = 0
		// to (50, -50) at f = 1.
		return center + new Vector3(-Mathf.Cos(f * 2.0f * Mathf.PI * 0.25f) * radius + radius / 2.0f, radius * 0.5f - Mathf.Sin(f * 2.0f * Mathf.PI * 0.25f) * radius, 0.0f);
	}
}
// saw
public class GestureShapeSaw : GestureShape
{
	public float length { get; private set; }

	public GestureShapeSaw(int pointCount, float len) : base(pointCount, false)
	{
		length = len;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		float h = length * 0.5f;
		
		// Each quarter rescales f to 0..1 and snaps it down to steps of 0.2 (0.25 in the last two
		// quarters). With length 100 and f = 0.1, t = 0.4 gives (-80, -10).
		if (f < 0.25f) // top left diagonal full left, mid height
		{
			float t = (int)(f * 4.0f * 5.0f) / 5.0f;
			
			return center + new Vector3(-length + t * h, -h + t * length, 0.0f);
		}
		else if (f < 0.5f) // bottom left diagonal half left, full height
		{
			float t = (int)((f - 0.25f) * 4.0f * 5.0f) / 5.0f;

			return center + new Vector3(-h + t * h, h - t * length, 0.0f);
		}
		else if (f < 0.75f) // top right diagonal half right, full height
		{
			float t = (int)((f - 0.5f) * 4.0f * 4.0f) / 4.0f;

			return center + new Vector3(t * h, -h + t * length, 0.0f);
		}
		else
		{
			float t = (int)((f - 0.75f) * 4.0f * 4.0f) / 4.0f;

			return center + new Vector3(h + t * h, h - t * length, 0.0f);
		}
	}
}
// Spiral
public class GestureShapeSpiral : GestureShape
{
	public float minradius { get; private set; }
	public float circles { get; private set; }

	private const float RADIUSMULTIPLIER = 10.0f;
	private float radiusSteps;

	public GestureShapeSpiral(int pointCount, float minr, float maxr, float c) : base(pointCount, false)
	{
		minradius = minr;
		circles = c;
		// With (16, 30, 70, 1.5) this is 70 / 16 * 10 = 43.75, so the radius grows from 30 to
		// 73.75 over one and a half turns.
		radiusSteps = maxr / (pointCount) * RADIUSMULTIPLIER;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		return center + new Vector3(Mathf.Cos(f * 2.0f * Mathf.PI * circles) * (minradius + radiusSteps * f), Mathf.Sin(f * 2.0f * Mathf.PI * circles) * (minradius + radiusSteps * f), 0.0f);
	}
}
// Circle
public class GestureShapeCircle : GestureShape
{
	public float radius { get; private set; }

	public GestureShapeCircle(int pointCount, float r) : base(pointCount, true)
	{
		radius = r;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// One full turn; the closed spacing puts 16 points 22.5 degrees apart.
		return center + new Vector3(Mathf.Cos(f * 2.0f * Mathf.PI) * radius, Mathf.Sin(f * 2.0f * Mathf.PI) * radius, 0.0f);
	}
}
// Wave
public class GestureShapeWave : GestureShape
{
	public float waveLenght;
	public float waveHeight;
	
	public GestureShapeWave(int pointCount, float length, float height) : base(pointCount, false)
	{
		waveLenght = length;
		waveHeight = height;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// One sine period across the length: with (200, 40) x runs from -100 to 100 and y swings
		// between -40 and 40.
		return center + new Vector3(f * waveLenght - waveLenght * 0.5f, Mathf.Sin(f * 2.0f * Mathf.PI) * waveHeight, 0.0f);
	}
}
// Horizontal Line
public class GestureShapeHorizontalLine : GestureShape
{
	public float length;

	public GestureShapeHorizontalLine(int pointCount, float l) : base(pointCount, false)
	{
		length = l;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// With length 200, x runs from -100 at f = 0 to 100 at f = 1.
		return center + new Vector3(f * length - length * 0.5f, 0.0f, 0.0f);
	}
}
// Diagonal Line
public class GestureShapeDiagonalLine : GestureShape
{
	bool mirrored;
	public float width;
	public float height;

	public GestureShapeDiagonalLine(int pointCount, float w, float h, bool mirror) : base(pointCount, false)
	{
		mirrored = mirror;
		width = w;
		height = h;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// The unmirrored line falls from top-left (-width/2, height/2) to bottom-right; the
		// mirrored one rises from bottom-left to top-right.
		if (!mirrored)
		{
			return center + new Vector3(f * width - width * 0.5f, height * 0.5f - f * height, 0.0f);
		}
		else
		{
			return center + new Vector3(f * width - width * 0.5f, f * height - height * 0.5f, 0.0f);
		}
	}
}
// Arrow down
public class GestureShapeArrowDown : GestureShape
{
	public float width;
	public float height;

	public GestureShapeArrowDown(int pointCount, float w, float h) : base(pointCount, false)
	{
		width = w;
		height = h;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		// Follows the falling diagonal up to f = 0.5, reaching (0, 0), then the rising one, making
		// a V whose arms end at y = height/2.
		if (f < 0.5f)
		{
			return center + new Vector3(f * width - width * 0.5f, height * 0.5f - f * height, 0.0f);
		}
		else
		{
			return center + new Vector3(f * width - width * 0.5f, f * height - height * 0.5f, 0.0f);
		}
	}
}
// Half circle
public class GestureShapeHalfCircle : GestureShape
{
	public float radius;
	bool mirrored;

	public GestureShapeHalfCircle(int pointCount, float r, bool mirror) : base(pointCount, false)
	{
		mirrored = mirror;
		radius = r;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		if (!mirrored)
		{
			// The angle sweeps 0 to 180 degrees, so x runs from -radius to radius. Unmirrored, y
			// goes from -radius/2 up to radius/2 at the middle and back; mirrored, it dips from
			// radius/2 to -radius/2 instead.
			return center + new Vector3(-Mathf.Cos(f * 2.0f * Mathf.PI * 0.5f) * radius, Mathf.Sin(f * 2.0f * Mathf.PI * 0.5f) * radius - radius * 0.5f, 0.0f);
		}
		else
		{
			return center + new Vector3(-Mathf.Cos(f * 2.0f * Mathf.PI * 0.5f) * radius, radius * 0.5f - Mathf.Sin(f * 2.0f * Mathf.PI * 0.5f) * radius, 0.0f);
		}
	}
}
// Triangle
public class GestureShapeTriangle : GestureShape
{
	public float length;
	
	public GestureShapeTriangle(int pointCount, float l) : base(pointCount, true)
	{
		length = l;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		float h = length * 0.5f;

		// The left side runs from (-h, -h) to (0, h) and the right side from (0, h) to (h, -h),
		// each snapped to fifths. The base runs from (h, -h) back toward (-h, -h), snapped to
		// quarters.
		if (f < 0.33f)
		{
			float t = (int)(f * 3.0f * 5.0f) / 5.0f;
			
			return center + new Vector3(-h + t * h, -h + t * length, 0.0f);
		}
		else if (f < 0.66f)
		{
			float t = (int)((f -  0.33f) * 3.0f * 5.0f) / 5.0f;

			return center + new Vector3(t * h, h - t * length, 0.0f);
		}
		else
		{
			float t = (int)((f -  0.66f) * 3.0f * 4.0f) / 4.0f;

			return center + new Vector3(h - t * length, -h, 0.0f);
		}
	}
}
// Quad
public class GestureShapeQuad : GestureShape
{
	public float length;
	
	public GestureShapeQuad(int pointCount, float l) : base(pointCount, true)
	{
		length = l;
		UpdatePoints();
	}
	
	protected override Vector3 GetPoint(float f)
	{
		float h = length * 0.5f;
		
		// Each side snaps its local parameter to quarters. With 16 closed points f = i / 16, so
		// every side gets exactly four points, at t = 0, 0.25, 0.5 and 0.75.
		if (f < 0.25f)
		{
			float t = (int)(f * 4.0f * 4.0f) / 4.0f;
			
			return new Vector3(-h, -h + t * length, 0.0f);
		}
		else if (f < 0.5f)
		{
			float t = (int)((f -  0.25f) * 4.0f * 4.0f) / 4.0f;

			return new Vector3(-h + t * length, h, 0.0f);
		}
		else if (f < 0.75f)
		{
			float t = (int)((f -  0.5f) * 4.0f * 4.0f) / 4.0f;

			return new Vector3(h, h - t * length, 0.0f);
		}
		else
		{
			float t = (int)((f -  0.75f) * 4.0f * 4.0f) / 4.0f;

			return new Vector3(h - t * length, -h, 0.0f);
		}
	}
}
