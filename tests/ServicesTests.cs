/*
 * Checks the framework's services directly, mostly without booting the game scene. They are
 * preferences with passwords across an engine reset, runtime databases and asset references,
 * localisation, audio categories with volume, muting and ducking, object pools and cached
 * collections, device and quality detection with control tuning, and the profanity filter. Nested
 * helper types supply the data: a serialisable record, a test asset with its database, an asset
 * type no database lists, and a component that counts pool lifecycle calls. Tests that change
 * global screen, quality or listener state restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CYVATRA;
using CYVATRA.Events;
using elbeRo.Audio;
using elbeRo.Database;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Pooling;
using elbeRo.ProfanityFilter;
using elbeRo.Serialization;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The framework's services: saved data, data lookups, texts, audio, pooling, control tuning
    /// and device detection, the profanity filter.
    /// </summary>
    public class ServicesTests : GameTest
    {
        /// <summary>
        /// ToString writes out every field, with the date in round-trip format, so a saved copy and
        /// a loaded copy can be compared as text.
        /// </summary>
        [DataContract]
        private class SavedRun
        {
            private string level;
            private DateTime finished;
            private List<int> scores;

            public SavedRun(string level, DateTime finished, params int[] scores)
            {
                this.level = level;
                this.finished = finished;
                this.scores = new List<int>(scores);
            }

            public override string ToString() { return level + " " + finished.ToString("o") + " " + string.Join(",", scores); }
        }

        public class TestCostume : IdAsset
        {
            /// <summary>
            /// CreateInstance is the ScriptableObject factory; SetId gives the asset the id that
            /// database lookups search by.
            /// </summary>
            public static TestCostume Create(string id)
            {
                var costume = CreateInstance<TestCostume>();
                costume.SetId(id);
                return costume;
            }
        }

        /// <summary>
        /// All lookup behaviour comes from the generic base, whose assets field the test fills.
        /// </summary>
        public class TestCostumeDatabase : AbstractGenericObjectDatabase<TestCostume> { }

        /// <summary>
        /// No database lists this type, so count and index lookups for it give 0 and null.
        /// </summary>
        public class UnlistedAsset : IdAsset { }

        /// <summary>
        /// Counts Awake, Start and pool returns to show that a reused object runs Awake and Start
        /// again.
        /// </summary>
        private class PoolProbe : MonoBehaviour
        {
            public int awakes, starts, returns;
            private void Awake() { awakes++; }
            private void Start() { starts++; }
            private void OnReturnedToPool() { returns++; }
        }

        [Fact]
        public void PreferencesKeepPlainEncryptedAndObjectValuesAcrossARestart()
        {
            var changed = new List<string>();
            // Records the key of each change event so the order of writes can be checked,
            // including the one made through CloudSave.
            EventSystem.EventDelegate<PlayerPrefsEvent> listener = e => changed.Add(e.Key);
            EventSystem.Instance.AddListener(listener);
            var run = new SavedRun("World 1", new DateTime(2017, 5, 1, 12, 0, 0), 3, 7);
            PlayerPrefsManager.SetInt("coins", 5);
            PlayerPrefsManager.SetFloat("speed", 0.5f);
            PlayerPrefsManager.SetBool("tutorial", true);
            PlayerPrefsManager.SetString("name", "Flipper");
            // The third argument is a password. Only the same password reads the value back, and a
            // wrong one gives the default.
            PlayerPrefsManager.SetInt("gems", 42, "secret");
            PlayerPrefsManager.SetObject("run", run, "secret");
            CloudSave.SetInt("stars", 3, null);
            EventSystem.Instance.RemoveListener(listener);
            // Saved before the reset so the values are read back from storage afterwards.
            PlayerPrefsManager.Save();

            Engine.Reset();

            Assert.Equal(new[] { "coins", "speed", "tutorial", "name", "gems", "run", "stars" }, changed);
            Assert.Equal(5, PlayerPrefsManager.GetInt("coins", 0));
            Assert.Equal(0.5f, PlayerPrefsManager.GetFloat("speed", 0f));
            Assert.True(PlayerPrefsManager.GetBool("tutorial", false));
            // CloudSave reads the same store, so the name written through PlayerPrefsManager is
            // found here.
            Assert.Equal("Flipper", CloudSave.GetString("name", "nobody"));
            Assert.Equal("nobody", CloudSave.GetString("missing", "nobody"));
            Assert.Equal(3, CloudSave.GetInt("stars", null));
            Assert.Equal(42, PlayerPrefsManager.GetInt("gems", 0, "secret"));
            Assert.Equal(0, PlayerPrefsManager.GetInt("gems", 0, "guess"));
            // HasKey finds an encrypted key only when asked with true. The stored key is the MD5
            // of the name, and its value does not contain the plain digits.
            Assert.True(PlayerPrefsManager.HasKey("gems", true));
            Assert.False(PlayerPrefsManager.HasKey("gems"));
            Assert.DoesNotContain("42", PlayerPrefs.GetString("gems".ToMD5()));
            Assert.Equal(run.ToString(), PlayerPrefsManager.GetObject<SavedRun>("run", "secret").ToString());
            // A key that was never written returns the given default.
            Assert.Equal(DateTime.MinValue, PlayerPrefsManager.GetObject("never", DateTime.MinValue));

            PlayerPrefsManager.DeleteKey("coins");
            Assert.False(PlayerPrefsManager.HasKey("coins"));
            // DeleteAll also removes keys written by the plain setters.
            PlayerPrefsManager.DeleteAll();
            Assert.False(PlayerPrefsManager.HasKey("name"));
        }

        [Fact]
        public void DatabasesFindAssetsByIdAndAssetRefsResolveTheirId()
        {
            // Registers the assets so that Resources.Load below finds the manager.
            SceneSetup.RegisterAll();
            TestCostume blue = TestCostume.Create("blue"), pink = TestCostume.Create("pink");
            var costumes = ScriptableObject.CreateInstance<TestCostumeDatabase>().Set("assets", new List<TestCostume> { blue, pink });
            // Replacing the manager's list makes the test database the only one searched.
            Resources.Load<RuntimeDatabaseManager>("RuntimeDatabaseManager").Set("databases", new List<AbstractObjectDatabase> { costumes });

            AbstractGenericObjectDatabase<TestCostume> database;
            TestCostume found;
            Assert.True(RuntimeDatabaseManager.TryGetDatabase(out database));
            Assert.Same(costumes, database);
            Assert.True(RuntimeDatabaseManager.TryGetAsset("pink", out found));
            Assert.Same(pink, found);
            // A missing id returns false and sets found to null.
            Assert.False(RuntimeDatabaseManager.TryGetAsset("gold", out found));
            Assert.Null(found);
            // Index lookups follow list order, so index 0 is blue.
            Assert.Same(blue, RuntimeDatabaseManager.GetAssetAt<TestCostume>(0));
            Assert.Equal(2, RuntimeDatabaseManager.GetAssetCount<TestCostume>());
            Assert.Equal(0, RuntimeDatabaseManager.GetAssetCount<UnlistedAsset>());
            Assert.Null(RuntimeDatabaseManager.GetAssetAt<UnlistedAsset>(0));

            // The reference is saved and loaded as text and resolves to the same instance; an
            // unknown id resolves to null.
            string saved = CustomSerializer.SerializeToString(new AssetRef<TestCostume>(pink));
            Assert.Same(pink, CustomSerializer.DeserializeFromString<AssetRef<TestCostume>>(saved).Asset);
            Assert.Null(new AssetRef<TestCostume>("gold").Asset);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LocalizerGivesTextsWithParametersAndMissingKeysAsTheyAre()
        {
            int changes = 0;
            Action listener = () => changes++;
            Localizer.OnLanguageChangedEvent += listener;
            // Setting English raises one change; the unknown language is ignored, leaving English
            // and raising no second event.
            Localizer.CurrentLanguage = "English";
            Localizer.CurrentLanguage = "Klingon";
            Localizer.OnLanguageChangedEvent -= listener;

            Assert.Equal(1, changes);
            Assert.Equal("English", Localizer.CurrentLanguage);
            Assert.Equal("OK", Localizer.Get("OK"));
            // Each parameter replaces its placeholder, braces included.
            Assert.Equal("Day 3", Localizer.Get("day_daily_bonus_txt", new Dictionary<string, string> { { "{DAY}", "3" } }));
            Assert.Equal("Sale", new LocalizationSelector("sale_txt").LocalizedString);
            // Missing keys come back unchanged, and null gives the empty string.
            Assert.Equal("no.such.key", Localizer.Get("no.such.key"));
            Assert.Equal(string.Empty, Localizer.Get(null));
            Assert.Empty(Errors);
        }

        [Fact]
        public void AudioObjectsPlayByNameAtTheirCategoryVolumeWhichIsSavedAndDucked()
        {
            // One mono clip at half volume: 88,200 samples at 44,100 per second last two seconds.
            var splash = ScriptableObject.CreateInstance<AudioObject>()
                .Set("audioClips", new[] { new AudioObjectClip { clip = AudioClip.Create("splash", 88200, 1, 44100, false), volume = 0.5f } });
            splash.name = "splash";
            var sfx = new AudioObjectCategory(AudioManager.sfxCategoryId).Set("audioObjects", new[] { splash });
            var manager = SceneSetup.Create<AudioManager>("AudioManager").Set("categories", new List<AudioObjectCategory> { sfx });

            AudioObjectComponent playing = AudioManager.Play("splash");
            var source = playing.GetComponent<AudioSource>();
            Engine.Run(1);
            Assert.True(playing.IsPlaying);
            Assert.Equal(0.5f, source.volume, 3);
            // Final volume is clip volume times category volume, so 0.5 × 0.4 = 0.2. Muting sets
            // the source's flag, and GetVolume with true then reports 0.
            AudioManager.SetVolume(AudioManager.sfxCategoryId, 0.4f);
            AudioManager.Mute(AudioManager.sfxCategoryId, true);
            Engine.Run(1);
            Assert.Equal(0.2f, source.volume, 3);
            Assert.True(source.mute);
            Assert.Equal(0f, AudioManager.GetVolume(AudioManager.sfxCategoryId, true));
            // New category objects with the same id read 0.4 and muted, so the settings are kept
            // by id.
            Assert.Equal(0.4f, new AudioObjectCategory(AudioManager.sfxCategoryId).Volume);
            Assert.True(new AudioObjectCategory(AudioManager.sfxCategoryId).IsMuted);
            AudioManager.Mute(AudioManager.sfxCategoryId, false);

            // The curve falls from 1 at 0 s to 0.5 at 1 s, so halfway it is about 0.75. After it
            // ends, the category gives 0.4 × 0.5 = 0.2 and the source 0.5 × 0.2 = 0.1.
            manager.DuckCategory(AudioManager.sfxCategoryId, AnimationCurve.Linear(0f, 1f, 1f, 0.5f));
            Engine.RunSeconds(0.5f);
            Assert.InRange(sfx.DuckingVolume, 0.6f, 0.9f);
            Engine.RunSeconds(0.6f);
            Assert.Equal(0.2f, sfx.FinalVolume, 3);
            Assert.Equal(0.1f, source.volume, 3);
            // By about 2.1 s the two-second clip has ended and its component is destroyed, which
            // Unity's bool conversion reports as false.
            Engine.RunSeconds(1f);
            Assert.False(playing);
            // An unknown name returns null.
            Assert.Null(AudioManager.Play("roar"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void PoolsHandBackReturnedObjectsAndReuseCachedCollections()
        {
            GameObject prefab, sparks;
            using (Engine.Assets())
            {
                prefab = new GameObject("Splash");
                prefab.AddComponent<PoolProbe>();
                sparks = new GameObject("Sparks");
                // A 0.5-second particle system that does not loop, with PoolParticleSystem
                // attached.
                sparks.AddComponent<ParticleSystem>().Set("m_Loop", false).Set("m_Duration", 0.5f).Set("m_StartLifetime", 0.5f);
                sparks.AddComponent<elbeRo.Pooling.PoolParticleSystem>();
            }

            GameObject first = GameObjectPool.Instantiate(prefab);
            Engine.Run(1);
            var probe = first.GetComponent<PoolProbe>();
            // ReturnToPool deactivates the object and keeps it, and Instantiate by name hands the
            // same object back at the given position.
            Assert.True(GameObjectPool.ReturnToPool(first));
            Assert.False(first.activeSelf);
            Assert.True(GameObjectPool.Contains(first));
            GameObject again = GameObjectPool.Instantiate("Splash", null, new Vector3(1f, 2f, 3f));
            Assert.Same(first, again);
            Assert.True(again.activeSelf);
            Assert.Equal(new Vector3(1f, 2f, 3f), again.transform.position);
            // Awake and Start ran once for each activation, and the return hook ran once.
            Assert.Equal(new[] { 2, 2, 1 }, new[] { probe.awakes, probe.starts, probe.returns });
            // A name that was never pooled gives null.
            Assert.Null(GameObjectPool.Instantiate("Whale"));

            GameObject effect = GameObjectPool.Instantiate(sparks);
            // At 0.5 s the effect is still active; by 1.2 s it is back in the pool.
            Engine.RunSeconds(0.5f);
            Assert.True(effect.activeSelf);
            Engine.RunSeconds(0.7f);
            Assert.True(GameObjectPool.Contains(effect));

            // Dispose empties the list and caches it, so the next Get returns the same instance
            // empty; dictionaries come back through ObjectPoolManager the same way.
            var list = CachedList<int>.Get();
            list.Add(1);
            list.Dispose();
            Assert.Same(list, CachedList<int>.Get());
            Assert.Empty(list);
            var table = CachedDictionary<string, int>.Get();
            table["a"] = 1;
            table.Dispose();
            Assert.Same(table, ObjectPoolManager.CreateObject<CachedDictionary<string, int>>());
            Assert.Empty(table);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ControlTuningFollowsTheDeviceAndQualityIsDetectedOnFirstLaunchOnly()
        {
            // Screen size, dpi, the listener and the quality level are global, so they are saved
            // here and restored in finally.
            int width = Screen.width, height = Screen.height;
            float dpi = Screen.dpi;
            var types = new List<ControlGlobals>();
            EventSystem.EventDelegate<GlobalsChangedEvent> listener = e => types.Add(e.Type);
            EventSystem.Instance.AddListener(listener);
            try
            {
                var platform = SceneSetup.Create<Platform>("Platform");
                // 2048×1536 at 264 dpi is classed as a tablet, and 1920×1080 at 440 dpi as a
                // phone.
                Screen.SetResolution(2048, 1536, true);
                Screen.dpi = 264f;
                platform.Detect();
                Assert.Equal(Platform.DeviceType.TABLET, Platform.type);
                Screen.SetResolution(1920, 1080, true);
                Screen.dpi = 440f;
                platform.Detect();
                Assert.Equal(Platform.DeviceType.PHONE, Platform.type);

                // A fresh launch of the game picks its defaults again.
                typeof(ConfigGlobals).GetField("initialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
                Assert.Equal(9f, ConfigGlobals.GetFloat(ControlGlobals.SwipePower));
                ConfigGlobals.SetFloat(ControlGlobals.SwipePower, 5f);
                // Setting the same value twice raises only one event, and Reset raises one event
                // of type Reset.
                ConfigGlobals.SetFloat(ControlGlobals.SwipePower, 5f);
                Assert.Equal(5f, ConfigGlobals.GetFloat(ControlGlobals.SwipePower));
                ConfigGlobals.Reset();
                Assert.Equal(9f, ConfigGlobals.GetFloat(ControlGlobals.SwipePower));
                Assert.Equal(new[] { ControlGlobals.SwipePower, ControlGlobals.Reset }, types);

                Engine.Reset();
                // On the first launch, detection moves the level from 0 to High. After Save and
                // another reset, level 0 stays, so detection runs only once.
                QualitySettings.SetQualityLevel(0);
                SceneSetup.Create<QualityDetection>("QualityDetection");
                Assert.Equal("High", QualitySettings.names[QualitySettings.GetQualityLevel()]);
                PlayerPrefsManager.Save();
                Engine.Reset();
                QualitySettings.SetQualityLevel(0);
                SceneSetup.Create<QualityDetection>("QualityDetection");
                Assert.Equal(0, QualitySettings.GetQualityLevel());
            }
            finally
            {
                EventSystem.Instance.RemoveListener(listener);
                Screen.SetResolution(width, height, true);
                Screen.dpi = dpi;
                QualitySettings.SetQualityLevel(0);
            }
        }

        [Fact]
        public void ProfanityFilterMatchesWholeWordsOfItsList()
        {
            SceneSetup.RegisterAll();

            // A text equal to a listed word matches in any letter case, but the same word inside a
            // longer text does not; null gives false.
            Assert.True(ProfanityFilter.ContainsProfanity("Bastard"));
            Assert.False(ProfanityFilter.ContainsProfanity("dolphin"));
            Assert.False(ProfanityFilter.ContainsProfanity("you bastard"));
            Assert.False(ProfanityFilter.ContainsProfanity(null));
        }
    }
}
