/*
 * Decides when a double jump may be triggered and drives its visual feedback. IsDoubleJumpReady
 * checks the body's vertical speed against a window. ShowReadyEffect uses that check to turn a
 * pooled particle effect's emission on or off, and ShowUsedEffect spawns a one-off effect and
 * sound. The ready effect is created on first need and kept in currentEffect, so later calls only
 * move it and toggle emission.
 */
using System.Collections.Generic;
using SpilGames.Unity.Helpers;
using U = UnityEngine;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Singleton;
using CYVATRA.Game.Dolphin;

namespace CYVATRA.PowerUp
{
  public class DoubleJump : PowerUpItem
  {
    [U.SerializeField]
    private U.GameObject readyEffect;
    [U.SerializeField]
    private U.GameObject usedEffect;
    /// <summary>
    /// Single pooled instance of the ready effect. It stays null until first needed and is reused
    /// afterwards instead of being respawned.
    /// </summary>
    private U.GameObject currentEffect;
    [U.SerializeField]
    private float time = 0.1f;
    [U.SerializeField]
    private float minSpeed = -15;
    [U.SerializeField]
    private float maxSpeed = 15;
    protected string freeUsesTimeStampKey = "powerUp.doubleJump.freeUse";

    public float Time
    {
      get { return this.time; }
      set { this.time = value; }
    }

    public bool Available { get; set; }

    public float CurrentTime { get; set; }

    public U.GameObject ReadyEffect
    {
      get { return this.readyEffect; }
      set { this.readyEffect = value; }
    }

    public bool UsedEffectPlayed { get; set; }

    public bool Started { get; set; }

    /// <summary>
    /// The lower bound is exclusive and the upper inclusive: with the defaults -15 and 15, a y
    /// velocity of -15 fails, while 0 and 15 pass.
    /// </summary>
    public bool IsDoubleJumpReady( float yVelocity )
    {
      return yVelocity > this.minSpeed && yVelocity <= this.maxSpeed;
    }

    public void ShowReadyEffect( U.Rigidbody body )
    {
      bool isAPowerUpActive = MonoBehaviourSingleton<PowerUpManager>.Instance.IsPowerUpActive( PowerUpType.DoubleJump );
      if( isAPowerUpActive && !LostControl )
      {
        float yVelocity = body.velocity.y;
        // Ready only inside the speed window, while CurrentTime has not passed Time and before
        // Started is set. Otherwise an existing effect is silenced but kept.
        if( IsDoubleJumpReady( yVelocity ) && CurrentTime <= Time && !Started )
        {
          if( currentEffect == null )
          {
            // Parented to the body so it follows it; this branch runs once per effect instance.
            currentEffect = GameObjectPool.Instantiate( ReadyEffect, body.transform, body.transform.position );
          }
          var emission = currentEffect.GetComponent<U.ParticleSystem>().emission;
          emission.enabled     = true;
          currentEffect.transform.position = body.transform.position;
        }
        else if( currentEffect != null )
        {
          var emission = currentEffect.GetComponent<U.ParticleSystem>().emission;
          emission.enabled     = false;
        }
      }
    }

    /// <summary>
    /// Each call spawns a new used-effect instance from the pool. The sound plays only if the
    /// dolphin currently has a costume.
    /// </summary>
    public void ShowUsedEffect( U.Rigidbody body )
    {
      GameObjectPool.Instantiate( usedEffect, body.transform, body.transform.position );
      var dolphinCostume = MonoBehaviourSingleton<Dolphin>.Instance.Costume;
      if (dolphinCostume)
      {
        dolphinCostume.PlayAudio( DolphinAudio.EatFish );
      }
    }
    /// <summary>
    /// Adds nothing to result.
    /// </summary>
    public override void AttachToTarget( U.GameObject target, ref List<U.GameObject> result )
    {
    }
  }
}
