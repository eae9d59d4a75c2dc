/*
 * Turns the Escape key, which Unity also reports for the Android back button, into an exit request
 * handled by SDKController.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public InputManager() { }
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("OnClickKeyCode.Escape!");
            // The SDK flags are checked in a fixed order and only the first enabled one gets the
            // exit call; with none enabled the game calls OnGameQuit directly.
            if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableLenovoSDK)
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnLenovoExitWithUI();
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableYiJieSDK)
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnYiJieExitWithUI();
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableMiGuSDK)
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnMiGuExitWithUI();
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableSDK)
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnSDKExitWithUI();
            else
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnGameQuit();
        }
    }
}
