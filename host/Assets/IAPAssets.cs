using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.World;
using elbeRo.Database;
using Host.Scenes;
using Prime31;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The store's products (IAPItemDatabase), each with the components it runs when bought: coin
    /// packs, the coin doubler, remove-ads and the starter pack (PackageDatabase), the starter
    /// pack's deal of the day, a costume, a world, a limited deal, the double jump and the level editor's unlock-all (the
    /// costumes are CostumeAssets', put on sale here); and the prices the store shows. Nothing
    /// here pays.
    /// </summary>
    public static class IAPAssets
    {
        public const string CoinsSmall = "coins_small", CoinsLarge = "coins_large", CoinsOffer = "coins_offer", CoinDoubler = "coin_doubler",
            RemoveAds = "remove_ads", StarterPack = "starter_pack", Deal = "deal_starter_pack", Albert = "costume_albert",
            Harbour = "world_harbour", Viking = "limited_viking", VikingFull = "limited_viking_full", DoubleJump = "powerup.doublejump", EditorUnlockAll = "editor_unlock_all";

        public static void Register()
        {
            // Inside a build scope the assets wake once their fields are set (a package's key is
            // made from its name in OnEnable).
            using (Engine.Building())
            using (Engine.Assets())
            {
                CostumeItem albert = CostumeDatabase.GetCostumeItem(CostumeId.Albert_28), viking = CostumeDatabase.GetCostumeItem(11);
                GameSettings settings = Resources.Load<GameSettings>("GameSettings");
                ShopAssets.Field<List<ListMapping>>(settings, "listMappings").Find(m => m.name == "CostumeShop").list.Items
                    .AddRange(new IdAsset[] { albert, viking, CostumeDatabase.GetCostumeItem(13) });

                RemoveAdsPackage noAds = Package<RemoveAdsPackage>("NoAds", new List<AbstractUnlockable>());
                MultiPack starter = Package<MultiPack>("StarterPack", new List<AbstractUnlockable> { CostumeDatabase.GetCostumeItem(12) })
                    .Set("bonusCoins", 5000).Set("hideOnAmountOfCostumesUnlocked", 1).Set("exclusivePack", true).Set("duration", 3 * 86400f)
                    .Set("shopPreviewPrefab", Scenes.MainMenu.OffersPart.PackPreviewPrefab());
                Add<PackageDatabase, BasicPackage>(noAds, starter);

                AbstractWorld harbour;
                RuntimeDatabaseManager.TryGetAsset("Harbour", out harbour);
                // The power-up is granted through the level's PowerUpManager, by its id.
                var doubleJump = SceneSetup.Create<CYVATRA.PowerUp.DoubleJump>("DoubleJump");
                doubleJump.Id = CYVATRA.PowerUp.PowerUpType.DoubleJump;
                IAPItemSettings starterItem = Item(StarterPack, false, "3,99 €", Component<PackageComponent>().Set("package", starter));
                Add<IAPItemDatabase, IAPItemSettings>(
                    Item(CoinsSmall, true, "0,99 €", Component<CoinPackComponent>().Set("coinValue", 5000)),
                    Item(CoinsLarge, true, "2,99 €", Component<CoinPackComponent>().Set("coinValue", 25000)),
                    Item(CoinsOffer, true, "1,99 €", Component<CoinPackComponent>().Set("coinValue", 25000).Set("isOffer", true)).Set("hasDiscount", true).Set("originalPriceSku", CoinsLarge),
                    Item(CoinDoubler, false, "1,99 €", Component<CoinDoublerComponent>()),
                    Item(RemoveAds, false, "1,99 €", Component<PackageComponent>().Set("package", noAds)),
                    starterItem,
                    Item(Deal, false, "1,99 €", Component<PromotionDealComponent>().Set("dealItem", starterItem).Set("duration", 86400f).Set("titleLoca", "Deal.StarterPack"))
                        .Set("hasDiscount", true).Set("originalPriceSku", StarterPack),
                    Item(Albert, false, "2,99 €", Component<CostumeComponent>().Set("costumeItem", albert)),
                    Item(Harbour, false, "0,99 €", Component<WorldComponent>().Set("world", harbour).Set("coinGift", 1000)),
                    Item(Viking, false, "0,99 €", Component<LimitedDealComponent>().Set("costumeItem", viking).Set("coinGift", 2000).Set("dealId", 1))
                        .Set("hasDiscount", true).Set("originalPriceSku", VikingFull),
                    Item(DoubleJump, false, "0,99 €", Component<PowerUpComponent>().Set("power", doubleJump)),
                    Item(EditorUnlockAll, false, "2,99 €", Component<LevelEditorComponent>()));
                GoogleIABStandIn.SetPrice(VikingFull, "2,99 €");

            }
        }

        /// <summary>
        /// Adds a database of these assets; the manager's lookup is made again on the next lookup,
        /// so that it finds the new database.
        /// </summary>
        internal static TDatabase Add<TDatabase, T>(params T[] assets) where TDatabase : AbstractGenericObjectDatabase<T> where T : ScriptableObject, IIdAsset
        {
            TDatabase database = ScriptableObject.CreateInstance<TDatabase>().Set("assets", new List<T>(assets));
            FrameworkAssets.AddDatabase(database);
            Resources.Load<RuntimeDatabaseManager>("RuntimeDatabaseManager").Set("cachedDatabaseDictionary", null);
            return database;
        }

        /// <summary>A product of the store with its components (each knowing its item) and the price the store shows.</summary>
        private static IAPItemSettings Item(string sku, bool consumable, string price, params AbstractIAPItemComponent[] components)
        {
            var item = ScriptableObject.CreateInstance<IAPItemSettings>().Set("id", sku).Set("sku", sku).Set("isConsumable", consumable)
                .Set("components", new List<AbstractIAPItemComponent>(components));
            item.name = sku;
            foreach (AbstractIAPItemComponent component in components) component.Set("item", item);
            GoogleIABStandIn.SetPrice(sku, price);
            return item;
        }

        private static T Component<T>() where T : AbstractIAPItemComponent
        {
            return ScriptableObject.CreateInstance<T>();
        }

        private static T Package<T>(string name, List<AbstractUnlockable> contents) where T : BasicPackage
        {
            T package = ScriptableObject.CreateInstance<T>().Set("id", name).Set("packageName", name).Set("unlockables", contents)
                .Set("unlockType", UnlockType.IAP).Set("isVisible", true);
            package.name = name;
            return package;
        }
    }
}
