using elbeRo.Platform;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Singleton;
using UnityEngine;

/// <summary>
/// A failed sign-in sets a flag so the game does not sign in automatically next time. A successful
/// sign-in clears that flag.
/// </summary>
public sealed class CYVATRAAchievementsManager : AbstractAchievementsManager<CYVATRAAchievementsManager>
{
    #region Life Cycle

    protected override void OnAwake()
    {
        base.OnAwake();

        OnAuthenticationFailed += HandleOnAuthenticationFailedEvent;
        OnAuthenticated += HandleOnAuthenticatedEvent;

    }

    protected override void OnStart()
    {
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
