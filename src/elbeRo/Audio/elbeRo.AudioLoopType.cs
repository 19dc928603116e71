/*
 * Audio loop and pick modes; EffectSystem's LoopType and PickType use the same values, with Effect
 * in Clip's place.
 */
namespace elbeRo.Audio
{
	public enum LoopType
	{
		None,
		Clip,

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
