/*
 * Tests the dolphin's movement in the level scene. StartLevel boots the game, runs an optional
 * step before the level loads (a costume, or an item equipped on a costume), loads the level scene
 * and keeps Dolphin.Instance in the dolphin field, which the tests read directly and through Body.
 * Tests steer with swipes and drags through Commands.Run, switch control schemes with "config
 * Scheme n" (swipe is the scheme a level starts with), and measure velocity, position, the
 * buoyancy's submerged fraction and its water events, the camera and Time.timeScale. Cap gives the
 * speed limit that the swipe checks compare against.
 */
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Shop;
using elbeRo.Utilities;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Commands = Host.Commands;

namespace Tests
{
    /// <summary>
    /// Steering the dolphin in the level scene: the control schemes, the water, the costume on
    /// the dolphin, the camera and the time scale.
    /// </summary>
    public class DolphinTests : GameTest
    {
        /// <summary>The dolphin's speed cap: maxSpeed 25 raised by the costume's Speed (ConfigGlobals' buff range 0.5, multiplier 0.125).</summary>
        private static float Cap(float speed) { return 25f + 25f * (speed - 0.5f) * 0.125f; }

        /// <summary>
        /// Set by StartLevel, which every test calls first.
        /// </summary>
        private Dolphin dolphin;
        /// <summary>
        /// The rigidbody the dolphin caches, read for its velocity.
        /// </summary>
        private Rigidbody Body { get { return dolphin.CachedRigidbody; } }

        /// <summary>Starts the game and loads the level scene as the show does, then lets the dolphin settle at the surface.</summary>
        private void StartLevel(System.Action beforeLevel = null)
        {
            SceneSetup.Start();
            // Runs before the level scene loads, so the spawner sees the costume or equipment it
            // sets.
            if (beforeLevel != null) beforeLevel();
            Engine.Run(3);
            SceneUtility.LoadScene(LevelScene.Name);
            Engine.RunSeconds(3f);
            dolphin = Dolphin.Instance;
        }

        [Fact]
        public void SwipeSetsVelocityAlongItCappedByTheCostumesSpeed()
        {
            StartLevel();
            Assert.Equal(ControlsType.Swipe, dolphin.Controls.ControlsType);

            Commands.Run("swipe 960 280 1500 280");

            // The typed line runs 10 frames after the finger lifts, in which the water's drag slows it a little.
            Assert.InRange(Body.velocity.x, 0.75f * Cap(1f), Cap(1f));
            // The swipe is horizontal, so vertical speed stays near zero.
            Assert.InRange(Body.velocity.y, -2f, 2f);
            Engine.RunSeconds(2f);
            // Two seconds of water drag bring the speed below 5.
            Assert.True(Body.velocity.magnitude < 5f, "velocity " + Body.velocity);
            Assert.Empty(Errors);
        }

