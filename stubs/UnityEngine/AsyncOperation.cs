// Stand-in for UnityEngine.AsyncOperation and AssetBundleCreateRequest: the work is done at once but reported
// finished only from the next frame on, so a coroutine yielding one resumes a frame later.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly int mDoneFrame;

        internal AsyncOperation() { mDoneFrame = EngineHost.FrameCount + 1; }

        public bool isDone { get { return EngineHost.FrameCount >= mDoneFrame; } }

        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle mAssetBundle;

        internal AssetBundleCreateRequest(AssetBundle assetBundle) { mAssetBundle = assetBundle; }

        public AssetBundle assetBundle { get { return isDone ? mAssetBundle : null; } }
    }
}
