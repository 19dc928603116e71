using elbeRo.General;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    /// <summary>
    /// Represents an empty Slot that can be used to create a new level.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/Empty Slot Button")]
    public sealed class EmptySlotButton : CachedMonoBehaviour {}
}
