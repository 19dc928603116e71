namespace elbeRo.UI.Window
{
    /// <summary>
    /// What happens to the current menu when another one is activated over it.
    /// </summary>
    public enum MenuDeactivationType
    {
        /// <summary>
        /// It stays active and visible under the new one.
        /// </summary>
        None,

        /// <summary>
        /// It stays active but is hidden until it is the current menu again.
        /// </summary>
        Hide,

        /// <summary>
        /// It is deactivated; going back activates it again.
        /// </summary>
        Deactivate
    }
}
