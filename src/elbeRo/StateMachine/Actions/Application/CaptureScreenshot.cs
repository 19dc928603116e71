/*
 * Captures a screenshot on state entry, saves it as a numbered PNG under a chosen special folder,
 * and writes the chosen path into a referenced string parameter. GetScreenshotPath builds the
 * directory and creates it if needed. It takes the base name from GetScreenshotFileName, then
 * finds the first counter value whose file does not exist yet.
 */
using System;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Capture Screenshot")]
    public sealed class CaptureScreenshot : SerializedAction, IStateMachineAction
    {
        #region Variables

        [SerializeField]
        private bool useDate = false;

        [SerializeField]
        private bool useBundleVersion = false;

        /// <summary>
        /// Receives the full file path picked on each entry; it must reference a parameter, since
        /// the action writes into it and then reads it back for the capture.
        /// </summary>
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private StringParameter path = null;

        /// <summary>
        /// Resolution multiplier handed to Unity's screenshot capture.
        /// </summary>
        [SerializeField]
        private int superSize = 1;

        [SerializeField]
        private string prefix = "Screenshot";

        [SerializeField]
        private bool useProductName = true;

        [SerializeField]
        private System.Environment.SpecialFolder targetFolder =
            Environment.SpecialFolder.MyPictures;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The path is stored before the capture, so the parameter already names the target
            // file when it is converted to a string on the next line.
            this.path.Value = GetScreenshotPath();

            UnityEngine.Application.CaptureScreenshot(this.path, this.superSize);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Appends optional parts to the prefix, each after an underscore, with the date first and
        /// the bundle version second. With both flags off, the name is just the prefix.
        /// </summary>
        private string GetScreenshotFileName()
        {
            System.Text.StringBuilder screenshotFileName =
                new System.Text.StringBuilder(this.prefix);

            if (this.useDate)
            {
                string date = System.DateTime.Now.ToString("yyyyMMdd");
                screenshotFileName.Append("_");
                screenshotFileName.Append(date);
            }

            if (this.useBundleVersion)
            {
                screenshotFileName.Append("_");
                screenshotFileName.Append(UnityEngine.Application.version);
            }

            return screenshotFileName.ToString();
        }

        private string GetScreenshotPath()
        {
            string screenshotFileName = GetScreenshotFileName();
            string productName = UnityEngine.Application.productName;

            // The product-name subfolder is added only when useProductName is set and the name is
            // non-empty; parts are joined with a backslash.
            string directoryPath = System.Environment.GetFolderPath(this.targetFolder) + "\\" +
                (string.IsNullOrEmpty(productName) || !this.useProductName ?
                    string.Empty : productName + "\\");

            if (!System.IO.Directory.Exists(directoryPath))
            {
                System.IO.Directory.CreateDirectory(directoryPath);
            }

            // Counters start at 1 and are padded to three digits, so prefix Screenshot gives
            // Screenshot_001.png, or Screenshot_002.png if that file exists. Past 999 the number
            // simply grows wider.
            int counter = 1;
            string screenshotPath =
                string.Format("{0}{1}_{2}.png", directoryPath,
                    screenshotFileName, counter.ToString("D3"));

            while (System.IO.File.Exists(screenshotPath))
            {
                ++counter;
                screenshotPath =
                    string.Format("{0}{1}_{2}.png", directoryPath,
                        screenshotFileName, counter.ToString("D3"));
            }

            return screenshotPath;
        }

        #endregion Private Methods
    }
}
