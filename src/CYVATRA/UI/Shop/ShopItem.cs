/*
 * Shows one costume as a cell of the shop grid: preview, price, speed and airtime, a badge for how
 * it unlocks, and a selection frame. SetCostume stores the costume and UpdateData rebuilds every
 * visual from it. While enabled, the cell refreshes itself on costume-change, upgrade and unlock
 * events. A click selects an unlocked costume in the owning ShopGrid, plays a rewarded video for a
 * video unlock, or opens the buy menu. Cells are pooled, and OnReturnedToPool clears the costume
 * and grid so a cell can be reused.
 */
namespace CYVATRA.UI.Shop
{
	using AssetVerifier = elbeRo.AssetVerifier;
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.EventSystems;
	using elbeRo.Extensions;
	using elbeRo.Legacy.NGUIExtensions.Base;
	using elbeRo.Legacy.NGUIExtensions.Extension;
	using elbeRo.Pooling;
	using elbeRo.Singleton;
	using elbeRo.UI.Window;
	using CYVATRA.Ads;
	using CYVATRA.Events.Costumes;
	using CYVATRA.Game.Costumes;
	using CYVATRA.Game.Dolphin;
	using CYVATRA.Shop;
	using CYVATRA.ThirdParty;
	using CYVATRA.UI.Dialogues;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// Individual item in costume shop.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/Shop Item")]
	public sealed class ShopItem : UIGridItem
	{
		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel LabelPrice;

		[VerifyNotNull, SerializeField]
		private UILabel LabelNew;

		/// <summary>
		/// Sprite of the dolphin costume.
		/// </summary>
		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UISprite Sprite;

		[VerifyNotNull, SerializeField]
		private UISprite coinSprite;

		[VerifyNotNull, SerializeField]
		private UISprite BackgroundEnabled;

		[VerifyNotNull, SerializeField]
		private UISprite BackgroundDisabled;

		[AssetVerifier.Attributes.VerifyNotNull, SerializeField]
		private GameObject selectionFrame;

		/// <summary>
		/// The confetti particle effect.
		/// </summary>
		[VerifyNotNull]
		[SerializeField]
		private GameObject confettiEffect;

		/// <summary>
		/// The label used for the airtime of the costume.
		/// </summary>
		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel airtimeAmount;

		/// <summary>
		/// The label used for the speed of the costume.
		/// </summary>
		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private UILabel speedAmount;

		/// <summary>
		/// The particle system that emits the sparkles.
		/// </summary>
		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private ParticleSystem sparkles;

		[AssetVerifier.Attributes.VerifyNotNull, SerializeField]
		private GameObject watchVideo;

		[VerifyNotNull, SerializeField]
		private UILabel specialLabel;

		[SerializeField, VerifyNotNull]
		private GameObject coinPrice;

		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private SerializedSprite originalBackground;

		[VerifyNotNull, SerializeField]
		private SerializedSprite originalDisabledBackground;

		[SerializeField, AssetVerifier.Attributes.VerifyNotNull]
		private SerializedSprite specialBackground;

		[AssetVerifier.Attributes.VerifyNotNull]
		[SerializeField]
		private GameObject upgradeSparkleEffect;

		[VerifyNotNull, SerializeField]
		private GameObject exclusiveBadge;

		/// <summary>
		/// Only drives the "new" label; stored by SetCostume so later UpdateData calls from events
		/// keep it.
		/// </summary>
		private bool isNewCostume;
		
		/// <summary>
		/// Gets the costume, which this item represents.
		/// </summary>
		public CostumeItem Costume { get; private set; }
		
		protected override void OnEnable ()
		{
			base.OnEnable ();

			// Listeners exist only between OnEnable and OnDisable, so hidden or pooled cells get
			// no events; the handlers assume Costume has been set.
			CostumeManager.OnCostumeChanged += HandleCostumeChanged;

			EventSystem.Instance.AddListener<CostumeUpgradeEvent>(HandleCostumeUpgradeEvent);
			EventSystem.Instance.AddListener<UnlockCostumeEvent>(HandleCostumeUnlockChanged);
		}

