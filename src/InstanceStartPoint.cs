/*
 * Stores this object's local position as GameControl's instance start point, then asks GameControl
 * to reset the hero.
 */
using UnityEngine;

public class InstanceStartPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
        ISingleton<GameControl>.Instance().v3InstanceStartPoint = this.transform.localPosition;
        ISingleton<GameControl>.Instance().ResetHeroPos();
	}
}
