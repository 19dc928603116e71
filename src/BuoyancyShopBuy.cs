/*
 * Buoyancy variant that shrinks its trail and rescales its particles, with emission kept on.
 * InitializeTrail records the trail renderer's original start width, end width and vertex
 * distance, then divides them by trailRendererScale. RemoveTrail, also run from OnDisable, writes
 * those originals back. The two must pair up, or the renderer keeps the shrunken values.
 */
using UnityEngine;
using elbeRo.Extensions;
using CYVATRA.Physics;

[AddComponentMenu("EvdaTia/Water/BuoyancyShopBuy")]
public sealed class BuoyancyShopBuy : AbstractBuoyancy
{
    private float minSizeOrig;
    private float maxSizeOrig;
    private float minEmissionOrig;

    [SerializeField]
    private float trailRendererScale = 12;

    [SerializeField]
    private float particleSystemEmissionRate = 12;

    [SerializeField]
    private float particleSystemSizeMultiplier = 1/3f;

    private void OnDisable()
    {
        RemoveTrail();
    }

    protected override void Update()
    {
        base.Update();

        if (TrailInstance && trailRenderer)
        {
            trailRenderer.emit = true;
        }
    }
    /// <inheritdoc />
    public override void RemoveTrail()
    {
        if (trailRenderer)
        {
            trailRenderer.startWidth = minSizeOrig;
            trailRenderer.endWidth = maxSizeOrig;
            trailRenderer.minVertexDistance = minEmissionOrig;
            trailRenderer.Reset();
        }

        base.RemoveTrail();
    }

    protected override void ResetParticleSystem(ParticleSystemSettings settings)
    {
        base.ResetParticleSystem(settings);
        settings.psys.Clear();
    }

    protected override void ModifyParticleSystem(ParticleSystemSettings settings)
    {
        base.ModifyParticleSystem(settings);

        var emission = settings.psys.emission;
        var main = settings.psys.main;

        // Rate over distance and start size are the base settings times the serialized factors.
        // With the defaults, a start size of 3 becomes 3 * 1/3 = 1 and a rate of 2 becomes 24.
        emission.rateOverDistanceMultiplier = settings.rateOverDistanceMultiplier * particleSystemEmissionRate;
        
        // Hierarchy scaling makes the particles follow the scale of the parent transforms.
        main.scalingMode = ParticleSystemScalingMode.Hierarchy;
        main.startSizeMultiplier = settings.startSizeMultiplier * particleSystemSizeMultiplier;

        settings.psys.EnableEmission(true);
    }

    protected override void UpdateParticleSystem(ParticleSystemSettings settings)
    {
        base.UpdateParticleSystem(settings);
        settings.psys.EnableEmission(true);
    }

    protected override void InitializeTrail()
    {
        base.InitializeTrail();

        if (trailRenderer)
        {
            minSizeOrig = trailRenderer.startWidth;
            maxSizeOrig = trailRenderer.endWidth;
            minEmissionOrig = trailRenderer.minVertexDistance;

            // With the default scale of 12, a start width of 0.6 becomes 0.05.
            trailRenderer.startWidth = minSizeOrig / trailRendererScale;
            trailRenderer.endWidth = maxSizeOrig / trailRendererScale;
            trailRenderer.minVertexDistance = minEmissionOrig / trailRendererScale;
            trailRenderer.Reset();
        }

        // Snaps the trail instance onto its parent's position and scale, with its world rotation
        // reset.
        TrailInstance.transform.localPosition = Vector3.zero;
        TrailInstance.transform.rotation = Quaternion.identity;
        TrailInstance.transform.localScale = Vector3.one;
    }
}
