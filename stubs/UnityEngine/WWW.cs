// Stand-in for UnityEngine.WWW: reads local files only. file://<path> reads <path>;
// jar:file://<anything>!/assets/<name> (the APK's StreamingAssets) reads <Application.dataPath>/StreamingAssets/<name>.
// The file is read at once but the request counts as finished only from the next frame on, so a coroutine that
// yields it resumes a frame later. Other URLs fail with an error (there is no network).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly int mDoneFrame;
        private byte[] mBytes;
        private readonly string mError;
        private AssetBundle mAssetBundle;
        private bool mBundleRead;

        public WWW(string url)
        {
            this.url = url;
            mDoneFrame = EngineHost.FrameCount + 1;
            string file = LocalPath(url);
            if (file == null) mError = "Unsupported URL: " + url;
            else if (!File.Exists(file)) mError = "Couldn't open file " + file;
            else mBytes = File.ReadAllBytes(file);
        }

        public string url { get; private set; }

        public bool isDone { get { return EngineHost.FrameCount >= mDoneFrame; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public string error { get { return isDone ? mError : null; } }

        public byte[] bytes { get { return isDone && mBytes != null ? mBytes : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || mBytes == null) return null;
                if (!mBundleRead)
                {
                    mAssetBundle = AssetBundle.FromBytes(mBytes);
                    mBundleRead = true;
                }
                return mAssetBundle;
            }
        }

        public void Dispose() { mBytes = null; }

        private static string LocalPath(string url)
        {
            if (url == null) return null;
            const string jar = "jar:file://";
            const string assets = "!/assets/";
            if (url.StartsWith(jar, StringComparison.OrdinalIgnoreCase))
            {
                int at = url.IndexOf(assets, StringComparison.OrdinalIgnoreCase);
                if (at < 0) return null;
                string name = Uri.UnescapeDataString(url.Substring(at + assets.Length));
                return Path.Combine(Application.dataPath ?? string.Empty, "StreamingAssets", name);
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return Uri.UnescapeDataString(url.Substring("file://".Length));
            return null;
        }
    }
}
