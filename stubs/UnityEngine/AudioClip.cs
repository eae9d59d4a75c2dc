// Stand-in for UnityEngine.AudioClip: a blank placeholder for a sound file under Assets/Resources; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }

        // Placeholder clips last one second.
        public float length { get { return 1f; } }
    }
}
