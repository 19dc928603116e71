// Stand-in for Unity's WWW: only local files (file:// or a path) are read, at once; any other
// address gives an error, as there is no network here.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url;
            if (path.StartsWith("//")) path = path.Substring(1);
            try
            {
                bytes = File.ReadAllBytes(path);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                text = string.Empty;
                error = e.Message;
            }
        }

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get; private set; }
        /// <summary>Null when the file was read.</summary>
        public string error { get; private set; }

        /// <summary>A texture of the image's size (see Texture2D.LoadImage).</summary>
        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        public override bool keepWaiting { get { return false; } }

        public void Dispose() { }
    }
}
