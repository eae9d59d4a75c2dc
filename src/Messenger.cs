/*
 * A static event bus keyed by event id strings. Each id keeps a list of handlers, which may have
 * different argument shapes: a broadcast calls, in the order they were added, the handlers whose
 * shape fits the arguments sent (a handler for a base type fits a broadcast of a derived class)
 * and skips the others. A broadcast with no handler, or removing a handler that was never added,
 * does nothing. Handlers may add or remove listeners while a broadcast runs; that broadcast still
 * goes to the handlers that were listening when it started.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
    private static Dictionary<string, List<Delegate>> eventTable_ = new Dictionary<string, List<Delegate>>();

    #region AddListener
    public static void AddListener(Callback handler, string eventType)
    {
        OnListenerAdding(eventType, handler);
    }

    // 参数顺序相反的写法（事件在前，回调在后）
    public static void AddListener(string eventType, Callback handler)
    {
        OnListenerAdding(eventType, handler);
    }

    public static void AddListener<T>(Callback<T> handler, string eventType)
    {
        OnListenerAdding(eventType, handler);
    }

    public static void AddListener<T, U>(Callback<T, U> handler, string eventType)
    {
        OnListenerAdding(eventType, handler);
    }

    public static void AddListener<T, U, V>(Callback<T, U, V> handler, string eventType)
    {
        OnListenerAdding(eventType, handler);
    }
    #endregion

    #region RemoveListener
    public static void RemoveListener(Callback handler, string eventType)
    {
        OnListenerRemoving(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        OnListenerRemoving(eventType, handler);
    }

    public static void RemoveListener<T>(Callback<T> handler, string eventType)
    {
        OnListenerRemoving(eventType, handler);
    }

    public static void RemoveListener<T, U>(Callback<T, U> handler, string eventType)
    {
        OnListenerRemoving(eventType, handler);
    }

    public static void RemoveListener<T, U, V>(Callback<T, U, V> handler, string eventType)
    {
        OnListenerRemoving(eventType, handler);
    }
    #endregion

    #region Broadcast
    public static void Broadcast(string eventType)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback callback = d as Callback;
            if (callback != null)
            {
                callback();
            }
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback<T> callback = d as Callback<T>;
            if (callback != null)
            {
                callback(arg1);
            }
        }
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback<T, U> callback = d as Callback<T, U>;
            if (callback != null)
            {
                callback(arg1, arg2);
            }
        }
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        foreach (Delegate d in GetListeners(eventType))
        {
            Callback<T, U, V> callback = d as Callback<T, U, V>;
            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
        }
    }
    #endregion

    private static void OnListenerAdding(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (!eventTable_.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            eventTable_.Add(eventType, list);
        }
        list.Add(handler);
    }

    private static void OnListenerRemoving(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (eventTable_.TryGetValue(eventType, out list))
        {
            list.Remove(handler);
            if (list.Count == 0)
            {
                eventTable_.Remove(eventType);
            }
        }
    }

    // 广播时拷贝一份，回调里增删监听不影响本次广播
    private static Delegate[] GetListeners(string eventType)
    {
        List<Delegate> list;
        if (eventTable_.TryGetValue(eventType, out list))
        {
            return list.ToArray();
        }
        return new Delegate[0];
    }
}
