/*
 * Holds an integer trickset id on a UI object. It is set in the inspector through the serialized
 * field or from code through Id, and has no behaviour of its own.
 */
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.LevelEditor.Tricks;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    /// <summary>
    /// Represents a Trickset.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/Trickset Button")]
    public sealed class TricksetButton : CachedMonoBehaviour
    {
        #region Editor Fields

        [SerializeField]
        private int id;

        #endregion

        #region Properties

		public int Id { get { return id; } set { id = value; } }
        #endregion
    }
}
