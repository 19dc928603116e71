using System;

namespace CYVATRA.LevelEditor
{
	/// <summary>
	/// The kinds of arena area a trick can be placed in. A trick's AllowedPlacementAreas combines
	/// several; a PlaceableArea carries one.
	/// </summary>
	[Flags]
	public enum LevelEditorAreaFlag
	{
		Water = 1 << 0,
		WaterSurface = 1 << 1,
		Air = 1 << 2,
		GapLeftSurface = 1 << 3,
		GapRightSurface = 1 << 4,
		GapLeftAir = 1 << 5,
		GapRightAir = 1 << 6,
		Tutorial = 1 << 7
	}
}
