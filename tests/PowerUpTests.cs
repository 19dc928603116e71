/*
 * Checks the power-up offer shown before a Lagoon show, its free uses by video, buying power-ups
 * in the shop and what they do in flight, by driving the game with Run commands and reading
 * PowerUpManager and the dolphin's body. StartLevel seeds the LevelFailedPowerUp count before the
 * menus are tapped, so the offer for Lagoon 1 follows that count, and has a video ready and
 * watched so the Video buttons work. Flight is judged by the dolphin's height and its Buoyancy
 * submerged value, which is zero out of the water.
 */
using System;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.PowerUp;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host;
using Host.Assets;
using Host.Scenes;
using Prime31;
using SpilGames.Unity;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Power-ups: the offer before a show after shows below three stars, free uses by video, buying
    /// them, and what they do in flight (the double jump, the parachute).
    /// </summary>
    public class PowerUpTests : GameTest
    {
        private static PowerUpManager Manager { get { return PowerUpManager.Instance; } }

        /// <summary>
        /// The cast throws if the manager holds another kind of power-up for this type.
        /// </summary>
        private static PowerUpItem Item(PowerUpType id) { return (PowerUpItem)Manager.GetPowerUp(id); }

        private static Rigidbody Body { get { return Dolphin.Instance.CachedRigidbody; } }

        /// <summary>From the start to the Lagoon's first show after the given number of shows below three stars, with a video ready to be watched.</summary>
        private static void StartLevel(int failedShows)
        {
            SceneSetup.Start();
            // Set before the menus open, so the offer for the first show reads this count.
            PlayerPrefsManager.SetInt("LevelFailedPowerUp", failedShows);
            Run("tap Close");
            // A video is made available and reported watched ahead of time, so the Video taps
            // below have one.
            Run("ad available");
            Run("ad watched");
            Run("tap Start");
            Run("tap Lagoon");
            Run("tap Lagoon1Item");
        }

        [Fact]
        public void AFreeDoubleJumpFromTheOfferGivesASecondUpwardSwipeInTheAir()
        {
            StartLevel(1);
            Assert.Contains("Power-ups for this show | Double jump | Free with a video | Buy | Parachute | Free with a video | Buy", Screens.Describe());

            // The free use makes the double jump active for this show without owning it, and
            // counts one free use.
            Run("tap Slot1/Video");
            Assert.True(Manager.IsPowerUpActive(PowerUpType.DoubleJump));
            Assert.False(Manager.OwnsPowerUp(PowerUpType.DoubleJump));
            Assert.Equal(1, Item(PowerUpType.DoubleJump).FreeUsesActivated);
            Assert.DoesNotContain("Power-ups", Screens.Describe());
            Run("wait 1");
            // Objectives being set shows the show itself began once the offer closed.
            Assert.NotNull(LevelManager.CurrentLevelController.CurrentObjectives);

            Run("swipe 960 100 960 1000");
            // 30 frames after the first swipe the dolphin is fully out of the water, so the second
            // swipe comes in the air.
            Run("frames 30");
            Assert.Equal(0f, Dolphin.Instance.Buoyancy.submerged);
            Run("swipe 960 100 960 1000");
            // A single jump tops out below 66 (tests/DolphinTests.cs).
            Run("wait 1");
            Assert.True(Dolphin.Instance.transform.position.y > 66f, "at " + Dolphin.Instance.transform.position);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheParachuteOpensAboveItsHeightWhileFallingAndCapsTheFallSpeed()
        {
            StartLevel(3);
            // With three shows below three stars the parachute leads the offer; with one the
            // double jump did.
            Assert.Contains("Power-ups for this show | Parachute | Free with a video | Buy | Double jump", Screens.Describe());
            Run("tap Slot1/Video");
            Transform parachute = GameObject.Find("Attach_Parachute").transform.GetChild(0).Find("Parachute");
            // The parachute is kept at zero scale while closed.
            Assert.Equal(Vector3.zero, parachute.localScale);
            Run("wait 1");

            Run("swipe 960 100 960 1000");
            float lowest = 0f, top = 0f;
            // Steps until the dolphin is back in the water or 600 frames pass, keeping the top
            // height and, only while the parachute is open, the lowest vertical speed.
            for (int i = 0; i < 600 && Dolphin.Instance.Buoyancy.submerged == 0f; i++)
            {
                Engine.Step();
                top = Mathf.Max(top, Dolphin.Instance.transform.position.y);
                if (parachute.localScale.y > 0f) lowest = Mathf.Min(lowest, Body.velocity.y);
            }
            // The jump tops out between 58 and 66, and the open parachute holds the fall between
            // -4.5 and -3.5 units per second.
            Assert.InRange(top, 58f, 66f);
            Assert.InRange(lowest, -4.5f, -3.5f);
            Assert.True(Dolphin.Instance.Buoyancy.submerged > 0f);
            // In the water it is stowed.
            Run("wait 1");
            Assert.Equal(Vector3.zero, parachute.localScale);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TwoFreeUsesADayThenTheSlotOffersOnlyThePurchase()
        {
            StartLevel(1);
            PowerUpItem doubleJump = Item(PowerUpType.DoubleJump);
            // Two free uses succeed and the third is refused.
            Assert.True(doubleJump.TemporarilyActivatePowerUp());
            Assert.True(doubleJump.TemporarilyActivatePowerUp());
            Assert.False(doubleJump.TemporarilyActivatePowerUp());
            // The reset time is saved about a day ahead, 23.9 to 24.0 h from now.
            DateTime reset = PlayerPrefsManager.GetObject<DateTime>("powerup.doublejump.freeuse.timestamp");
            Assert.InRange((reset - DateTime.Now).TotalHours, 23.9, 24.0);

            Run("wait 5");
            Run("tap PauseButton");
            Run("tap Retry");
            // Retry opens the offer again: the double jump slot now offers only Buy, while the
            // parachute keeps its video.
            Assert.Contains("Power-ups for this show | No free video now | Double jump | Buy | Parachute | Free with a video | Buy", Screens.Describe());

            // A day after the last use the count starts again.
            PlayerPrefsManager.SetObject("powerup.doublejump.freeuse.timestamp", DateTime.Now.AddSeconds(-1));
            // With the saved time in the past a free use is available again and the count is back
            // at 0.
            Assert.True(doubleJump.IsFreeUseAvailable());
            Assert.Equal(0, doubleJump.FreeUsesActivated);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheOfferFollowsTheShowsBelowThreeStarsAndSkipsOwnedPowerUps()
        {
            StartLevel(0);
            Assert.DoesNotContain("Power-ups", Screens.Describe());
            // A count of 0 offers nothing; 2 gives the double jump and 4 the parachute.
            Assert.Null(Manager.GetPowerUpByLevelFailed(0));
            Assert.Same(Item(PowerUpType.DoubleJump), Manager.GetPowerUpByLevelFailed(2));
            Assert.Same(Item(PowerUpType.Parachute), Manager.GetPowerUpByLevelFailed(4));

            Manager.BuyPowerUp(PowerUpType.DoubleJump);
            // Owned power-ups are skipped: with the double jump bought, a count of 1 offers the
            // parachute.
            Assert.Same(Item(PowerUpType.Parachute), Manager.GetPowerUpByLevelFailed(1));
            Manager.BuyPowerUp(PowerUpType.Parachute);
            Assert.Empty(Errors);
            // With both owned there is nothing to offer: null, and exactly one error logged, which
            // the later checks expect to stay the only one.
            Assert.Null(Manager.GetPowerUpByLevelFailed(3));
            Assert.Single(Errors);

            // Nothing left to offer: the show starts at once, with the enabled parachute on.
            Manager.EnablePowerUp(PowerUpType.Parachute, true);
            PlayerPrefsManager.SetInt("LevelFailedPowerUp", 3);
            Run("tap PauseButton");
            Run("tap Retry");
            Assert.DoesNotContain("Power-ups", Screens.Describe());
            // The enabled parachute is attached to the dolphin as its one child.
            Assert.Equal(1, GameObject.Find("Attach_Parachute").transform.childCount);
            Assert.Single(Errors);
        }

        [Fact]
        public void BuyGoesToTheShopsPowersWhereOnlyAPaidPurchaseOwnsAndEnablesThePowerUp()
        {
            StartLevel(1);
            Run("tap Slot1/Buy");
            Run("wait 1");
            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
            // Buy leaves the show for the shop's power-ups page with both prices and the bundle's.
            Assert.Contains("Powers | 0,99 € | Double jump | Swipe up again in the air | 0,99 € | Parachute | Falls slowly from high jumps | 1,49 € | Double jump and parachute", Screens.Describe());

            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.DoubleJump);
            // A purchase that does not complete owns nothing.
            Assert.False(Manager.OwnsPowerUp(PowerUpType.DoubleJump));

            GoogleIABStandIn.CompleteNextPurchase(IAPAssets.DoubleJump);
            // Once the next purchase is set to complete, the same call owns and enables the double
            // jump.
            IAPManager.Instance.PurchaseItemParentalGate(IAPAssets.DoubleJump);
            Run("wait 1");
            Assert.True(Manager.OwnsPowerUp(PowerUpType.DoubleJump));
            Assert.True(Manager.IsPowerUpActive(PowerUpType.DoubleJump));
            // Its deal is gone from the shop, and its tile shows the toggle in place of the price.
            Assert.DoesNotContain("1,49 €", Screens.Describe());
            Assert.Contains("Powers | Double jump | Swipe up again in the air | On | 0,99 € | Parachute", Screens.Describe());

            Run("tap Toggle");
            // The toggle in place of the price turns the owned power-up off.
            Assert.False(Manager.IsPowerUpActive(PowerUpType.DoubleJump));
            Assert.Empty(Errors);
        }
    }
}
