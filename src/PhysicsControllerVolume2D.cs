/*
 * Holds a controller parameter set and a character behavior parameter set on a scene object.
 */
using UnityEngine;
using DG.Tweening;

public class PhysicsControllerVolume2D : MonoBehaviour
{
	public PhysicsControllerParameters ControllerParameters;
	public CharacterBehaviorParameters BehaviorParameters;
}
