/*
 * A bundle of power-ups sold as one. Buying it buys each contained item and records the purchase
 * in cloud save under HasPowerUp plus the deal's id.
 */
using System.Collections.Generic;
using elbeRo.Singleton;
using CYVATRA.Platform.IAP;
using SpilGames.Unity.Helpers;
using UnityEngine;
namespace CYVATRA.PowerUp
{
  [System.Serializable]
  public sealed class PowerUpDeal : PowerUpBase
  {
    [SerializeField]
    private List<PowerUpItem>  powers;

    public List<PowerUpItem>  Powers
    {
      get
      {
        return this.powers;
      }
      set
      {
        this.powers = value;
      }
    }

		public override void Buy()
    {
      for( int i = 0; i < this.powers.Count; i++ )
      {
        this.powers[i].Buy();
      }
      // The merge keeps true if either the local or cloud value is true, so a recorded purchase
      // survives a sync.
      CloudSave.SetBool( "HasPowerUp" + this.Id, true,
                         ( bool target, bool cloud ) => target || cloud );
    }

    public override void AttachToTarget( GameObject target, ref List<GameObject> result )
    {
    }

		/// <summary>
		/// True only when the player owns none of the bundled power-ups; an empty list gives true.
		/// </summary>
		public bool AllPowersAvailable()
    {
      for( int i = 0; i < this.powers.Count; i++ )
      {
        if ( MonoBehaviourSingleton<PowerUpManager>.Instance.OwnsPowerUp( this.powers[ i ].Id ) )
        {
          return false;
        }
      }
      return true;
    }
  }
}
