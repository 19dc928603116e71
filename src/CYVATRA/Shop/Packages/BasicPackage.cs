/*
 * Base for shop packages that unlock a set of items. A package's unlocked state is kept in cloud
 * save under a key built from its name in OnEnable. An optional limited-time offer stores its end
 * time in PlayerPrefs once TryGetDurationLeftOrStartTimer first runs. Visibility and
 * purchasability combine the visible flag, the offer window, the unlock state and a seasonal
 * setting, and subclasses narrow CanBePurchased further. Buying marks the package unlocked and
 * then hands the unlock to each contained unlockable.
 */
using System;
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Shop.Packages.Unlockables;
using U = UnityEngine;

namespace CYVATRA.Shop.Packages
{
  public abstract class BasicPackage : AbstractUnlockable, IPreviewItem
  {
    [U.SerializeField]
    private string  packageName;
    /// <summary>
    /// Built in OnEnable from packageName; IsUnlocked reads and writes under this key, so it must
    /// be set first.
    /// </summary>
    private string  packageKey;
    [U.SerializeField]
    private string  description;
    [U.SerializeField, Preview( typeof( U.Texture ) )]
    private U.Texture image;
    [HideIf( "forceSize", false ), U.SerializeField]
    private U.Vector2 size = new U.Vector2( 0f, 0f );
    [U.SerializeField]
    private bool       forceSize;
    /// <summary>
    /// Offer length in seconds; 0 or less means the package has no time limit.
    /// </summary>
    [U.SerializeField, elbeRo.Attributes.TimeSpan]
    private float      duration;
    /// <summary>
    /// When set, the saved end time is keyed by application version, so each new version starts a
    /// fresh offer.
    /// </summary>
    [U.SerializeField]
    private bool       resetDurationOnPatch;
    [U.SerializeField]
    private bool       christmasSpecial;
    [U.SerializeField]
    private string     additionalInfo = string.Empty;
    [U.SerializeField]
    private bool       showHighlight;
    [U.SerializeField]
    private string     additionalDescription = string.Empty;
    [U.SerializeField]
    private string     extraDescription = string.Empty;
    [U.SerializeField]
    private bool       exclusivePack;
    [U.SerializeField]
    private CostumeItem scrollTargetItem;
    [U.SerializeField, ReorderableList( true, true, true, true )]
    private List<AbstractUnlockable> unlockables;
    [U.SerializeField]
    private U.GameObject shopPreviewPrefab;

    public bool IsExclusivePack
    {
      get
      {
        return this.exclusivePack;
      }
    }

    public string PackageName
    {
      get
      {
        return this.packageName;
      }
    }

    public U.Texture Image
    {
      get
      {
        return this.image;
      }
    }

    public virtual string AdditionalDescription
    {
      get
      {
        return Localizer.Get( this.additionalDescription, null );
      }
    }

    public string ExtraDescription
    {
      get
      {
        return Localizer.Get( this.extraDescription, null );
      }
    }

    public override bool IsVisible
    {
      get
      {
        // Christmas-only packages stay hidden unless GameSettings.ShowChristmasItems is on, and
        // unpurchasable packages are never visible.
        return this.isVisible && this.CanBePurchased && ( GameSettings.ShowChristmasItems || !this.christmasSpecial );
      }
    }

    public bool ShowHighlight
    {
      get { return this.showHighlight; }
    }

    public System.TimeSpan Duration
    {
      get
      {
        return System.TimeSpan.FromSeconds( (double)this.duration );
      }
    }

    public bool HasDuration
    {
      get
      {
        return this.duration > 0;
      }
    }

    public bool HasDurationLeft
    {
      get
      {
        return this.GetDurationLeft().TotalSeconds > 0;
      }
    }

    public bool IsOfferStarted
    {
      get
      {
        System.DateTime endDateTime = this.GetEndDateTime();
        // MinValue is the default returned when no end time was saved, so it means the offer was
        // never started.
        return endDateTime != System.DateTime.MinValue;
      }
    }

    public bool IsValid
    {
      get
      {
        // Valid if unlimited, not yet started, or still running; only a started offer whose end
        // time has passed is invalid.
        return !this.HasDuration || !this.IsOfferStarted || this.HasDurationLeft;
      }
    }

    public virtual bool CanBePurchased
    {
      get
      {
        return this.IsValid && !this.IsUnlocked;
      }
    }

