using System.IO;
using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// Saves the screen as a PNG under Application.persistentDataPath.
    /// </summary>
    public static class ScreenshotCreator
    {
        /// <summary>
        /// fileName is given without extension. With unique set, an existing file is kept and a
        /// number is added to the new name (name_1.png, name_2.png ...). superSize multiplies the
        /// resolution. Returns the path written.
        /// </summary>
        public static string PerformScreenshot(bool unique, string fileName, int superSize = 1)
        {
            string folder = Application.persistentDataPath;
            string path = Path.Combine(folder, fileName + ".png");

            for (int i = 1; unique && File.Exists(path); i++)
            {
                path = Path.Combine(folder, fileName + "_" + i + ".png");
            }

            Application.CaptureScreenshot(path, Mathf.Max(1, superSize));
            Debug.Log("Screenshot saved to " + path);
            return path;
        }
    }
}
