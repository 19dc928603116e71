/*
 * Shared data for power-ups sold in the shop: a serialized id, display name, description, sprite
 * and store item, plus a runtime bought flag. Subclasses decide how buying works. They also decide
 * which spawned objects, if any, they attach to a target, appending them to the caller's list.
 */
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.Platform.IAP;
using UnityEngine;

namespace CYVATRA.PowerUp
{
  [System.Serializable]
  public abstract class PowerUpBase : CachedMonoBehaviour
  {
    [SerializeField]
    private PowerUpType   id;
    [SerializeField]
    private string        name;
    [SerializeField]
    private string        description;
    [SerializeField]
    [VerifyNotNull]
    private SerializedSprite image;
    [SerializeField]
    [VerifyNotNull]
    private IAPItemSettings  iapItem;
    /// <summary>
    /// Not serialized, so it starts false whenever the object loads; only the Bought setter changes
    /// it.
    /// </summary>
    private bool             bought;

    public abstract void Buy();

    /// <summary>
    /// Implementations add spawned objects to the passed list rather than replacing it.
    /// </summary>
    public abstract void AttachToTarget( GameObject target, ref List<GameObject> result );

    public PowerUpType Id
    {
      get
      {
        return this.id;
      }
      set { this.id = value; }
    }

    public string Name
    {
      get
      {
        return this.name;
      }
      set { this.name = value; }
    }

    public string Description
    {
      get
      {
        return this.description;
      }
      set { this.description = value; }
    }

    public SerializedSprite Image
    {
      get
      {
        return this.image;
      }
      set { this.image = value; }
    }

    public bool Bought
    {
      get
      {
        return this.bought;
      }
      set { this.bought = value; }
    }

    public IAPItemSettings IapItem
    {
      get
      {
        return this.iapItem;
      }
    }
  }
}
