using UnityEngine;
using elbeRo.Singleton;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;

/// <summary>
/// Use this as a helper class for most called actions on the game.
/// </summary>
public static class CYVATRAGame
{
    private static bool m_paused = false;

    /// <summary>
    /// Assigning sends GamePauseEvent every time, even when the value has not changed.
    /// </summary>
    public static bool Paused
    {
        get 
        {
            return m_paused; 
        }
        set
        {
            m_paused = value;
            EventSystemExtensions.SendEvent<GamePauseEvent>(EventSystem.Instance, (@event) => 
            {
                @event.Paused = value;
            });
        }
    }
}
