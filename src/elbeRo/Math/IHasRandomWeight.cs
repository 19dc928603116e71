/*
 * Anything that carries a float weight for weighted random picks.
 */
using System;

namespace elbeRo.Math
{
	public interface IHasRandomWeight
	{
		float RandomWeight { get; }
	}
}
