/*
 * One live component of type T. GetSingleton (and Instance) returns the one the scene holds, or
 * creates it on a GameObject of its own that survives scene loads. SafeRelease calls Release, which
 * destroys what GetSingleton created (or only the component when it came from the scene), so the
 * next GetSingleton builds a fresh one.
 */
using UnityEngine;

namespace GALNELOR
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance_;
        private bool created_;

        public static T Instance
        {
            get { return GetSingleton(); }
        }

        public static T GetSingleton()
        {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType<T>();
                if (instance_ == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance_ = go.AddComponent<T>();
                    instance_.created_ = true;
                }
            }
            return instance_;
        }

        public static void SafeRelease()
        {
            if (instance_ != null)
            {
                instance_.Release();
            }
            instance_ = null;
        }

        public virtual void Release()
        {
            if (instance_ == this)
            {
                instance_ = null;
            }
            if (created_)
            {
                // Hidden at once, so a GetSingleton later in this frame does not find it again.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
            else
            {
                Destroy(this);
            }
        }
    }
}
