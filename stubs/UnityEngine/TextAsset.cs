// Stand-in for UnityEngine.TextAsset: a text/binary file under Assets/Resources (or an inline bundle entry),
// handed out by Resources.Load and AssetBundle.LoadAsset.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] mBytes;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            mBytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            mBytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get { return mBytes; } }

        public string text
        {
            get
            {
                // A leading UTF-8 byte order mark is not part of the text.
                int start = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(mBytes, start, mBytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }
}
