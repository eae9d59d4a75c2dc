/*
 * Carries one inspector flag, MoveParallax, which starts true.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour {
	public bool MoveParallax = true;
}
