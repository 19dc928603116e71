using System;
using UnityEngine;
using elbeRo.General;
using TypeReferences;
using Random = UnityEngine.Random;

namespace elbeRo.EffectSystem
{
	/// <summary>
	/// Same layout as elbeRo.Audio.LoopType except that Effect replaces Clip. The values line up,
	/// so 1 means Effect here and Clip there.
	/// </summary>
	public enum LoopType
	{
		None,
		Effect,

        Sequence,
        SequenceLoopLast,
        SequenceRandomOrder,
        SequenceOnce
	}

	public enum PickType
	{
		Disabled,
		Sequence,
		Random,
		RandomNotTwice,
		LoopStartingWithFirst
	}
}
