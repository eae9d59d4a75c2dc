/*
 * Holds an animation event handler that currently takes no action.
 */
using UnityEngine;
using DG.Tweening;

public class ChestAnimationEvent : MonoBehaviour
{
	public void OnOpenChestFinish()
	{

	}
}
