// Stand-in for UnityEngine.AnimationState (Unity 5): one clip of a legacy Animation, with its time and length.
namespace UnityEngine
{
    public class AnimationState
    {
        internal AnimationState(string name, float length, WrapMode wrapMode)
        {
            this.name = name;
            this.length = length;
            this.wrapMode = wrapMode;
        }

        public string name { get; set; }
        public float length { get; private set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }
}
