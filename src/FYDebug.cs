/*
 * A second log that can be switched off: Log writes to the engine log only while Enable is set.
 * SDKController sets Enable from its bEnableLog switch when it is enabled; until then the log is
 * on.
 */
using UnityEngine;

public class FYDebug
{
    public static bool Enable = true;

    public static void Log(object message)
    {
        if (Enable)
        {
            Debug.Log(message);
        }
    }
}
