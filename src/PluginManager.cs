/*
 * Holds a static needClear flag that BundleManager's cache eviction reads.
 */
using UnityEngine;

public class PluginManager : MonoBehaviour {

    public static bool needClear = false;

    void Start () {
        
    }

    void Update () {
    }

    public static void CheckNeedClear()
    {
    }
}