		protected override void OnDisable ()
		{
			this.gameObject.SetSaturation(1.0f);

			CostumeManager.OnCostumeChanged -= HandleCostumeChanged;

			EventSystem.Instance.RemoveListener<CostumeUpgradeEvent>(HandleCostumeUpgradeEvent);
			EventSystem.Instance.RemoveListener<UnlockCostumeEvent>(HandleCostumeUnlockChanged);

			base.OnDisable();
		}

		/// <summary>
		/// Called when the costume is bought.
		/// </summary>
		/// <param name="costume">Costume.</param>
		public void OnBought (CostumeItem costume)
		{
			if (costume == Costume)
			{
				this.UpdateData();
			}
		}

		/// <summary>
		/// Called when a costume changes.
		/// </summary>
		/// <param name="newCostume">New costume.</param>
		private void HandleCostumeChanged (CostumeItem newCostume)
		{
			if (this.selectionFrame)
			{
				// Compared by CostumeId rather than by reference.
				NGUITools.SetActive(this.selectionFrame, newCostume.CostumeId == Costume.CostumeId);
			}
		}

		private void HandleCostumeUnlockChanged (UnlockCostumeEvent @event)
		{
			if (@event.Costume == this.Costume)
			{
				UpdateData();
			}
		}

		private void HandleCostumeUpgradeEvent (CostumeUpgradeEvent @event)
		{
			if (@event.Costume == this.Costume)
			{
				UpdateData();

				// After the refresh, a pooled sparkle effect is spawned at the label of the
				// upgraded skill; any other Skill value gets only the refresh.
				switch (@event.Skill)
				{
					case Skill.Airtime:
						GameObjectPool.Instantiate(upgradeSparkleEffect, airtimeAmount.cachedTransform, airtimeAmount.worldCenter);
						break;

					case Skill.Speed:
						GameObjectPool.Instantiate(upgradeSparkleEffect, speedAmount.cachedTransform, speedAmount.worldCenter);
						break;
				}
			}
		}

		private void OnLocalize ()
		{
			this.UpdateBuffsDisplay(CostumeManager.CurrentCostume);
		}

		private void OnReturnedToPool ()
		{
			// An index of -1 and a null costume and grid mark the cell as unassigned. The sparkles
			// are stopped, cleared and rewound so the next costume starts with no leftover
			// particles.
			this.Index = -1;
			this.Costume = null;
			this.Grid = null;

			if (this.sparkles)
			{
				this.sparkles.EnableEmission(false);
				this.sparkles.Clear();
				this.sparkles.time = 0f;
			}

			this.gameObject.SetSaturation(1f);
		}

		private void OnClick ()
		{
			if (this.Costume.IsUnlocked)
			{
				(this.Grid as ShopGrid).SelectItem (this);
			}
			else
			{
				if (this.Costume.UnlockedByVideo)
				{
					MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("UnlockCostumeVideo", false, null, null, delegate
					{
						AdsManager.ShowRewardedVideo(success => 
						{
							// The video ends later, so the callback checks again that the cell
							// still has a costume and a ShopGrid, since a return to the pool sets
							// both to null.
							if (success && this.Grid is ShopGrid && this.Costume != null)
							{
								(this.Grid as ShopGrid).Buy(this.Costume);
							}
						}, AdLocation.Store, true, new Dictionary<string, object> { { "location", "Unlock Costume" } });
						
						MonoBehaviourSingleton<SpilCYVATRA>.Instance.TrackRewardButtonClick("free_outfit");
					});
				}
				else
				{
					if (this.Costume.UnlockedExclusive)
					{
						// For an exclusive costume the buy menu gets its package, and only while
						// the package is locked and allows a preview; otherwise CurrentShopItem
						// keeps its earlier value.
						if (!this.Costume.ExclusivePackage.IsUnlocked && this.Costume.ExclusivePackage.AllowPreview)
						{
							ShopManager.CurrentShopItem = this.Costume.ExclusivePackage;
						}
					}
					else
					{
						ShopManager.CurrentShopItem = this.Costume;
					}

					CameraFade.FadeIn(delegate
					{
						MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("ShopBuy", null, MenuDeactivationType.None); CameraFade.FadeOut(null);
					});
				}
			}
		}

