/*
 * Extends the shared achievements manager with a stored preference. An authentication failure
 * turns automatic sign-in off, and a later success turns it back on.
 */
using elbeRo.Platform;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Singleton;
using UnityEngine;

public sealed class CYVATRAAchievementsManager : AbstractAchievementsManager<CYVATRAAchievementsManager>
{
    #region Life Cycle

    protected override void OnAwake()
    {
        base.OnAwake();

        // Subscribed in OnAwake so the handlers are attached before OnStart can start a sign-in.
        OnAuthenticationFailed += HandleOnAuthenticationFailedEvent;
        OnAuthenticated += HandleOnAuthenticatedEvent;

    }

    /// <summary>
    /// Signs in at start, unless the last sign-in failed.
    /// </summary>
    protected override void OnStart()
    {
        // The flag stays set until some later authentication succeeds and clears it.
        if (!PlayerPrefsManager.GetBool("GooglePlay.DoNotLogInAutomatically"))
        {
            base.OnStart();
        }
    }

    #endregion

    private void HandleOnAuthenticationFailedEvent()
    {
        PlayerPrefsManager.SetBool("GooglePlay.DoNotLogInAutomatically", true);
    }

    private void HandleOnAuthenticatedEvent()
    {
        PlayerPrefsManager.SetBool("GooglePlay.DoNotLogInAutomatically", false);
    }
}
