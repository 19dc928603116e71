/*
 * Extends a shop package entry with extra text labels and a countdown for time-limited packages.
 * UpdatePackageData fills the base data first, then the extra labels. It hides the info label when
 * its text is empty, shows the duration block only for packages that have a duration, and flags
 * the bottom table for re-layout. Update ticks the remaining time every frame and rebuilds the
 * grid whenever the timer call reports no time left. OnLocalize repeats UpdatePackageData with the
 * current package so the texts follow a language change.
 */
using System;

using UnityEngine;

using elbeRo.General;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Singleton;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.Extensions;

namespace CYVATRA.UI.Shop.Packages
{
    [AddComponentMenu("CYVATRA/UI/Package Item")]
    public class PackageItem : AbstractPackageItem
    {
        #region Fields

        [VerifyNotNull, SerializeField]
        private UILabel additionalInfo;

        [VerifyNotNull, SerializeField]
        private UILabel topLeft;

        [VerifyNotNull, SerializeField]
        private UILabel bottomCenter;

        [VerifyNotNull, SerializeField]
        private GameObject durationContainer;

        [VerifyNotNull, SerializeField]
        private UILabel durationLabel;

        [VerifyNotNull, SerializeField]
        private UITable bottomTable;

        #endregion

        #region Methods

        void Update()
        {
            // Packages without a duration never touch the timer or the grid here.
            if (Package.HasDuration)
            {
                TimeSpan durationLeft;

                // When true, the remaining time is shown as a day/time string.
                if (Package.TryGetDurationLeftOrStartTimer(out durationLeft))
                {
                    durationLabel.text = durationLeft.ToDayTimeString();
                }
                else
                {
                    // Runs on every frame for as long as the call keeps returning false.
                    Grid.FillGrid();
                }
            }
        }

        public override void UpdatePackageData(CYVATRA.Shop.Packages.BasicPackage package)
        {
            base.UpdatePackageData(package);

            if (additionalInfo != null)
            {
                additionalInfo.text = package.GetLocalizedAdditionalInfo();
                // An empty additional-info text hides its whole label object.
                additionalInfo.gameObject.SetActive(!string.IsNullOrEmpty(additionalInfo.text));
            }

            if (topLeft != null)
            {
                topLeft.text = package.AdditionalDescription;
            }

            if (bottomCenter != null)
            {
                bottomCenter.text = package.ExtraDescription;
            }

            durationContainer.SetActive(package.HasDuration);

            // Asks the NGUI table to lay out its children again, since the label texts and
            // visibility above may have changed size.
            bottomTable.repositionNow = true;
        }


        #endregion


        #region Localization

        /// <summary>
        /// Invoked by message name on a language change; it re-applies the stored Package so every
        /// localized text is fetched again.
        /// </summary>
        protected virtual void OnLocalize()
        {
            UpdatePackageData(Package);
        }

        #endregion
    }
}
