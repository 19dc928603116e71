/*
 * Describes one wearable costume as a shop and prize item, and keeps its ownership, stats and
 * offer flags in cloud saves whose local and cloud values merge by OR for flags and by max for
 * stats. Unlock and stat keys are built from CostumeId, while the tempt-offer, try-out and
 * recommended flags are built from the inherited Id. Shop checks such as CanTryOut,
 * CanBeTemptOffer and CanBePrize combine these saved flags with the unlock sources of the base
 * class and with global settings. Upgrades check the cap, raise a stat, save it, then raise
 * CostumeUpgradeEvent.
 */
namespace CYVATRA.Game.Costumes
{
	using System;
	using System.Collections.Generic;

	using elbeRo.Legacy.NGUIExtensions.Base;
	using elbeRo.EventSystems;
	using elbeRo.Localization;

	using CYVATRA.Attributes;
	using CYVATRA.Events.Costumes;
	using CYVATRA.GameLogic;
	using CYVATRA.Platform.IAP;
	using CYVATRA.Platform.IAP.Components;
	using CYVATRA.Shop;
	using CYVATRA.Shop.Packages;
	using CYVATRA.Shop.Packages.Unlockables;

	using CYVATRA.Game.Dolphin;

	using UnityEngine;

	#pragma warning disable 1591

	public class CostumeItem : AbstractPrizeItem, IPreviewItem
	{
		public enum SaleType
		{
			Special,
			Sale,
		}

		[SerializeField]
		private DolphinCostume costume;

		[SerializeField]
		private int costumeId = -1;

		[SerializeField]
		private string costumeName;

		/// <summary>
		/// Base air time before upgrades. The AirTime getter uses it as the default when nothing is
		/// saved.
		/// </summary>
		[SerializeField]
		private float airTime = 1f;

		[SerializeField]
		private float speed = 1f;

		[SerializeField]
		private bool showSparkles;

		[SerializeField]
		private bool christmasCostume;

		[SerializeField]
		private CostumeType type;

		[SerializeField]
		[Header("Store Data")]
		private bool canBeTemptOffer = true;

		[SerializeField]
		private bool canTryOut = true;

		[SerializeField]
		private SerializedSprite previewImage;

		[SerializeField]
		private Vector3 polaroidOffset = Vector3.zero;

		[SerializeField]
		[Header ("Trail")]
		private EquipableItem defaultTrail;

		[SerializeField]
		private bool emitInAir;

		[Sku]
		[SerializeField]
		private string sku;

		[SerializeField]
		private SaleType saleType;

		[SerializeField]
		private GameObject shopPreviewPrefab;

		public int CostumeId
		{
			get
			{
				return costumeId;
			}
		}
		public DolphinCostume CostumePrefab
		{
			get
			{
				return costume;
			}
		}
		public EquipableItem DefaultTrail
		{
			get
			{
				return defaultTrail;
			}
		}
		public bool EmitInAir
		{
			get
			{
				return emitInAir;
			}
		}

		public override bool IsAvailable
		{
			get
			{
				// A costume is offered only when it has both a prefab and a preview image, because
				// PrizeIcon returns PreviewImage.
				return CostumePrefab != null && PrizeIcon != null;
			}
		}
		public override bool IsUnlocked
		{
			get
			{
				// Three sources count as owned: initial ownership, the "HasCostume" key, and the
				// "CostumeUnlocked" key. Each saved key ORs its local and cloud values, so true on
				// either side wins.
				return InitiallyOwned || CloudSave.GetBool("HasCostume" + CostumeId, (bool local, bool cloud) => local || cloud, false) || CloudSave.GetBool("CostumeUnlocked" + CostumeId, (bool local, bool cloud) => local || cloud, false);
			}
			set
			{
				// Only the "CostumeUnlocked" key is written. The merge lambda ORs the new value
				// with the cloud value, and UnlockCostumeEvent fires whatever the value.
				CloudSave.SetBool("CostumeUnlocked" + CostumeId, value, (bool target, bool cloud) => target || cloud);
				EventSystem.Instance.SendEvent<UnlockCostumeEvent>((UnlockCostumeEvent @event) => @event.Costume = this);
			}
		}

		public override IAPItemSettings IapItem
		{
			get
			{
				// Searches the IAP database for a costume component that points at this costume
				// and takes its item; if none is found, the base item is used.
				List<CostumeComponent> components = IAPItemDatabase.GetListOfItemsWithComponent<CostumeComponent>();
				if (components != null && components.Count > 0)
				{
					CostumeComponent compo = components.Find(i => i.Costume == this);
					if (compo != null)
					{
						return compo.Item;
					}
				}
				return base.IapItem;
			}
		}
		public override BasicPackage ExclusivePackage
		{
			get
			{
				return PackageDatabase.FindPackage(p => p.IsExclusivePack && p.Unlockables.Contains(this));
			}
		}
		public override PrizeRewardType RewardType
		{
			get
			{
				return PrizeRewardType.Costume;
			}
		}

