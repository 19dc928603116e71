using elbeRo.Attributes;
using elbeRo.Platform;
using CYVATRA.Attributes;
using CYVATRA.Game.Costumes;
using UnityEngine;

/// <summary>
/// Settings for one limited deal. Its running state lives in PlayerPrefs under
/// "LimitedDealStartTime" plus Id, so changing an Id detaches the deal from its saved state.
/// </summary>
[System.Serializable]
public sealed class ShopLimitedItem
{
	[SerializeField]
	private int id;

	[SerializeField]
	private CostumeItem costumeItem;
	
	[SerializeField]
	private Texture image;
	
	[SerializeField]
	private string name;
	
	[SerializeField]
	private string description;
	
	[SerializeField]
	private int coinGiftAmount;
	
	[SerializeField, Sku]
	private string basePrice;
	
	[SerializeField, Sku]
	private string discountPrice;
	
	[SerializeField, TimeSpan]
	private float duration;

	[SerializeField]
	private bool showInFirstWorldToo;

	[SerializeField]
	private int showOnLevelFinished = -1;

	/// <summary>
	/// The ID, should be the same as the index in the limited shop array.
	/// </summary>
	public int Id
	{
		get { return this.id; }
		set { this.id = value; }
	}

	/// <summary>
	/// The costume, that this item will unlock.
	/// </summary>
	public CostumeItem Costume
	{
		get { return this.costumeItem; }
	}

	/// <summary>
	/// The image of the costume, that will be unlocked.
	/// </summary>
	public Texture Image
	{
		get { return this.image; }
		set { this.image = value; }
	}

	/// <summary>
	/// The name, that will be shown for this limited shop item.
	/// </summary>
	public string Name
	{
		get { return this.name; }
		set { this.name = value; }
	}

	/// <summary>
	/// The description, that will be shown for this item.
	/// </summary>
	public string Description
	{
		get { return this.description; }
		set { this.description = value; }
	}

	/// <summary>
	/// The amount of coins, player should get, if he already owns the shown costume.
	/// </summary>
	public int CoinGiftAmount
	{
		get { return this.coinGiftAmount; }
		set { this.coinGiftAmount = value; }
	}

	/// <summary>
	/// The sku of the product, that should be shown as the non-discounted/original price for a limited deal.
	/// </summary>
	public string BasePrice
	{
		get { return this.basePrice; }
		set { this.basePrice = value; }
	}
	
	/// <summary>
	/// The sku of the product, that should be shown as the discounted price for a limited deal.
	/// </summary>
	public string DiscountPrice
	{
		get { return this.discountPrice; }
		set { this.discountPrice = value; }
	}

	/// <summary>
	/// The duration, for which this limited deal will run.
	/// </summary>
	public float Duration
	{
		get { return this.duration; }
		set { this.duration = value; }
	}

	/// <summary>
	/// This limited deals will be shown after ... levels.
	/// </summary>
	public int ShowOnLevelFinished
	{
		get { return showOnLevelFinished; }
		set { showOnLevelFinished = value; }
	}

	/// <summary>
	/// Gets a value indicating whether user already owns the shown costume.
	/// </summary>
	public bool OwnsCostumeAlready
	{
		get { return this.Costume.IsUnlocked; }
	}

	/// <summary>
	/// Determines whether this deal's duration is exceeded.
	/// </summary>
	/// <returns><c>true</c> if this instance is duration exceeded; otherwise, <c>false</c>.</returns>
	public bool IsDurationExceeded ()
	{
		// A stored 0 counts as not started, so a deal that never started is never exceeded.
		int value = PlayerPrefsManager.GetInt("LimitedDealStartTime" + this.id);
		
		if (value == 0)
			return false;

		var epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		var secondsSinceStart = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;
		// The stored value is compared with the current Unix seconds, so it works as the deal's
		// end time. A stored 1,000,100 against a current 1,000,000 leaves 100 seconds.
		int timeLeft = value - secondsSinceStart;

		if (timeLeft <= 0)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Determines whether this instance is time left the specified seconds.
	/// </summary>
	/// <param name="seconds">Seconds.</param>
	public bool IsTimeLeft (float seconds)
	{
		int value = PlayerPrefsManager.GetInt("LimitedDealStartTime" + this.id);
		
		if (value == 0)
			return false;

		var epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		var secondsSinceStart = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;
		int timeLeft = value - secondsSinceStart;

		// True only inside the last `seconds` before the end, with both bounds strict. With 30
		// seconds left, IsTimeLeft(60) is true and IsTimeLeft(30) is false.
		if (timeLeft > 0 && timeLeft < seconds)
		{
			return true;
		}
	
		return false;
	}

	/// <summary>
	/// Determines whether this deal has been started.
	/// </summary>
	public bool IsDealStarted ()
	{
		int value = PlayerPrefsManager.GetInt("LimitedDealStartTime" + this.id);
		return value != 0 ? true : false;
	}

	/// <summary>
	/// If it shows in first world.
	/// </summary>
	public bool ShowInFirstWorldToo
	{
		get { return this.showInFirstWorldToo; }
		set { this.showInFirstWorldToo = value; }
	}
}