        [Fact]
        public void DiveThenLeapOutOfTheWaterAndSplashBackIn()
        {
            StartLevel();
            int left = 0, entered = 0;
            // Count each water event so the test can check how many times the dolphin left and
            // re-entered the water.
            dolphin.Buoyancy.OnLeftWater += () => left++;
            dolphin.Buoyancy.OnEnteredWater += () => entered++;

            // A swipe 100 pixels down drives it under: vertical speed below -5 and fully submerged
            // (1).
            Commands.Run("swipe 960 280 960 180");
            Assert.True(Body.velocity.y < -5f, "velocity " + Body.velocity);
            Assert.Equal(1f, dolphin.Buoyancy.submerged);

            // Drag stops the dive and buoyancy lifts it back to the surface.
            Commands.Run("wait 2.5");
            // After 2.5 seconds the dolphin is rising again but still below y 25.
            Assert.True(Body.velocity.y > 0f && dolphin.transform.position.y < 25f, dolphin.transform.position + " " + Body.velocity);
            Commands.Run("wait 6");
            // Six seconds later it floats at the surface, between half and fully submerged.
            Assert.InRange(dolphin.Buoyancy.submerged, 0.5f, 1f);

            // A swipe up throws it out of the water, gravity brings it back.
            left = entered = 0;
            Commands.Run("swipe 960 100 960 1000");
            Assert.Contains("[view] dolphin (Dolphin) at (0, 3", Host.Screens.Describe());
            Assert.Contains(") in the air, camera at (0, 50)", Host.Screens.Describe());
            // A submerged value of 0 means the dolphin is entirely out of the water.
            Assert.Equal(0f, dolphin.Buoyancy.submerged);
            Assert.True(Body.velocity.y > 0f);
            Assert.True(left > 0);
            float top = 0f;
            // Steps at most 200 frames while the dolphin is fully out of the water, keeping its
            // highest y; the loop stops on the first frame it is submerged again.
            for (int i = 0; i < 200 && dolphin.Buoyancy.submerged == 0f; i++)
            {
                Engine.Step();
                top = Mathf.Max(top, dolphin.transform.position.y);
            }
            Assert.InRange(top, 55f, 66f);
            Assert.Equal(1, entered);
            // This jump stays below what the HugeJump achievement needs, so its stored progress
            // remains 0.
            Assert.Equal(0f, PlayerPrefs.GetFloat("AchievementProgressHugeJump"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheDolphinFeelsLeavingAndEnteringWaterThatMakesNoRipples()
        {
            StartLevel();
            // With the WaterSurface destroyed, the buoyancy's leave and enter events must still
            // fire.
            Object.Destroy(Object.FindObjectOfType<CYVATRA.Physics.WaterSurface>());
            int left = 0, entered = 0;
            dolphin.Buoyancy.OnLeftWater += () => left++;
            dolphin.Buoyancy.OnEnteredWater += () => entered++;

            Commands.Run("swipe 960 100 960 1000");
            Assert.True(left > 0);
            for (int i = 0; i < 200 && dolphin.Buoyancy.submerged == 0f; i++) Engine.Step();
            Assert.Equal(1, entered);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AFasterCostumeJumpsHighEnoughForTheHugeJumpAchievement()
        {
            // Costume 1 is worn before the level loads; the same swipe then lifts it high enough
            // for the achievement's progress to reach 100.
            StartLevel(() => CostumeManager.SetCostume(1));

            Commands.Run("swipe 960 100 960 1000");
            Commands.Run("wait 2");

            Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressHugeJump"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void JointSchemePullsTheDolphinAlongTheDrag()
        {
            StartLevel();
            // Scheme 1 is the joint scheme, confirmed by the ControlsType check.
            Commands.Run("config Scheme 1");
            Assert.Equal(ControlsType.Joint, dolphin.Controls.ControlsType);

            Commands.Run("drag 960 280 1300 280 1");

            // The drag to the right leaves the dolphin between x 20 and 40, still moving right.
            Assert.InRange(dolphin.transform.position.x, 20f, 40f);
            Assert.True(Body.velocity.x > 0f);
            Assert.Empty(Errors);
        }

        [Fact]
        public void SwitchingInputOffReleasesTheJointSchemesDrag()
        {
            StartLevel();
            Commands.Run("config Scheme 1");
            // A touch that begins and never ends holds the joint scheme's drag, which shows as a
            // SpringJoint in the scene.
            HostInput.Queue(() => HostInput.SetTouches(new[] { new Touch { fingerId = 0, position = new Vector2(960f, 280f), phase = TouchPhase.Began } }));
            Engine.Run(3);
            Assert.NotNull(Object.FindObjectOfType<SpringJoint>());

            // Turning input off must remove the joint within one frame, even though the finger is
            // still down.
            dolphin.Controls.InputEnabled = false;
            Engine.Run(1);

            Assert.Null(Object.FindObjectOfType<SpringJoint>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void FollowTouchSchemeSwimsTowardTheTouch()
        {
            StartLevel();
            // Scheme 2 makes the dolphin swim toward the finger.
            Commands.Run("config Scheme 2");

            Commands.Run("drag 600 280 600 280 1.5");

            // ScreenToWorldPoint uses z as the distance from the camera, here 74, the same depth
            // as the viewport check in the pool camera test; the dolphin must end within 8 units
            // of that x.
            float touchX = Camera.main.ScreenToWorldPoint(new Vector3(600f, 280f, 74f)).x;
            Assert.InRange(dolphin.transform.position.x, touchX - 8f, touchX + 8f);
            // Following the touch never drives the speed past 25.
            Assert.True(Body.velocity.magnitude <= 25f);
            Assert.Empty(Errors);
        }

        [Fact]
        public void StickSchemePushesAlongTheSticksDeflection()
        {
            StartLevel();
            Commands.Run("config Scheme 3");

            // The stick's graphic covers pixels (200, 100) to (400, 300).
            Commands.Run("drag 300 200 300 300 0.5");

            // Dragging the stick straight up makes the dolphin rise, either above y 31 or less
            // than half under water, without moving sideways.
            Assert.True(dolphin.transform.position.y > 31f || dolphin.Buoyancy.submerged < 0.5f, "rose " + dolphin.transform.position);
            Assert.Equal(0f, dolphin.transform.position.x, 1);
            Assert.Empty(Errors);
        }

        [Fact]
        public void WithInputOffSwipesDoNotSteer()
        {
            StartLevel();
            dolphin.Controls.InputEnabled = false;

            Commands.Run("swipe 960 280 1500 280");

            // With input off, the swipe leaves the dolphin almost still.
            Assert.True(Body.velocity.magnitude < 1f, "velocity " + Body.velocity);
            dolphin.Controls.InputEnabled = true;
            Commands.Run("swipe 960 280 1500 280");
            // After input is enabled again the same swipe works, exceeding 0.75 × Cap(1f) ≈ 19.92.
            Assert.True(Body.velocity.x > 0.75f * Cap(1f));
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheSpawnerPutsTheCostumeOnAndSwitchesItWhenTheCostumeChanges()
        {
            StartLevel(() =>
            {
                // The party hat is saved as equipped on costume 0 before the level loads, so the
                // spawned costume carries it on its head.
                var record = new EquipRecord();
                record.EquipItem(EquipableItemDatabase.GetItemByGUID("partyhat"));
                CYVATRA.LocalPlayer.SaveEquip(CostumeDatabase.GetCostumeItem(0), record);
            });

            DolphinCostume costume = dolphin.Costume;
            Assert.Equal("CostumeDolphin", costume.name);
            Assert.Same(dolphin.transform, costume.transform.parent);
            Assert.NotNull(costume.transform.Find("Head/PartyHat"));
            // The dolphin's own capsule takes the costume's size, while the costume's collider is
            // switched off.
            var capsule = dolphin.GetComponent<CapsuleCollider>();
            Assert.Equal(1.5f, capsule.height);
            Assert.Equal(2, capsule.direction);
            Assert.False(costume.GetComponent<Collider>().enabled);
            Assert.Equal("BubbleTrail", dolphin.Buoyancy.TrailInstance.name);
            Assert.True(costume.GetComponentInChildren<Animation>()["dolphin_swim"].enabled);

            // Changing the costume at runtime swaps in the Orca, deactivates the old costume,
            // resizes the capsule to 2 and hands the new costume to Bend.
            CostumeManager.SetCostume(1);

            Assert.Equal("CostumeOrca", dolphin.Costume.name);
            Assert.Contains("[view] dolphin (Orca) at (0, 30) in the water", Host.Screens.Describe());
            Assert.False(costume.gameObject.activeSelf);
            Assert.Equal(2f, capsule.height);
            Assert.Same(dolphin.Costume, dolphin.Bend.GetCostume());
            Assert.Equal(1, CostumeManager.SelectedCostumeID);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ADanceHasTheCameraFollowInSlowMotionThenGoBack()
        {
            StartLevel();
            var follow = FollowPanCYVATRA.main;
            Vector3 center = follow.transform.position;
            DolphinAnimation done = null;

            // The callback stores the finished dance so its name can be checked at the end.
            dolphin.Bend.Dance(DanceType.Backflip, dance => done = dance);

            // A quarter into the dance the camera takes the dolphin as its target and time slows down.
            Engine.RunSeconds(1.2f);
            Assert.Same(dolphin.transform, follow.Target);
            Assert.Equal(FollowPanCYVATRA.CameraState.ShowTarget, follow.State);
            // Compared to zero decimal places, the camera's x matches the dolphin's.
            Assert.Equal(dolphin.transform.position.x, follow.transform.position.x, 0);
            Assert.InRange(Camera.main.fieldOfView, 30f, 55f);
            Engine.RunSeconds(1f);
            // A second later the time scale has reached 0.25.
            Assert.Equal(0.25f, Time.timeScale);

            // Six more seconds finish the dance: the callback has run, time runs normally again
            // and the camera is back at its starting position.
            Engine.RunSeconds(6f);
            Assert.Equal("backflip", done.name);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(FollowPanCYVATRA.CameraState.Default, follow.State);
            Assert.Equal(center, follow.transform.position);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheCameraKeepsItsViewInsideThePool()
        {
            StartLevel();
            var follow = FollowPanCYVATRA.main;
            // Forced zoom and the dolphin as target make the camera track it to the pool's end.
            follow.forcedZoom = 2f;
            follow.SetTarget(dolphin.transform);
            Commands.Run("config Scheme 1");

            Commands.Run("drag 960 280 1900 280 2");

            Assert.True(dolphin.transform.position.x > 50f, "dolphin " + dolphin.transform.position);
            float right = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.5f, 74f)).x;
            // The right edge of the view at depth 74 stops at x 80, the same bound the next test
            // uses for the dolphin.
            Assert.InRange(right, 79f, 80.01f);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ThePoolsEndsPushTheDolphinBackIntoTheWater()
        {
            StartLevel();
            // Ten swipes each way, a second apart, push the dolphin into each end; after each
            // direction it must stay within x ±80 and between 0 and the water surface.
            foreach (string swipe in new[] { "swipe 960 280 1800 280", "swipe 1800 280 960 280" })
            {
                for (int i = 0; i < 10; i++)
                {
                    Commands.Run(swipe);
                    Commands.Run("wait 1");
                }
                Assert.InRange(dolphin.transform.position.x, -80f, 80f);
                Assert.InRange(dolphin.transform.position.y, 0f, Host.Scenes.Level.Water.Surface);
            }
            Assert.Empty(Errors);
        }

        [Fact]
        public void TimeScaleChangesAtOnceOrTweenedAndANewSceneResetsIt()
        {
            StartLevel();

            // Without further arguments the new scale applies at once.
            TimeManager.SetTimeScale(0.5f);
            Assert.Equal(0.5f, Time.timeScale);
            // With the flag and 1f the change is tweened: after 0.5 s the scale lies between 0.3
            // and 0.45, and by 1.1 s it has reached 0.25.
            TimeManager.SetTimeScale(0.25f, null, null, true, 1f);
            Engine.RunSeconds(0.5f);
            Assert.InRange(Time.timeScale, 0.3f, 0.45f);
            Engine.RunSeconds(0.6f);
            Assert.Equal(0.25f, Time.timeScale);

            // Loading another scene sets the scale back to 1.
            SceneUtility.LoadScene("MainMenu");
            Engine.Run(3);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Errors);
        }
    }
}
