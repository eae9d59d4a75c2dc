/*
 * Logs a float literal widened to double, once at startup.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
        double a = 1.11f;
        Debug.Log(a);
	}
}
