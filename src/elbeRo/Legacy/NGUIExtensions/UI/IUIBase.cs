namespace elbeRo.Legacy.NGUIExtensions.UI
{
    /// <summary>
    /// Marks the scripts of the legacy NGUI interface, whether they derive from UIBase or not.
    /// </summary>
    public interface IUIBase
    {
    }
}
