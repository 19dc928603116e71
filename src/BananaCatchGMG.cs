using elbeRo.General;
using UnityEngine;

/// <summary>
/// The prop of the banana-catching dance, spawned where its prefab stands. The banana flies on
/// its own animation until the dolphin's dance reaches the catch (DolphinAnimationHelper.
/// CatchBanana); then the flying banana is hidden and the catch effect plays. The dance deletes
/// the whole prop afterwards.
/// </summary>
[AddComponentMenu("CYVATRA/Gesture/BananaCatchGMG")]
public sealed class BananaCatchGMG : CachedMonoBehaviour
{
    /// <summary>
    /// The flying banana, hidden once caught.
    /// </summary>
    [SerializeField]
    private GameObject banana;

    /// <summary>
    /// Optional; shown (and played, if it is a particle system) at the catch.
    /// </summary>
    [SerializeField]
    private GameObject catchEffect;

    public bool IsCaught { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        if (catchEffect)
        {
            catchEffect.SetActive(false);
        }
    }

    public void OnBananaCaught()
    {
        if (IsCaught)
        {
            return;
        }

        IsCaught = true;

        if (banana)
        {
            banana.SetActive(false);
        }

        if (catchEffect)
        {
            catchEffect.SetActive(true);
            var particles = catchEffect.GetComponent<ParticleSystem>();
            if (particles)
            {
                particles.Play();
            }
        }
    }
}
