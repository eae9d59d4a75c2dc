/*
 * Gives each type argument T one lazily created shared instance through Instance() or Create(),
 * and Destroy() disposes it when T implements IDisposable and clears the slot so the next call
 * builds a fresh one.
 */
using System;

/// <summary>
/// URL : http://wiki.unity3d.com/index.php/Singleton
/// PPS：Instance 非线程安全
/// </summary>
public class ISingleton<T> where T : new()
{
    private static T instance_ = default(T);
    private static T instance
    {
        get
        {
            return Instance();
        }
        set
        {
            instance_ = value;
        }
    }

    //return if it's not null
    public static T Instance()
    {
        if (instance_ != null)
        {
            return instance_;
        }
        return Create();
    }

    public static T Create()
    {
        // if it's still null, make a new one
        if (instance_ == null)
        {
            //Because of our new() constraint we can initialize this without casting
            instance_ = new T();
        }
        return instance_;
    }

    public static void Destroy()
    {
        if (instance_ != null)
        {
            if (instance_ is IDisposable)
            {
                ((IDisposable)instance_).Dispose();
                // Stops the runtime from also running a finalizer on the object once it has been
                // disposed.
                GC.SuppressFinalize(instance_);
            }

            instance_ = default(T);
        }
    }
}