		public override SerializedSprite PrizeIcon
		{
			get
			{
				return PreviewImage;
			}
		}

		public override bool CanBePrize
		{
			get
			{
				// IsVisible already returns true for unlocked costumes, so the !IsUnlocked test is
				// the one that keeps owned costumes out of the prize pool.
				return base.CanBePrize && !IsUnlocked && IsVisible;
			}
		}
		public bool CanAfford
		{
			get
			{
				// Compares the player's coins with TryOutPrice when UseTryOutDiscount is set, and
				// with the full CoinPrice otherwise.
				return LocalPlayer.HasEnoughCredits(!UseTryOutDiscount ? CoinPrice : TryOutPrice, MoneyType.Coin);
			}
		}
		public bool UseTryOutDiscount
		{
			get;
			set;
		}
		public int TryOutPrice
		{
			get
			{
				// Example: CoinPrice 999 with a discount of 0.25 gives 749.25, which rounds to
				// 749.
				return Mathf.RoundToInt(CoinPrice * (1f - GameSettings.TryOutCostumeDiscount));
			}
		}
		public override bool IsVisible
		{
			get
			{
				// Evaluates as IsUnlocked || (isVisible && (...)), so an owned costume stays
				// visible even while Christmas items are hidden.
				return IsUnlocked || isVisible && (GameSettings.ShowChristmasItems || !christmasCostume);
			}
		}
		public float AirTime
		{
			get
			{
				// The saved stat merges by Mathf.Max, so the larger of the local and cloud values
				// wins; the serialized airTime is the default.
				return CloudSave.GetFloat("CostumeAirTime" + CostumeId, Mathf.Max, airTime);
			}
			private set
			{
				CloudSave.SetFloat("CostumeAirTime" + CostumeId, value, Mathf.Max);
			}
		}
		public float Speed
		{
			get
			{
				return CloudSave.GetFloat("CostumeSpeed" + CostumeId, Mathf.Max, speed);
			}
			private set
			{
				CloudSave.SetFloat("CostumeSpeed" + CostumeId, value, Mathf.Max); 
			}
		}
		public bool TemptBuyOfferShown
		{
			get
			{
				return CloudSave.GetBool("CostumeTemptOfferShown" + Id, (bool local, bool cloud) => local || cloud, false);
			}
			set
			{
				CloudSave.SetBool("CostumeTemptOfferShown" + Id, value, (bool target, bool cloud) => target || cloud);
			}
		}
		public bool UsedTryOut
		{
			get
			{
				return CloudSave.GetBool("CostumeTryOutUsed" + Id, (bool local, bool cloud) => local || cloud, false);
			}
			set
			{
				CloudSave.SetBool("CostumeTryOutUsed" + Id, value, (bool target, bool cloud) => target || cloud);
			}
		}
		public bool WasShownAsRecommendedCostume
		{
			get
			{
				// Once the try-out is used this returns false, whatever the saved flag holds.
				return !UsedTryOut && CloudSave.GetBool("CostumeShownAsRecommended" + Id, (bool local, bool cloud) => local || cloud, false);
			}
			set
			{
				CloudSave.SetBool("CostumeShownAsRecommended" + Id, value, (bool target, bool cloud) => target || cloud);
			}
		}
		public bool CanTryOut
		{
			get
			{
				// Try-out is open only to costumes that are not owned and not unlocked by IAP,
				// video or exclusive pack, and only while the shop allows it.
				return canTryOut && !UnlockedByIAP && !UnlockedByVideo && !UnlockedExclusive && !IsUnlocked && ShopManager.CanUseTryOut;
			}
		}

		public bool CanBeTemptOffer
		{
			get
			{
				// CanAfford also depends on UseTryOutDiscount, so setting that flag changes
				// whether a tempt offer qualifies.
				return canBeTemptOffer && !TemptBuyOfferShown && !IsUnlocked && CanAfford && !UnlockedByIAP && !UnlockedExclusive && !UnlockedByVideo;
			}
		}