    public override IAPItemSettings IapItem
    {
      get
      {
        List<PackageComponent> itemsWithPackage = IAPItemDatabase.GetListOfItemsWithComponent<PackageComponent>();
        if( itemsWithPackage != null && itemsWithPackage.Count > 0 )
        {
          // Looks for the IAP item whose PackageComponent points at this package, and falls back
          // to the base setting when none does.
          PackageComponent packageComponent = itemsWithPackage.Find( ( PackageComponent i ) => i.Package == this );
          if( packageComponent != null )
          {
            return packageComponent.Item;
          }
        }
        return base.IapItem;
      }
    }

    public elbeRo.General.TimeTracker Timer { get; private set; }

    public override bool IsUnlocked
    {
      get
      {
        // True if either the local or cloud copy is true; defaults to false.
        return CloudSave.GetBool( this.packageKey, ( bool local, bool cloud ) => local || cloud, false );
      }

      set
      {
        // Stores true whatever value is assigned, merged so that true on either side wins.
        CloudSave.SetBool( this.packageKey, true, ( bool target, bool cloud ) => target || cloud );
      }
    }

    public bool AllowPreview
    {
      get { return this.ShopPreviewPrefab != null; }
    }

    public CostumeItem ScrollTarget
    {
      get
      {
        return scrollTargetItem;
      }
    }
    public List<AbstractUnlockable> Unlockables
    {
      get
      {
        return this.unlockables;
      }
    }

    public U.GameObject ShopPreviewPrefab
    {
      get
      {
        return this.shopPreviewPrefab;
      }
    }

    public virtual void Buy(bool restored)
    {
      U.Debug.Log( "[" + this.packageName + "] was bought." );
      // The package is marked unlocked before its contents. restored is passed on to each
      // unlockable unchanged.
      this.IsUnlocked = true;

      for( int i = 0; i < this.unlockables.Count; i++ )
      {
        this.unlockables[i].UnlockByPackage( restored );
      }
    }

    public virtual string GetLocalizedAdditionalInfo()
    {
      return Localizer.Get( this.additionalInfo, null );
    }

    protected void OnEnable()
    {
      packageKey = "Shop.Package." + this.packageName;
    }

    private System.TimeSpan GetDurationLeft()
    {
      System.DateTime endDateTime = this.GetEndDateTime();
      if( endDateTime != System.DateTime.MinValue )
      {
        // Goes negative once the end time has passed, which makes HasDurationLeft false.
        return endDateTime - System.DateTime.Now;
      }
      return System.TimeSpan.FromSeconds( 0 );
    }

    /// <summary>
    /// The first call starts the offer by saving now plus Duration, and later calls reuse that
    /// saved end time. Example: a 3600-second offer started at time t reports about 3540 seconds
    /// left at t plus 60 seconds, and returns false from t plus 3600 on.
    /// </summary>
    public bool TryGetDurationLeftOrStartTimer( out System.TimeSpan durationLeft )
    {
      if( !this.IsOfferStarted )
      {
        this.StartTimer( this.Duration );
      }
      if( this.Timer == null )
      {
        this.Timer = new TimeTracker( System.DateTime.Now, 1 );
      }
      durationLeft = this.GetDurationLeft();
      return durationLeft > System.TimeSpan.FromSeconds( 0 );
    }

    private System.DateTime GetEndDateTime()
    {
      return PlayerPrefsManager.GetObject<System.DateTime>( this.SavingKey, System.DateTime.MinValue, null );
    }

    private void StartTimer( System.TimeSpan duration )
    {
      PlayerPrefsManager.SetObject( this.SavingKey, System.DateTime.Now + duration, null );
    }

    private string SavingKey
    {
      get
      {
        // base.name is the Unity object name, which can differ from packageName.
        string key = "Offer.EndTime_" + base.name;
        if( this.resetDurationOnPatch )
        {
          key += "_" + U.Application.version;
        }
        return key;
      }
    }

    public virtual U.Vector2 GetSize()
    {
      // 256 by 256 unless forceSize is set.
      return !this.forceSize ? new U.Vector2( 256f, 256f ) : this.size;
    }

    public List<CostumeItem> GetCostumesFromUnlockables()
    {
      return this.GetUnlockablesByType<CostumeItem>();
    }

    /// <summary>
    /// Keeps the order of unlockables and skips entries of other types.
    /// </summary>
    private List<T> GetUnlockablesByType<T>() where T : AbstractUnlockable
    {
      List<T> typedList = new List<T>();
      for( int i = 0; i < this.unlockables.Count; i++ )
      {
        if( this.unlockables[i] is T )
        {
          typedList.Add( (T)this.unlockables[i] );
        }
      }
      return typedList;
    }
  }
}
