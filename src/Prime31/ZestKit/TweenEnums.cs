namespace Prime31.ZestKit
{
	public enum TransformTargetType
	{
		Position,
		LocalPosition,
		LocalScale,
		EulerAngles,
		LocalEulerAngles
	}

	/// <summary>
	/// elbeRo.Audio and elbeRo.EffectSystem also declare a LoopType, so qualify the name when
	/// both are imported.
	/// </summary>
	public enum LoopType
	{
		None,
		RestartFromBeginning,
		PingPong
	}

	public enum SplineType
	{
		StraightLine,
		QuadraticBezier,
		CubicBezier,
		CatmullRom,
		Bezier
	}
}
