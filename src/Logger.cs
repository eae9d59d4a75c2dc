/*
 * The game's log: i and Info write information, w a warning and e an error, each to the engine
 * log with a tag for its level. Any value can be logged; it is written as its text.
 */
using UnityEngine;

public static class Logger
{
    public static void i(object message)
    {
        Debug.Log("[I] " + message);
    }

    public static void Info(object message)
    {
        Debug.Log("[I] " + message);
    }

    public static void w(object message)
    {
        Debug.Log("[W] " + message);
    }

    public static void e(object message)
    {
        Debug.Log("[E] " + message);
    }
}
