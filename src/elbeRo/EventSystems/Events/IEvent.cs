namespace elbeRo.EventSystems.Events
{
    /// <summary>
    /// Marks a class that the EventSystem delivers to the listeners of its type.
    /// </summary>
    public interface IEvent
    {
    }
}
