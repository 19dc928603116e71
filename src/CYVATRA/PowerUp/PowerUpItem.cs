using elbeRo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVATRA.PowerUp
{
    #region PowerUpItem

    /// <summary>
    /// Abstract class for all PowerUps. Contains some meta information such as the offer name and the according icon.
    /// PowerUps have the option to set themselves temporarily active from a free usage, that doen't neccessarily has to be a bought power.
    /// </summary>
    [System.Serializable]
    public abstract class PowerUpItem : PowerUpBase {

        #region Members

        [UnityEngine.SerializeField]
        private string offerName;
        [UnityEngine.SerializeField]
        private elbeRo.Legacy.NGUIExtensions.Base.SerializedSprite icon;
        [UnityEngine.SerializeField]
        private elbeRo.Legacy.NGUIExtensions.Base.SerializedSprite iconDotted;
        [UnityEngine.SerializeField]
        private List<int> showOnLevelFailed;

        [UnityEngine.SerializeField]
        private int freeUsesPerDay = 2;

        /// <summary>
        /// Indicates if this PowerUp has lost control of the dolphin (e.g. took damage, is falling ..)
        /// </summary>
        protected bool lostControl;
        /// <summary>
        /// Not serialized or stored, so it lasts only while this object lives. The used count is
        /// what persists.
        /// </summary>
        protected bool temporarilyActive;

        /// <summary>
        /// Free-use keys exist only for DoubleJump and Parachute. For any other Id, the dictionary
        /// indexer in FreeUsesActivated throws KeyNotFoundException.
        /// </summary>
        private Dictionary<PowerUpType, string> freeUseTimestampKeys = new Dictionary<PowerUpType, string>() { { PowerUpType.DoubleJump, "powerup.doublejump.freeuse.timestamp" }, { PowerUpType.Parachute, "powerup.parachute.freeuse.timestamp" } };
        private Dictionary<PowerUpType, string> freeUsesActivatedKeys = new Dictionary<PowerUpType, string>() { { PowerUpType.DoubleJump, "powerup.doublejump.freeuse.activated" }, { PowerUpType.Parachute, "powerup.parachute.freeuse.activated" } };

        #endregion

        #region Properties

        /// <summary>
        /// PowerUp's name as displayed for shop and deals
        /// </summary>
        public string OfferName
        {
            get { return offerName; }
            set { offerName = value; }
        }

        /// <summary>
        /// Icon representing this PowerUp when not yet bought
        /// </summary>
        public elbeRo.Legacy.NGUIExtensions.Base.SerializedSprite Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// Dotted icon, used for buying from the powerup button
        /// </summary>
        public elbeRo.Legacy.NGUIExtensions.Base.SerializedSprite IconDotted
        {
            get { return iconDotted; }
            set { iconDotted = value; }
        }

        /// <summary>
        /// Contains the last k levels for which an offer should be displayed e.g. Level failed 2,3,4 -> shows on the 5th death.
        /// The level counter is kept no matter if the player bates levels or not.
        /// </summary>
        public List<int> ShowOnLevelFailed
        {
            get { return showOnLevelFailed; }
            set { showOnLevelFailed = value; }
        }

        /// <summary>
        /// Indicator if the PowerUp is currently affected by some collision or other events and therefore fells "attacked". Can be used to alter the appearance
        /// </summary>
        public virtual bool LostControl
        {
            get { return lostControl; }
            set { lostControl = value; }
        }

        /// <summary>
        /// Indicator if the PowerUp is only temporarily activated by a free use
        /// </summary>
        public bool TemporarilyActive
        {
            get { return temporarilyActive; }
        }

        /// <summary>
        /// Number of times this powerup was freely activated.
        /// The counter resets one day after it was last changed
        /// </summary>
        public int FreeUsesActivated
        {
            get
            {
                DateTime lastUsage = elbeRo.Platform.PlayerPrefsManager.GetObject<DateTime>(freeUseTimestampKeys[Id]);
                // The stored value is the reset time, one day after the last write. Once now
                // reaches it, the count drops to 0. That reset is itself a write, so it stores a
                // new reset time one day ahead.
                if ((DateTime.Now - lastUsage).TotalSeconds >= 0d)
                {
                    // timestamp is reached -> usages are reset now
                    FreeUsesActivated = 0;
                }

                return elbeRo.Platform.PlayerPrefsManager.GetInt(freeUsesActivatedKeys[Id]);
            }

            private set
            {
                // Every write pushes the reset time to one day after the write, including each
                // increment and the reset. The day is therefore rolling: uses at 10:00 and 18:00
                // reset at 18:00 the next day.
                elbeRo.Platform.PlayerPrefsManager.SetObject(freeUseTimestampKeys[Id], DateTime.Now.AddDays(1));
                elbeRo.Platform.PlayerPrefsManager.SetInt(freeUsesActivatedKeys[Id], value);
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Wheter free uses still remains for today.
        /// </summary>
        /// <returns>True, if there are still free uses avaiable for today</returns>
        public bool IsFreeUseAvailable()
        {
            // With the default of 2, the third request in a day returns false. Reading the count
            // may also reset it.
            return FreeUsesActivated < freeUsesPerDay;
        }

        /// <summary>
        /// Called when a player activates a free use of a powerup. Increases the number of activations for that powerup
        /// </summary>
        /// <returns></returns>
        public bool TemporarilyActivatePowerUp()
        {
            bool success = false;
            if (IsFreeUseAvailable())
            {
                // The read may reset the count first. The write then stores the new count and
                // moves the reset time.
                FreeUsesActivated++;
                temporarilyActive = true;
                // Also stores the enabled flag and broadcasts PowerUpActivated through the
                // manager.
                PowerUpManager.Instance.EnablePowerUp(Id, true);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Deactivates a temporary free use power up
        /// </summary>
        public void DeactivateTemporaryPowerUp()
        {
            // Only clears the in-memory flag. The used count is not given back, and the stored
            // enabled flag is left as is.
            temporarilyActive = false;
        }

        public override void Buy()
        {
            // Merging with OR keeps ownership once either the local or the cloud copy has it.
            // Deals containing this power-up are then removed from the shop.
            CloudSave.SetBool("HasPowerUp" + this.Id, true, (target, cloud) => target || cloud);
            PowerUpManager.Instance.CheckAndUpdateAllDeals(Id);
        }

        #endregion
    }

    #endregion
}
