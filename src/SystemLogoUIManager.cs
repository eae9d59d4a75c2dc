/*
 * Its enable and disable hooks are empty, so the component has no effect at runtime.
 */
using UnityEngine;

public class SystemLogoUIManager : MonoBehaviour {

	void OnEnable()
    {
    }

    void OnDisable()
    { 
    
    }

}
