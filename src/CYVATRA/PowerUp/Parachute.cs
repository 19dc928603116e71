/*
 * Gives the parachute power-up its visible backpack: when applied to a target, a pooled backpack
 * is placed on the target's Attach_Parachute child and added to result.
 */
using System.Collections.Generic;
using elbeRo.Extensions;
using elbeRo.Pooling;
using UnityEngine;

namespace CYVATRA.PowerUp
{
  public class Parachute : PowerUpItem
  {
    [SerializeField]
    private GameObject backpack;

    public override void AttachToTarget( GameObject target, ref List<GameObject> result )
    {
      // Searched through the whole hierarchy; if the attach point is absent, nothing is spawned
      // and result is unchanged.
      Transform attachPoint = target.transform.FindDeepChild( "Attach_Parachute" );
      if( attachPoint )
      {
        var instance = GameObjectPool.Instantiate( backpack );
        // The local transform is reset after parenting so the backpack sits exactly on the attach
        // point at its own scale.
        instance.transform.parent        = attachPoint;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.transform.localScale    = Vector3.one;
        result.Add( instance );
      }
    }
  }
}