		public SerializedSprite PreviewImage
		{
			get
			{
				return previewImage;
			}
		}
		public Vector3 PolaroidOffset
		{
			get
			{
				return polaroidOffset;
			}
			set
			{
				polaroidOffset = value;
			}
		}
		public bool ShowSparkles
		{
			get
			{
				return showSparkles;
			}
		}
		public string IAPType
		{
			get
			{
				// A Sale costume gets the "sale_txt" label; any other sale type gets "Special".
				return saleType != SaleType.Sale ? Localizer.Get("Special") : Localizer.Get("sale_txt");
			}
		}
		public Color GetSpeedLabelColor
		{
			get
			{
				// IAP and exclusive costumes always show yellow. Other costumes show green only
				// when their speed is higher than the equipped costume's, and white when equal or
				// lower. The equipped costume is read from CostumeManager.CurrentCostume.
				return !UnlockedByIAP && !UnlockedExclusive ? CostumeManager.CurrentCostume.Speed < Speed ? Color.green : Color.white : Color.yellow;
			}
		}
		public Color GetAirtimeLabelColor
		{
			get
			{
				return !UnlockedByIAP && !UnlockedExclusive ? CostumeManager.CurrentCostume.AirTime < AirTime ? Color.green : Color.white : Color.yellow;
			}
		}
		public string CostumeName
		{
			get
			{
				return costumeName;
			}
		}
		public CostumeType Type
		{
			get
			{
				return type;
			}
		}
		public bool IsSeaAnimal
		{
			get
			{
				return Type == CostumeType.Animal;
			}
		}
		public bool IsMaleTrainer
		{
			get
			{
				return Type == CostumeType.TrainerMale;
			}
		}
		public bool IsFemaleTrainer
		{
			get
			{
				return Type == CostumeType.TrainerFemale;
			}
		}
		public bool IsChristmasCostume
		{
			get
			{
				return christmasCostume;
			}
		}
		public override string DisplayName
		{
			get
			{
				return Localizer.Get(CostumeName);
			}
		}
		public GameObject ShopPreviewPrefab
		{
			get
			{
				return shopPreviewPrefab;
			}
		}
		public bool AllowPreview
		{
			get
			{
				return ShopPreviewPrefab != null;
			}
		}

		public override void UnlockByPackage(bool restored)
		{
			IsUnlocked = true;
		}

		/// <summary>
		/// The amount is ignored: the costume is unlocked and then equipped straight away through
		/// CostumeManager.
		/// </summary>
		public override void UnlockPrizeItem(int amount = 1)
		{
			IsUnlocked = true;
			CostumeManager.SetCostume(CostumeId);
		}

		/// <summary>
		/// No coins are taken here; GetNextAirTimeUpgradeCosts gives the price. Callers should read
		/// the returned error to see whether anything changed.
		/// </summary>
		public UpgradeError UpgradeAirTime()
		{
			UpgradeError error = CanUpgradeAirTime();
			if (error == UpgradeError.None)
			{
				// Example: with a step of 0.1 and a cap of 1.5, an air time of 1.45 becomes 1.55
				// and is clamped to 1.5. The next CanUpgradeAirTime then reports MaxLevelReached.
				AirTime = Mathf.Clamp(AirTime + GameSettings.SkillIncreasePerUpgrade, 0f, GameSettings.MaxUpgradeableAirTime);
				SendCostumeUpgradeEvent(Skill.Airtime);
			}
			return error;
		}
		public UpgradeError UpgradeSpeed()
		{
			UpgradeError error = CanUpgradeSpeed();
			if (error == UpgradeError.None)
			{
				Speed = Mathf.Clamp(Speed + GameSettings.SkillIncreasePerUpgrade, 0f, GameSettings.MaxUpgradeableSpeed);
				SendCostumeUpgradeEvent(Skill.Speed);
			}
			return error;
		}
		public UpgradeError CanUpgradeAirTime()
		{
			return AirTime >= GameSettings.MaxUpgradeableAirTime ? UpgradeError.MaxLevelReached : UpgradeError.None;
		}
		public UpgradeError CanUpgradeSpeed()
		{
			return Speed >= GameSettings.MaxUpgradeableSpeed ? UpgradeError.MaxLevelReached : UpgradeError.None;
		}
		private void SendCostumeUpgradeEvent(Skill skill)
		{
			EventSystem.Instance.SendEvent<CostumeUpgradeEvent>((CostumeUpgradeEvent @event) =>
			                                                    {
				@event.Costume = this;
				@event.Skill = skill;
			});
		}
		/// <summary>
		/// The price is looked up for the value after the upgrade, not for the current value.
		/// </summary>
		public int GetNextAirTimeUpgradeCosts()
		{
			return GameSettings.GetUpgradeCosts(AirTime + GameSettings.SkillIncreasePerUpgrade);
		}
		public int GetNextSpeedUpgradeCosts()
		{
			return GameSettings.GetUpgradeCosts(Speed + GameSettings.SkillIncreasePerUpgrade);
		}
	}
}
