using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.Platform;
using elbeRo.ProfanityFilter;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Assets
{
    /// <summary>
    /// The framework's assets that the game loads from Resources, in their plainest working form.
    /// </summary>
    public static class FrameworkAssets
    {
        public static void Register()
        {
            // The game's databases are added by the setups of the data they hold.
            Engine.RegisterResource("RuntimeDatabaseManager", ScriptableObject.CreateInstance<RuntimeDatabaseManager>());

            Engine.RegisterResource("RuntimePlayerSettings", ScriptableObject.CreateInstance<RuntimePlayerSettings>()
                .Set("companyName", Application.companyName)
                .Set("productName", Application.productName)
                .Set("bundleVersion", Application.version)
                .Set("bundleIdentifier", Application.identifier));

            // No custom settings per quality level: every lookup answers its default.
            Engine.RegisterResource("RuntimeQualitySettings", ScriptableObject.CreateInstance<RuntimeQualitySettings>());

            var words = ScriptableObject.CreateInstance<ProfanityFilterAsset>()
                .Set("profanityFilterList", new List<string> { "fuck", "shit", "bitch", "asshole", "bastard" });
            Engine.RegisterResource("ProfanityFilter", ScriptableObject.CreateInstance<ProfanityFilter>().Set("profanityFilterAsset", words));
        }

        /// <summary>Adds a database to the registered RuntimeDatabaseManager's list.</summary>
        public static void AddDatabase(AbstractObjectDatabase database)
        {
            var manager = Resources.Load<RuntimeDatabaseManager>("RuntimeDatabaseManager");
            ShopAssets.Field<List<AbstractObjectDatabase>>(manager, "databases").Add(database);
        }
    }
}