		/// <summary>
		/// Updates the data strings.
		/// </summary>
		public void UpdateBuffsDisplay (CostumeItem costume)
		{
			// Labels show this cell's costume as whole percentages, e.g. 1.25 as "125%", coloured
			// by comparison with the costume passed in. White means the passed costume is at least
			// as good, green means this cell's stat is higher. Yellow overrides both for IAP
			// costumes and for any stat above 1. Example: passed airtime 1.0 with cell airtime 0.9
			// is white, and 1.1 would be green but turns yellow.
			var airtimeLabel = this.airtimeAmount;

			if (airtimeLabel != null)
			{
				var amount = Costume.AirTime;
				airtimeLabel.text = string.Format("{0:P0}", amount); 

				airtimeLabel.color = (costume.AirTime >= amount ? Color.white : Color.green);

				if (Costume.UnlockedByIAP || amount > 1f)
				{
					airtimeLabel.color = Color.yellow;
				}
			}

			var speedLabel = this.speedAmount;

			if (speedLabel != null)
			{
				var amount = Costume.Speed;
				speedLabel.text = string.Format("{0:P0}", amount);

				speedLabel.color = (costume.Speed >= amount ? Color.white : Color.green);

				if (Costume.UnlockedByIAP || amount > 1f)
				{
					speedLabel.color = Color.yellow;
				}
			}
		}
		
		public void SetSelected(bool val)
		{
			if (this.selectionFrame != null)
			{
				NGUITools.SetActive(this.selectionFrame, val);
			}
		}
		
		/// <summary>
		/// Sets the costume, that should be displayed by this item.
		/// </summary>
		/// <param name="costume">Costume, that should be displayed by this item.</param>
		public void SetCostume (CostumeItem costume, bool isNewCostume = false)
		{
			this.Costume = costume;
			this.isNewCostume = isNewCostume;

			this.UpdateData ();
		}
		
		public override void UpdateData ()
		{
			base.UpdateData ();

			// Requires SetCostume first; unlike the buff labels, the fields below are used without
			// null checks.
			bool isUnlocked = this.Costume.IsUnlocked;
			
			NGUITools.SetActive(this.BackgroundEnabled.gameObject, isUnlocked);
			NGUITools.SetActive(this.BackgroundDisabled.gameObject, !isUnlocked);

			if (this.Costume.PreviewImage != null)
			{
				this.Sprite.ApplySerializedSprite(this.Costume.PreviewImage);
			}

			int selectedCostumeId = CostumeManager.SelectedCostumeID;
			// The frame follows the saved selection here, while HandleCostumeChanged follows the
			// costume from the event.
			bool isSelectionKnown = selectedCostumeId == this.Costume.CostumeId;
			NGUITools.SetActive(this.selectionFrame, isSelectionKnown);

			this.UpdateBuffsDisplay (CostumeManager.CurrentCostume);

			NGUITools.SetActive(this.LabelNew.gameObject, this.isNewCostume);

			this.sparkles.EnableEmission (this.Costume.ShowSparkles);

			NGUITools.SetActive(this.exclusiveBadge, this.Costume.UnlockedExclusive && !isUnlocked);
			
			NGUITools.SetActive(this.specialLabel.gameObject, this.Costume.UnlockedByIAP && !isUnlocked);
			// The IAP type text is written even while the label is hidden.
			this.specialLabel.text = this.Costume.IAPType;

			NGUITools.SetActive(this.watchVideo, this.Costume.UnlockedByVideo && !isUnlocked);

			this.LabelPrice.text = "" + this.Costume.CoinPrice;
			NGUITools.SetActive(this.coinPrice, this.Costume.UnlockedByCoins && !isUnlocked);

			// Locked IAP or exclusive costumes use specialBackground for both the enabled and the
			// disabled sprite.
			bool inStoreSealed = (this.Costume.UnlockedByIAP || this.Costume.UnlockedExclusive) && !isUnlocked;

			this.BackgroundEnabled.ApplySerializedSprite(!inStoreSealed ? this.originalBackground : this.specialBackground);
			this.BackgroundDisabled.ApplySerializedSprite(!inStoreSealed ? this.originalDisabledBackground : this.specialBackground);
		}
		
		public void ShowConfetti ()
		{
			if (this.confettiEffect)
			{
				// The pooled confetti is spawned at the cell's position under its transform; the
				// returned object is not kept.
				GameObject confetti = GameObjectPool.Instantiate (this.confettiEffect, this.cachedTransform, this.cachedTransform.position, null, null);
			}
		}
	}
}
