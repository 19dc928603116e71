using elbeRo.Pooling;

namespace elbeRo.EventSystems.Events
{
    /// <summary>
    /// Sent by the MenuManager whenever the current menu changes. Either menu may be null (no
    /// menu before the first one, none after the last is closed).
    /// </summary>
    public class MenuSwitchEvent : IEvent, IPoolObject
    {
        public elbeRo.UI.Window.Menu Menu;
        public elbeRo.UI.Window.Menu PreviousMenu;

        public void OnReturnedToPool()
        {
            Menu = null;
            PreviousMenu = null;
        }
    }
}
