using System;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// Something the player sees as a screen of its own: a menu, a dialog, an overlay.
    /// </summary>
    public interface IWindow
    {
        /// <summary>
        /// Whether the back key (Escape) acts on this window.
        /// </summary>
        bool UseBackButton { get; }

        bool IsActive { get; }

        /// <summary>
        /// True while the window is on its way in or out.
        /// </summary>
        bool IsPending { get; }

        /// <summary>
        /// The window's game object.
        /// </summary>
        UnityEngine.Object Object { get; }

        /// <summary>
        /// Lets the window's buttons take touches, or not.
        /// </summary>
        void SetInteractable(bool interactable);

        event Action<IWindow> OnActivationCompleted;

        event Action<IWindow> OnDeactivationCompleted;
    }

    /// <summary>
    /// A window shown over the menus that holds the player's attention until it goes away.
    /// </summary>
    public interface IModalDialog : IWindow
    {
        /// <summary>
        /// True while the dialog is on its way out, or gone.
        /// </summary>
        bool IsHiding { get; }
    }
}
