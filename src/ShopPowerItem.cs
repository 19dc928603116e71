/*
 * Extends the power-up tile with an on/off toggle, an enabled background and a confetti effect.
 * Once the power is bought, the toggle and enabled background appear. Clicking the toggle flips
 * the power-up's enabled state in PowerUpManager and updates the active and inactive visuals. When
 * this power is bought, the tile re-initializes in place instead of removing itself like the base
 * tile.
 */
using elbeRo.UI.Window;
using CYVATRA.PowerUp;
using CYVATRA.Platform.IAP;
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.Pooling;
using elbeRo.Singleton;
using CYVATRA.UI.Shop;

[AddComponentMenu("CYVATRA/UI/Shop Power Item")]
public class ShopPowerItem : ShopPowerBase
{
    //Dependencies

    [SerializeField]
    private GameObject toggler;

    [SerializeField]
    private GameObject togglerActive;

    [SerializeField]
    private GameObject togglerInactive;

    [SerializeField]
    private UISprite backgroundEnabled;

    [SerializeField]
    private GameObject confettiEffect;

    protected override void Awake()
    {
        base.Awake();
        //Subscribe to events
        if (toggler)
        {
            UIEventListener.Get(toggler).onClick = HandleTogglerClickEvent;
        }
    }

    public void HandleTogglerClickEvent(GameObject toggler)
    {
        // Reads the current state from the manager, writes the opposite and mirrors it in the
        // visuals. For example, a power that was enabled becomes disabled, and the inactive visual
        // shows.
        bool enabled = MonoBehaviourSingleton<PowerUpManager>.Instance.PowerUpEnabled(PowerUp.Id);
        MonoBehaviourSingleton<PowerUpManager>.Instance.EnablePowerUp(PowerUp.Id, !enabled);

        togglerActive.SetActive(!enabled);
        togglerInactive.SetActive(enabled);
    }

    public override void UpdateLabels()
    {
        base.UpdateLabels();

        // Syncs the toggle visuals with the manager on every label refresh.
        if (toggler != null)
        {
            bool enabled = MonoBehaviourSingleton<PowerUpManager>.Instance.PowerUpEnabled(PowerUp.Id);
            togglerActive.SetActive(enabled);
            togglerInactive.SetActive(!enabled);
        }
    }

    public void ShowConfetti()
    {
        if (confettiEffect)
        {
            // Spawned from the pool as a child of this tile at the tile's position.
            GameObject confettiInstance = GameObjectPool.Instantiate(confettiEffect, cachedTransform, cachedTransform.position);
        }
    }

    //--------------------------------------------------------
    //Private
    //--------------------------------------------------------
    protected override void Initialize()
    {
        base.Initialize();

        // Runs after the base has set `bought`, so these depend on the latest ownership.
        if (backgroundEnabled != null)
        {
            NGUITools.SetActive(backgroundEnabled.gameObject, bought);
        }

        if (toggler != null)
        {
            NGUITools.SetActive(toggler, bought);
        }
    }

    //--------------------------------------------------------
    //Events
    //--------------------------------------------------------

    protected override void OnBought(PowerUpBase powerUp)
    {
        if (powerUp == PowerUp)
        {
            // Refreshes only this tile. Unlike the base, it neither destroys itself nor touches
            // the no-ads label.
            Initialize();
        }
    }

    protected override void HandleBuyButtonClickEvent(GameObject go)
    {
        IAPManager.Instance.PurchaseItemParentalGate(PowerUp.IapItem.Sku);
    }

    private void OnActivateShopComplete()
    {
        // Starts the same parental-gated purchase as the buy button.
        IAPManager.Instance.PurchaseItemParentalGate(PowerUp.IapItem.Sku);
    }
}
